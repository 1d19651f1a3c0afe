/*
 * Sends clicks and presses to the LevelManager on Level_Manager, keyed by the GameObject name
 * before its first underscore, unless Active is false.
 */
using System;
using UnityEngine;

public class LevelBtnClick : MonoBehaviour {
	

	public GameObject Level_Manager;
	
	public Boolean Active = true;

	void OnClick_() {
		if (Active) {
			LevelManager lm=Level_Manager.GetComponent<LevelManager>();	
			lm.OnBtnClicked(gameObject.name.Split('_')[0]);
		}
	}
	void OnPress_(Boolean isPressed) {
		if (Active) {
			LevelManager lm=Level_Manager.GetComponent<LevelManager>();
			// A button named "play_btn" sends "playpresson" when pressed down and "playpressoff"
			// when released.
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
