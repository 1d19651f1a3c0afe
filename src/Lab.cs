using UnityEngine;
using Labir;

public class Lab : MonoBehaviour {
    static Labirint lab;
	// Use this for initialization
	void Start () {
        // The maze is kept in a static field, so a later Start replaces it for every Lab.
        lab = new Labirint(20,40,null);
        lab.tree();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
