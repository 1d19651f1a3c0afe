/*
 * Shows the level timer as label text, driven by the same FPSTm flags as the character-panel
 * timer: Update ticks FPSTm while working, and DisplayFPS writes "TIME mm:ss" or a loss text.
 * LabelWinLooseAnim disables the button colliders and, outside the full version, flies a copy of
 * the label toward LabelWinLooseTo. Its finish callback either forces a win through the given
 * LevelManager or, once the timer has stopped, re-enables the buttons and shows the loss dialog.
 */
using UnityEngine;
public class TimerNgui : MonoBehaviour 
{
	public GameObject Label;
	public GameObject LabelWinLoose;
	public GameObject LabelWinLooseTo;
	public GameObject LooseDialog;
	public GameObject Buttoms;
	public int timeAll=15;
	public int timeFlash=10;
	public int FPSTm_BunnerTimeNow=0;
	public void Start_(int timeAll_in, int timeFlash_in, int[] BunnerTime_in=null)
	{
		// The animated label starts at the timer label's position and size.
		LabelWinLoose.transform.localPosition=new Vector3(Label.transform.localPosition.x,Label.transform.localPosition.y,Label.transform.localPosition.z);
		LabelWinLoose.transform.localScale=new Vector3(Label.transform.localScale.x,Label.transform.localScale.y,Label.transform.localScale.z);
		LooseDialog.SetActive(false);
		Label.GetComponent<UILabel>().enabled=true;
		FPSTm_BunnerTimeNow=0;
		timeAll=timeAll_in;
		timeFlash=timeFlash_in;
		FPSTm.settimer(timeAll,timeFlash,BunnerTime_in);
		StopFlash();
		working=true;
	}
	private void StartFlash()
	{
		UITweener uit=Label.GetComponent<UITweener>();
		// The flash tween restarts from the label's current value.
		uit.SetStartToCurrentValue();
		uit.enabled=true;
	}
	public void StopFlash()
	{
		Label.GetComponent<UITweener>().enabled=false;
		Label.GetComponent<UILabel>().alpha=1;
		if (FPSTm.StartedFlash) 
		{
			FPSTm.StartedFlash = false;		
		}
	}
	LevelManager lm=null;
	public void LabelWinLooseAnim(bool winloose,LevelManager lm_=null)
	{
		lm=lm_;
		Collider[] co=Buttoms.GetComponentsInChildren<Collider>();
		for (int i=0;i<co.Length;i++) {co[i].enabled=false;}
		if (!FPSTm.FULLVERSIONt) 
		{
			UILabel uil=LabelWinLoose.GetComponent<UILabel>();
			UILabel lab=Label.GetComponent<UILabel>();
			UIWidget lab_widget=Label.GetComponent<UIWidget>();
			UIWidget lw_widget=LabelWinLoose.GetComponent<UIWidget>();
			lw_widget.SetDimensions(lab_widget.width,lab_widget.height);
			// A win shows empty text; a loss carries the timer text.
			uil.text=(winloose)?string.Empty:lab.text;
			uil.enabled=true;
			lab.enabled=false;
			// Scale is 1.2 times the screen-to-label width ratio: a 1280 pixel screen and a label
			// 400 wide give 3.84.
			float KOEFFX=(float)Screen.width/lab_widget.width/0.8333333f;
			LabelWinLooseTo.transform.localScale=new Vector3(KOEFFX,KOEFFX,1);
			
			LabelWinLoose.GetComponent<TweenTransform>().style = UITweener.Style.Once;
			LabelWinLoose.GetComponent<TweenAlpha>().value = 1;
			
			TweenTransform tt=TweenTransform.Begin(LabelWinLoose, 2f, LabelWinLoose.transform, LabelWinLooseTo.transform);
			tt.SetOnFinished(LabelWinLooseAnimCallBack);
			// Alpha is set to play once only for a loss; a win keeps the existing style.
			if (!winloose) {LabelWinLoose.GetComponent<TweenAlpha>().style = UITweener.Style.Once;}
			
			LabelWinLoose.GetComponent<TweenAlpha>().enabled = true;
		}
		else
		{
			LabelWinLooseAnimCallBack();
		}
	}
	public void LabelWinLooseAnimCallBack()
	{
		// A given LevelManager takes priority; the dialog path runs only when it was null.
		if (lm!=null) {lm.ForceWin();}
		else
		if (!working)
		{
			Collider[] co=Buttoms.GetComponentsInChildren<Collider>();
			for (int i=0;i<co.Length;i++) {co[i].enabled=true;}
			GameObject.Find("LevelManager").GetComponent<LevelManager>().LooseDialogSetActive();
			// The Menu collider is disabled after the loop that enabled every button, so it stays
			// off.
			Buttoms.transform.FindChild("Menu").GetComponent<Collider>().enabled=false;			
		}
	}
	private void DisplayFPS()
	{
		if (FPSTm.BunnerTimeNow!=FPSTm_BunnerTimeNow)
		{FPSTm_BunnerTimeNow=FPSTm.BunnerTimeNow;}
		if (!FPSTm.timeshown && !FPSTm.FULLVERSIONt) 
		{
			if (FPSTm.StartFlash && !FPSTm.StartedFlash) 
			{
				FPSTm.StartFlash = false;
				FPSTm.StartedFlash = true;
				StartFlash();
			}
			if (FPSTm.StopFlash && !FPSTm.StopedFlash) 
			{
				FPSTm.StopFlash = false;
				FPSTm.StopedFlash = true;				
				StopFlash ();
			}
			if (FPSTm.timeisup) 
			{
			  working=false; FPSTm.timeshown = true;	
				StopFlash ();
				Label.GetComponent<UILabel>().text="YOU LOOSE!";
			}
			else 
			{
				FPSTm.timeshown = true;				
				int i;
				string Stx="TIME ";
				string iStx0=string.Empty;
				// The loop counter only sets two iterations; 5 minutes 7 seconds becomes TIME
				// 05:07.
				int k=FPSTm.minutes;
				for (i=6;i>=5;i--)
				{
					iStx0=(k%10).ToString()+iStx0;
					k/=10;
				}
				Stx+=iStx0+":";				
				iStx0=string.Empty;
				k=FPSTm.secundes;
				for (i=9;i>=8;i--)
				{
					iStx0=(k%10).ToString()+iStx0;
					k/=10;
				}
				Stx+=iStx0;				
				Label.GetComponent<UILabel>().text=Stx;
				
			}
		}
	}
	
	public bool working=false;
	// Update is called once per frame
	void Update () 
	{				
		if (working)
		{
			FPSTm.ProcessInUpdate();
			DisplayFPS();
		}
	}
}
