/*
 * Shows a native two-button dialog through AN_PoupsProxy and turns the pressed button into an
 * AndroidDialogResult. Create makes a GameObject named AndroidPopUp, fills in the texts and shows
 * the dialog; the callback then fires OnComplete and a complete event.
 */
using UnityEngine;

public class AndroidDialog : BaseAndroidPopup {


	public string yes;
	public string no;

	public System.Action<AndroidDialogResult> OnComplete =  delegate {};

	public static AndroidDialog Create(string title, string message) {
		return Create(title, message, "Yes", "No");
	}

	public static AndroidDialog Create(string title, string message, string yes, string no) {
		AndroidDialog popup = new GameObject("AndroidPopUp").AddComponent<AndroidDialog>();
		popup.title = title;
		popup.message = message;
		popup.yes = yes;
		popup.no = no;

		popup.init ();
		
		return popup;
	}


	public void init() {
		AN_PoupsProxy.showDialog (title, message, yes, no);
	}
	
	
	public void onPopUpCallBack(string buttonIndex)  {
		int index = System.Convert.ToInt16(buttonIndex);
		// Only indexes 0 and 1 report a result; any other value reports nothing, but the popup is
		// still destroyed.
		switch(index) {

		case 0:
			OnComplete(AndroidDialogResult.YES);
			dispatch("complete", AndroidDialogResult.YES);
			
			break;
		case 1:
			OnComplete(AndroidDialogResult.NO);
			dispatch("complete", AndroidDialogResult.NO);
			break;
		}
		
		GameObject.Destroy(gameObject);
	}
	
}
