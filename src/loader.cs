using UnityEngine;

public class loader : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
    {
        // Console setup runs before the level load so the console is ready before MainLevel
        // starts.
        cosoleData.init();

        Application.LoadLevel("MainLevel");
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}


}
