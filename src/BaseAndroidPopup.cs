/*
 * Shared title and message for native popups; a dismissal dispatches CLOSED and destroys the
 * object.
 */
using UnityEngine;

public class BaseAndroidPopup : UnionAssets.FLE.EventDispatcher {


	public string title;
	public string message;

	


	public void onDismissed(string data)  {

		dispatch("complete", AndroidDialogResult.CLOSED);
		GameObject.Destroy(gameObject);
	}
	
}
