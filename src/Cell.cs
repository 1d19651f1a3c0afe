using UnityEngine;

/// <summary>
/// One maze cell of the game: the same floor plane and Wood walls as DesignPhotoCell, but its walls
/// also learn the ball.
/// </summary>
public class Cell : DesignPhotoCell {
	
	/// <summary>
	/// Both walls learn the ball, so their collision handlers can damp its push.
	/// </summary>
	public new void setplscr(Player plscr, GameObject plr)
	{
		foreach (GameObject w in new GameObject[] {WoodL, WoodT})
		{
			Wood wood = w.GetComponent("Wood") as Wood;
			wood.playerscr = plscr;
			wood.player = plr;
		}
	}
}
