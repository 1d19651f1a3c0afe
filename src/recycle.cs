/*
 * Shows one background sprite at a time from BgndSprites.SpriteList, chosen by the cursor cnt,
 * which the Force methods step with wraparound. The first refresh caches each distinct GameObject
 * from the list. Every refresh then hides them all, shows the current one and sets its sprite
 * name.
 */
using System.Collections.Generic;
using UnityEngine;

public class recycle : MonoBehaviour {

    private List<GameObject> Gos;

    private float timenow;

    private int cnt;
	// Use this for initialization
	void Start () {
        timenow = Time.realtimeSinceStartup;
        Gos = new List<GameObject>();
	}

    public void update(int cnt_)
    {
        cnt = cnt_;
        update();
    }

    void update()
    {
        GameObject go = BgndSprites.SpriteList[cnt].go;
        // The cache is filled only once, so entries added to SpriteList later are never hidden.
        if (Gos.Count == 0)
        {
            foreach (var i in BgndSprites.SpriteList)
            {
                if (!Gos.Contains(i.Value.go))
                {
                    Gos.Add( i.Value.go);
                }
            }
        }
        
        foreach (var p in Gos)
        {
            p.SetActive(false);    
        }
        
        go.SetActive(true);

        // A NomSprite of 7 gives "07_main".
        go.GetComponent<UISprite>().spriteName = BgndSprites.SpriteList[cnt].NomSprite.ToString("00") + "_main";

        


    }

	// Update is called once per frame
	void Update () {

	}

    public void ForceRight_()
    {
        timenow = Time.realtimeSinceStartup;
        cnt++;
        // Wrapping keeps cnt within 0 to Count-1, so the lookups need keys in that range.
        if (cnt >= BgndSprites.SpriteList.Count)
        {
            cnt = 0;
        }
        update();

        Debug.Log(cnt);
    }

    public void ForceLeft_()
    {
        timenow = Time.realtimeSinceStartup;
        cnt--;
        if (cnt < 0)
        {
            cnt = BgndSprites.SpriteList.Count - 1;
        }
        update();
        Debug.Log(cnt);
    }

    public void ForceDown_()
    {
        cosoleData.txtout = cnt.ToString();
    }

}
