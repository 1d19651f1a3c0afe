/*
 * Logs each click or press key, then passes it to the LevelManagerNgui on Level_Manager only while
 * Active is true; a name with no underscore is used whole.
 */
using System;
using UnityEngine;

public class MenuBtnClick : MonoBehaviour {
	

	public GameObject Level_Manager;
	
	public Boolean Active = true;

	void OnClick_() {
		
		Debug.Log(gameObject.name.Split('_')[0]);
		if (Active) {
			LevelManagerNgui lm=Level_Manager.GetComponent<LevelManagerNgui>();	
			lm.OnBtnClicked(gameObject.name.Split('_')[0]);
		}
	}
	void OnPress_(Boolean isPressed) {
		// The key is logged even when Active is false.
		Debug.Log(gameObject.name.Split('_')[0] + "press" + (isPressed?"on":"off"));
		if (Active) {
			LevelManagerNgui lm=Level_Manager.GetComponent<LevelManagerNgui>();
			lm.OnBtnClicked(gameObject.name.Split('_')[0] + "press" + (isPressed?"on":"off"));
		}
	}
	
	public void OnClickExt() {
		OnClick_();
	}
	public void OnPressOnExt() {
		OnPress_(true);
	}
	public void OnPressOffExt() {
		OnPress_(false);
	}
}
