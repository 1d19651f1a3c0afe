/*
 * Shows a portrait start screen that never lets the device sleep, with one button per maze size.
 * Pressing a button sets a flag and asks Unity to load the scene named on it, and the flag keeps a
 * Loading label drawn on later GUI passes.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	public GUISkin skin;
	bool loading;
    Vector2 scrollPosition;
    // Use this for initialization
    void Start () {
	    Screen.orientation=ScreenOrientation.Portrait;
	    Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	/// <summary>
	/// Runs on each GUI event, so it both draws the buttons and reports clicks. Buttons are 200 by
	/// 100 pixels in one column, 120 pixels apart, starting at y 70.
	/// </summary>
	void OnGUI () {
		GUI.skin = skin;		
		if(GUI.Button(new Rect(Screen.width/2-75,70,200,100),"Lab 6x8")){
			loading=true;
			Application.LoadLevel("Lab6x8");
		}
		if(GUI.Button(new Rect(Screen.width/2-75,190,200,100),"Lab 8x12")){
			loading=true;
			Application.LoadLevel("Lab8x12");
		}
		if(GUI.Button(new Rect(Screen.width/2-75,310,200,100),"Lab 10x16")){
			loading=true;
			Application.LoadLevel("Lab10x16");
		}
		if(GUI.Button(new Rect(Screen.width/2-75,430,200,100),"Lab 16x22")){
			loading=true;
			Application.LoadLevel("Lab16x22");
		}
		if(GUI.Button(new Rect(Screen.width/2-75,550,200,100),"Lab 20x36")){
			loading=true;
			Application.LoadLevel("Lab20x36");
		}
		if(GUI.Button(new Rect(Screen.width/2-75,670,200,100),"Lab 24x42")){
			loading=true;
			Application.LoadLevel("Lab24x42");
		}
		if(GUI.Button(new Rect(Screen.width/2-75,790,200,100),"Lab 28x48")){
			loading=true;
			Application.LoadLevel("Lab28x48");
		}

        // This button has a row of its own below the others and loads the same scene as the 28x48
        // button.
        if (GUI.Button(new Rect(Screen.width / 2 - 75, 910, 200, 100), "Lab 28x48"))
        { 
            loading = true; 
            Application.LoadLevel("Lab28x48"); 
        }

		// The flag only ever becomes true, so once any button is pressed the label stays until the
		// new scene replaces this one.
		if(loading){
			GUI.Label(new Rect(Screen.width/2-45,10,100,100),"Loading");
		}
	}
}
