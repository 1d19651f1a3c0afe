/*
 * Shows a native one-button message through AN_PoupsProxy; the callback ignores its argument,
 * fires OnComplete and a complete event, then destroys the popup.
 */
using UnityEngine;

public class AndroidMessage : BaseAndroidPopup {
	public string ok;
	/// <summary>
	/// Starts as an empty delegate, so it can be invoked without a null check.
	/// </summary>
	public System.Action OnComplete =  delegate {};
	
	
	public static AndroidMessage Create(string title, string message) {
		return Create(title, message, "Ok");
	}
	
	public static AndroidMessage Create(string title, string message, string ok) {
		AndroidMessage popup = new GameObject("AndroidPopUp").AddComponent<AndroidMessage>();
		popup.title = title;
		popup.message = message;
		popup.ok = ok;

		popup.init ();
		
		return popup;
	}

	public void init() {
		AN_PoupsProxy.showMessage (title, message, ok);
	}
	
	public void onPopUpCallBack(string buttonIndex)  {
		OnComplete();
		dispatch("complete");
		GameObject.Destroy(gameObject);
	}
}
