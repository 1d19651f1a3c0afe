using UnityEngine;

/// <summary>
/// One maze cell of the game: a floor plane plus two Wood walls that can be hidden.
/// </summary>
public class Cell : MonoBehaviour {
	public GameObject plane;
	public GameObject WoodL;
	public GameObject WoodT;
	
	public int xc;
	public int yc;
	
	public void setmat(int i)
	{
		(WoodL.GetComponent("Wood") as Wood).setmat(i);
		(WoodT.GetComponent("Wood") as Wood).setmat(i);
	}
	
	/// <summary>
	/// Only "plane", "WoodL" and "WoodT" are handled; any other name does nothing.
	/// </summary>
	public void setactiv(string obj, bool act)
	{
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
	
	/// <summary>
	/// Both walls learn the ball, so their collision handlers can damp its push.
	/// </summary>
	public void setplscr(Player plscr, GameObject plr)
	{
		foreach (GameObject w in new GameObject[] {WoodL, WoodT})
		{
			Wood wood = w.GetComponent("Wood") as Wood;
			wood.playerscr = plscr;
			wood.player = plr;
		}
	}
}
