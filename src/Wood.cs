/*
 * Records which side of the ball a wall touches: on contact with the Player-tagged object it sets
 * playerscr.LeftRight (left walls, compared by x) or UpDown (other walls, by z) to -1 or 1, and
 * clears it to 0 when contact ends.
 */
using UnityEngine;
public class Wood : MonoBehaviour 
{
	public bool left;
	public Player playerscr;
	public GameObject player;
	public GameObject plane;
	public Material[] materials;
	void Start () {
		
	}
	void Update () {
		
	}
	public void setmat(int i)
	{
		plane.GetComponent<Renderer>().material=materials[i];
	}
	void OnCollisionEnter(Collision collision) 
	{
		
		if (collision.gameObject.tag=="Player")
		{
			if (left)
			{
				if (transform.position.x<player.transform.position.x)
				{
					playerscr.LeftRight=-1;
				}
				else 
				{
					playerscr.LeftRight=1;
				}
			}
			else
			{
				if (transform.position.z>player.transform.position.z)
				{playerscr.UpDown=-1;}
				else {playerscr.UpDown=1;}
			}
		}
	}
	void OnCollisionExit(Collision collision) 
	{
		if (collision.gameObject.tag=="Player")
		{
			if (left)
			{
				playerscr.LeftRight=0;
			}
			else	{playerscr.UpDown=0;}
		}
	}
	
}
