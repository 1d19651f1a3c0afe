using UnityEngine;

public class Floor : MonoBehaviour {

	public GameObject plane;
	public Material[] materials;
	

	// Use this for initialization
	void Start () {
		
	}

    public void setmat(int i)
    {
        // i must be a valid index into materials, or the lookup throws.
        plane.GetComponent<Renderer>().material = materials[i];
    }

	// Update is called once per frame
	void Update () {
	
	}
}
