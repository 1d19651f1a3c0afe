/*
 * A maze grid cell with a floor plane and two wall objects; the maze builder sets its xc/yc
 * coordinates, hides parts by name through setactiv and gives both walls one material index.
 */
using UnityEngine;

public class DesignPhotoCell : MonoBehaviour {
	public GameObject plane;
	public GameObject WoodL;
	public GameObject WoodT;
	
	public int xc;
	public int yc;
	
	public Wood woodlscr;
	public Wood woodtscr;
	
	public Material[] materials;
	
	// Use this for initialization
	void Start () {

	}
	
	public void setmat(int i)
	{
		(WoodL.GetComponent("Wood") as Wood).setmat(i);
		(WoodT.GetComponent("Wood") as Wood).setmat(i);
	}
	
	public void setactiv(string obj, bool act)
	{
		// Unknown names change nothing.
		switch(obj)
		{
		case "plane":
			plane.SetActive(act);
			break;
		case "WoodL":
			WoodL.SetActive(act);
			break;
		case "WoodT":
			WoodT.SetActive(act);
			break;
		}
	}
	
	public void setplscr(Player plscr, GameObject plr)
	{
		
	}

	// Update is called once per frame
	void Update () {
	}
}
