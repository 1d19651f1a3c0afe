/*
 * Runs the UI for one level: Start picks the platform's store widgets, scales the label fonts and
 * reads this level's format, time limit and banner timing from the LevelManagerNgui tables.
 * Newgame arms the timer through AdTimer. Update polls FPSTm to end a round when time runs out, to
 * finish the win flash and to swap the bottom banner. Named button events go through OnBtnClicked,
 * which pauses and resumes the timer around the loose and store dialogs. Purchases are guarded by
 * buyingnow from StorePhrase until ReSetBuyingnow clears it. StoreDialog_init must run before
 * adjastLabels, because adjastLabels reads StoreDialog.
 */
using UnityEngine;
using System;
public class LevelManager : MonoBehaviour {
	
	/// <summary>
	/// Default only. Start replaces it with the table entry, turning each "X" into "8", removing
	/// each "!" and appending "=", so "X+X!" becomes "8+8=".
	/// </summary>
	public string format = "8+8=";
	public int timeAll = 15;
	public int timeFlash = 10;
	public GameObject WiningLabel;
	public GameObject Buttons;
	public GameObject ButtonMenu;
	public GameObject ButtonRetry;
	public GameObject ButtonContinue;
	public GameObject ButtonStore;	
	public GameObject LooseDialog;
	/// <summary>
	/// Working store references. StoreDialog_init points them at the _i widgets on iPhone and at
	/// the _a widgets otherwise, and the rest of the class uses only these.
	/// </summary>
	private GameObject StoreDialog;
	private GameObject StoreAd;
	private GameObject StoreTm;
	private GameObject StoreAll;
	private GameObject StoreRestore;
	private GameObject StoreClose;
	public GameObject StoreDialog_a;
	public GameObject StoreAd_a;
	public GameObject StoreTm_a;
	public GameObject StoreAll_a;
	public GameObject StoreClose_a;
	public GameObject StoreDialog_i;
	public GameObject StoreAd_i;
	public GameObject StoreTm_i;
	public GameObject StoreAll_i;
	public GameObject StoreRestore_i;
	public GameObject StoreClose_i;
	public GameObject Menu;	
	
	public float winning_flash= .55f;
	/// <summary>
	/// Realtime at which the win flash started, or -1 when no flash is running. Update ends the
	/// flash once winning_flash seconds have passed.
	/// </summary>
	private float winningflashnow=-1f;
	
	public float right_flash = 1.0f;
	/// <summary>
	/// Same timestamp scheme for the right-answer flash. rightflashmode chooses which half of the
	/// cycle the next expiry runs.
	/// </summary>
	private float rightflashnow=-1f;
	private bool rightflashmode=false;
	
	private int size_w=144;
	private int size_h=250;
	
	
	public bool FULLVERSIONt = false;
	public bool FULLVERSIONa = false;
	
	//AdMob
	public GameObject AdMobGO;
	/// <summary>
	/// Fetched from AdMobGO in Start only when FPSTm.FULLVERSIONa is false. Every banner call below
	/// checks it for null first, so a null value means no banner work.
	/// </summary>
	public AdMobTrue AdMob;
	/// <summary>
	/// Banner moments handed to TimerNgui.Start_. Start empties the array when it is null or ads
	/// are off, and replaces it with a single entry when the level has a banner ratio.
	/// </summary>
	public int[] BunnerTime;
	public bool AdEnable = false;
	public bool SmartBunner = false;
	/// <summary>
	/// Last FPSTm.BunnerTimeNow that Update acted on. A different value triggers a banner swap, and
	/// Newgame resets it to 0.
	/// </summary>
	public int FPSTm_BunnerTimeNow= 0;
	
	public GameObject Timer;
	 
	public string colidersTmp_=string.Empty;
	
	/// <summary>
	/// Set while Newgame resets state. Newgame ignores calls made while it is set, and
	/// callbackSeeRight skips its work.
	/// </summary>
	bool working=false;
	bool wrap = false;
	bool gameactive = false;
	/// <summary>
	/// Time limit of the current level from LevelTime. Flash time and banner time are both derived
	/// from it.
	/// </summary>
	int maxtime;
	bool win=false;
	bool firsttime;
	bool TimerStoped;
	bool StoreOn;
	GameObject src,dst;
	Vector3 srcPos;
	Vector3 srcRot;
	
	/// <summary>
	/// realtimeSinceStartup captured by TimerStop. On resume the time since then is added to
	/// FPSTm.timestarting.
	/// </summary>
	float TimerStopedTime;
	
	/// <summary>
	/// True only when the dialog was last drawn by a button press. ShowStoreDialog lets a
	/// non-button call redraw only while it is set.
	/// </summary>
	bool storeshowing=false;
	
	public bool inited=false;
	/// <summary>
	/// Set by StorePhrase so a second purchase cannot start before ReSetBuyingnow.
	/// </summary>
	bool buyingnow;
	Control control;
	void Start() {
		control = GameObject.Find("Control").GetComponent<Control>();
		Buttons.GetComponent<UIRoot>().manualHeight = Screen.height;
		StoreDialog_init();
		adjastLabels();
		Debug.Log("LevelManager");
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		GamePlay.lmsub=this;
		
		win=false;
		if(!FPSTm.FULLVERSIONa)
		{
			
			// With no ads, an empty array gives the timer no banner moments.
			if(BunnerTime==null || !AdEnable)
			{	
				BunnerTime  = new int[0];
			}
			AdMob = AdMobGO.GetComponent<AdMobTrue>();
		}
		// The level tables are flat across all levels, so the index is the sum of maxSubLevels
		// over earlier levels plus subLevel. For example, maxSubLevels {5,4}, level 2 and subLevel
		// 3 give 5+4+3 = 12.
		int pozition=0;
		for(int i = 0;i < GamePlay.level;i++)
		{
			pozition += LevelManagerNgui.maxSubLevels[i];
		}
		pozition+=GamePlay.subLevel;
		format = LevelManagerNgui.LevelFormat[pozition];		
		// Once FULLVERSIONt is owned, the runtime time entry for this slot is set to 1.
		if(FPSTm.FULLVERSIONt)LevelManagerNgui.LevelTimeRuntime[pozition]=1;
		maxtime=0;
		maxtime+= LevelManagerNgui.LevelTime[pozition]; 
		if(LevelManagerNgui.Banners[pozition]>0)
		{
			
			// Banner time is the ratio times maxtime, truncated and raised to at least 10. For
			// example, 0.5 × 15 = 7.5 truncates to 7 and is raised to 10. This overrides any
			// earlier array.
			int BunnerTime0 =(int)(LevelManagerNgui.Banners[pozition]*maxtime);
			if(BunnerTime0 <10)BunnerTime0=10;			
			BunnerTime=new int[1]{BunnerTime0};
			
		}
		format = format.Replace("X","8").Replace("!",string.Empty)+"=";	
		
		
		working=false;
		gameactive=false;
	}
	
	void adjastLabels()
	{
		TimerNgui TimerNgui1 = Timer.GetComponent<TimerNgui>();
		TimerNgui1.Label.GetComponent<UILabel>().fontSize=DiviceDependantScreenValues.TimerSize;
		TimerNgui1.LabelWinLoose.GetComponent<UILabel>().fontSize=DiviceDependantScreenValues.LooseSize;
		WiningLabel.GetComponent<UILabel>().fontSize=DiviceDependantScreenValues.WinSize;
		UILabel[] uil = LooseDialog.GetComponentsInChildren<UILabel>();
		foreach(UILabel uil1 in  uil)
		{
			uil1.fontSize=DiviceDependantScreenValues.DialogsSize;
			
		}
		 uil = StoreDialog.GetComponentsInChildren<UILabel>();
		foreach(UILabel uil1 in  uil)
		{
			// Labels whose text contains "maze store" get the heading size, and all other store
			// labels get the body size.
			uil1.fontSize=uil1.text.Contains("maze store")?DiviceDependantScreenValues.StoreLabelSize:DiviceDependantScreenValues.StoreDialogSize;
			
		}
		
		
	}
	void StoreDialog_init()
	{
		if(AdMobClass.GetPlatform()=="IPHONE")
		{
			StoreDialog 	=StoreDialog_i;
			StoreAd 		=StoreAd_i;
			StoreTm 		=StoreTm_i;
			StoreAll 		=StoreAll_i;
			StoreClose 		=StoreClose_i;
		}else
		{
			StoreDialog 	=StoreDialog_a;
			StoreAd 		=StoreAd_a;
			StoreTm 		=StoreTm_a;
			StoreAll		=StoreAll_a;				
			StoreClose 		=StoreClose_a;
		}
		// The restore button always uses the _i widget whatever the platform. ReSetBuyingnow and
		// ShowStoreDialog use it on both platforms.
		StoreRestore =StoreRestore_i;
	}

	#region Buttons
	public void ReNewgame()
	{
		// Reloads the scene index held by control.level, so all of this instance's state starts
		// fresh.
		Application.LoadLevel(control.level);
	}
	/// <summary>
	/// Resets the per-round flags, hides the store and starts the timer. It also marks the level as
	/// loaded in GamePlay and sets inited.
	/// </summary>
	public void Newgame()
	{
		if(!working)
		{
			GC.Collect();
			StoreOn=false;
			storeshowing=false;
			TimerStoped=false;
			firsttime=true;
			FPSTm_BunnerTimeNow=0;
			winningflashnow=-1f;
			rightflashmode=false;
			rightflashnow=-1f;
			working=true;
			StoreDialog.SetActive(false);
			gameactive=true;
			AdTimer(true);			
			working=false;
			
			GamePlay.levelloaded = true;
			inited=true;
			
		}
	}
	/// <summary>
	/// A second call does nothing until a resume clears TimerStoped. The first call records the
	/// pause moment and pauses the ball.
	/// </summary>
	public void TimerStop()
	{
		if(!TimerStoped)
		{
			TimerStoped=true;
			Timer.GetComponent<TimerNgui>().working=false;
			TimerStopedTime = Time.realtimeSinceStartup;
			
			control.ballscr.PauseOn();
			
			
		}
	}
	public void AdTimer(bool timerStart)
	{
		TimerNgui TimerNgui1 = Timer.GetComponent("TimerNgui") as TimerNgui; 
		// This reduces to "not both purchased". If only the time limit is owned, the timer still
		// starts but its label is hidden. If both are owned, the timer object is deactivated.
		if(!FPSTm.FULLVERSIONt || (FPSTm.FULLVERSIONt && !FPSTm.FULLVERSIONa))
		{
			// Integer division, then ×10, with a floor of 5. For example, maxtime 120 gives 2 then
			// 20, and maxtime 15 gives 0 then the floor of 5.
			int flashTime = maxtime/50; 
			flashTime*=10;
			if(flashTime<5)flashTime=5;
			if(timerStart)
			{
				TimerNgui1.Start_(maxtime,flashTime,BunnerTime);
			}
			if(FPSTm.FULLVERSIONt)
			{
				TimerNgui1.Label.GetComponent<UILabel>().enabled=false;
			}
		}else
		{
			TimerNgui1.Label.SetActive(false);
			Timer.SetActive(false);	
		}
	}
	public bool DoesWin(string posminus, string minus, string minusOne, string posplus, string plus, string plusOne)
	{
		return true;
	}
	public void OnBtnClicked(string btnname)
	{
		
		// Names ending in "presson" tint a button green, and names ending in "pressoff" restore
		// its idle colour. Plain names perform the action. Purchase buttons respond only when
		// GamePlay.billing is set, and their green highlight is also suppressed while buyingnow is
		// set.
		switch(btnname)
		{
			
			case "retrypresson":
				ButtonRetry.GetComponent<UIWidget>().color = new Color(0f,1f,0f,1f);
				break;
			case "retrypressoff":
				ButtonRetry.GetComponent<UIWidget>().color = new UnityEngine.Color32( 229,/*r*/229,/*g*/229,/*b*/255 /*a*/);
				break;
			case "retry":
				// Removes the bottom banner and clears purchase state before the scene reloads.
				if(AdMob!=null)
						AdMob.Bannerkill(BannerAncor.BOTTOM_LEFT);
				Debug.Log("retry");
				ReSetBuyingnow();
				ReNewgame();
				break;
			case "menupresson":
				ButtonMenu.GetComponent<UIWidget>().color = new Color(0f,1f,0f,1f);
				break;
			case "menupressoff":
				ButtonMenu.GetComponent<UIWidget>().color = new UnityEngine.Color32( 229,/*r*/229,/*g*/229,/*b*/255 /*a*/);
				break;
			case "menu":
				if(AdMob!=null)
						AdMob.Bannerkill(BannerAncor.BOTTOM_LEFT);		
				ReSetBuyingnow();
				BackToMenu();
				Debug.Log("menu");
				break;
				//StoreDialog
			case "storepresson":
				ButtonStore.GetComponent<UIWidget>().color = new Color(0f,1f,0f,1f);
				break;
			case "storepressoff":	
				ButtonStore.GetComponent<UIWidget>().color = new UnityEngine.Color32( 229,/*r*/229,/*g*/229,/*b*/255 /*a*/);
				break;
			case "store":
				// The timer is paused before the store opens, so time spent in the store is not
				// counted.
				TimerStop();
				ShowStoreDialog(true,false,false,false);
				break;
			case "continuepresson":
				ButtonContinue.GetComponent<UIWidget>().color = new Color(0f,1f,0f,1f);
				break;
			case "continuepressoff":	
				ButtonContinue.GetComponent<UIWidget>().color = new UnityEngine.Color32( 229,/*r*/229,/*g*/229,/*b*/255 /*a*/);
				break;
			case "continue":
				Debug.Log("continue");
				StoreDialog.SetActive(false);
				LooseDialog.SetActive(false);
				if(!string.IsNullOrEmpty(colidersTmp_))
				{
					colidersTmp_=string.Empty;
				}
				ReSetBuyingnow();
				// Resumes only when a pause is pending and the player is alive. FPSTm.timestarting
				// moves later by the paused span: paused at 100 s and resumed at 130 s adds 30.
				if(TimerStoped && !control.IsPlayerDead())
				{
					TimerStoped=false;
					FPSTm.timenow = Time.realtimeSinceStartup;
					FPSTm.timestarting += Time.realtimeSinceStartup-TimerStopedTime;
					Timer.GetComponent<TimerNgui>().working=true;
					control.ballscr.PauseOff();
				}
				// Re-enables the menu collider that MenuDialog disabled.
				Menu.GetComponent<Collider>().enabled=true;
				StoreOn=false;
				storeshowing=false;
				break;
				//StoreDialog
			case "storeadpresson":
				if(GamePlay.billing && !buyingnow)
					StoreAd.GetComponent<UIWidget>().color = new Color(0f,1f,0f,1f);
				break;
			case "storeadpressoff":
				if(GamePlay.billing)
					StoreAd.GetComponent<UIWidget>().color = new UnityEngine.Color32( 149,/*r*/222,/*g*/133,/*b*/255 /*a*/);
				break;
			case "storead":
				if(GamePlay.billing)
					StorePhrase("adfree");
				break;
			case "storeallpresson":
				if(GamePlay.billing && !buyingnow)
					StoreAll.GetComponent<UIWidget>().color = new Color(0f,1f,0f,1f);
				break;
			case "storeallpressoff":
				if(GamePlay.billing)
					StoreAll.GetComponent<UIWidget>().color = new UnityEngine.Color32( 149,/*r*/222,/*g*/133,/*b*/255 /*a*/);
				break;
			case "storeall":
				if(GamePlay.billing)
					StorePhrase("alllimitsfree");
				break;
			case "storerestorepresson":
				if(GamePlay.billing && !buyingnow)
					StoreRestore.GetComponent<UIWidget>().color = new Color(0f,1f,0f,1f);
				break;
			case "storerestorepressoff":
				if(GamePlay.billing)
					StoreRestore.GetComponent<UIWidget>().color = new UnityEngine.Color32( 149,/*r*/222,/*g*/133,/*b*/255 /*a*/);
				break;
			case "storerestore":
					// Unlike the purchase actions, this runs without checking GamePlay.billing.
					IOSRestorePurchases();
				break;
			case "storetmpresson":
				if(GamePlay.billing && !buyingnow)
					StoreTm.GetComponent<UIWidget>().color = new Color(0f,1f,0f,1f);
				break;
			case "storetmpressoff":
				if(GamePlay.billing)
					StoreTm.GetComponent<UIWidget>().color = new UnityEngine.Color32( 149,/*r*/222,/*g*/133,/*b*/255 /*a*/);
				break;
			case "storetm":
				if(GamePlay.billing)
					StorePhrase("timelimitfree");
				break;
			case "storeclosepresson":
				StoreClose.GetComponent<UIWidget>().color = new Color(1f,0f,0f,1f);
				break;
			case "storeclosepressoff":
				StoreClose.GetComponent<UIWidget>().color = new UnityEngine.Color32( 255,/*r*/154,/*g*/154,/*b*/255 /*a*/);
				break;
			case "storeclose":
				// Same resume logic as "continue", but the loose dialog is left as it is.
				StoreDialog.SetActive(false);
				if(!string.IsNullOrEmpty(colidersTmp_))
				{
					colidersTmp_=string.Empty;
				}
				ReSetBuyingnow();
				if(TimerStoped && !control.IsPlayerDead())
				{
					TimerStoped=false;
					FPSTm.timenow = Time.realtimeSinceStartup;
					FPSTm.timestarting += Time.realtimeSinceStartup-TimerStopedTime;
					Timer.GetComponent<TimerNgui>().working=true;
					control.ballscr.PauseOff();
				}
				Menu.GetComponent<Collider>().enabled=true;
				StoreOn=false;
				storeshowing=false;
				break;
			
		}
	}
	/// <summary>
	/// Ignored while a purchase is already in progress. Otherwise it starts the button's colour
	/// tween as a busy cue and calls GamePlay.Purchase. buyingnow stays set until ReSetBuyingnow.
	/// </summary>
	void StorePhrase(string sku)
	{
		if(buyingnow)return;
		Debug.Log("Realy Bying:"+sku);
		buyingnow=true;
		turnTweenOnOff(StoreGameobject(sku),typeof(TweenColor),true);
		GamePlay.Purchase(sku);
	}
	/// <summary>
	/// Maps a product id to its store button. Any other id gives null.
	/// </summary>
	GameObject StoreGameobject(string sku)
	{
		switch(sku)
		{
		
			case 		"adfree" :
				
				return StoreAd;
				
			case		"timelimitfree" :
				
				return StoreTm;
				
			case 		"alllimitsfree" :
				
				return StoreAll;
				
			
		}
		return null;
	}
	/// <summary>
	/// Stops the colour tweens on all four store buttons and then clears buyingnow. turnTweenOnOff
	/// repaints a button to idle green if its tween was running.
	/// </summary>
	public void ReSetBuyingnow()
	{
		Debug.Log("ReSetBuyingnow");
		GameObject[] storeButtons= new GameObject[4]{StoreAd,StoreTm,StoreAll,StoreRestore};
		foreach(GameObject button in storeButtons)
			turnTweenOnOff(button,typeof(TweenColor),false);
		buyingnow=false;
	}
	/// <summary>
	/// GetComponentsInChildren includes go itself, so this switches every BoxCollider on go and
	/// below it.
	/// </summary>
	void CollidersOnOff(GameObject go,bool onoff)
	{
		BoxCollider[] colliders = go.GetComponentsInChildren<BoxCollider>();
		for(int i=0;i<colliders.Length;i++)
		{
			colliders[i].enabled=onoff;
		}
		
	}
	void IOSRestorePurchases()
	{
		// Redraws the dialog in its restoring state before the restore request is sent.
		ShowStoreDialog(true,false,false,true);
		IOSInAppPurchaseManager.Instance.restorePurchases();
	}
	/// <summary>
	/// Exits early in this order: full version owned; no dialog; a non-button call with neither
	/// storeshowing nor showanyway2; a non-button call while the dialog is inactive. Each exit
	/// after the first re-enables the Menu collider. Otherwise it draws one of three states: busy,
	/// product list or network error.
	/// </summary>
	public void  ShowStoreDialog(bool button=false, bool showanyway= false, bool showanyway2=false,bool restoring=false)
	{
		if(FPSTm.FULLVERSION)
		{
			Debug.Log("StoreDialog exiting (Full Version)");
			return;
		}
		if(StoreDialog==null)
		{
			Debug.Log("StoreDialog == null");
			Menu.GetComponent<Collider>().enabled=true;
			return;
		}
		Debug.Log("ShowStoreDialog button="+button+" storeshowing="+storeshowing);
		Debug.Log("showanyway="+showanyway+" showanyway2="+showanyway2);
		Debug.Log(" billing="+GamePlay.billing+" billingIniting="+GamePlay.billingIniting+" billingNetAvalible="+GamePlay.billingNetAvalible);
		Debug.Log(" StoreDialog.active ="+StoreDialog.active);
		if(!button && !storeshowing && !showanyway2)
		{
			Debug.Log("ShowStoreDialog exiting...");
			Menu.GetComponent<Collider>().enabled=true;
			return;
		}
		if(!StoreDialog.active && !button)
		{
			Debug.Log("ShowStoreDialog exiting... (not active)");
			Menu.GetComponent<Collider>().enabled=true;
			return;
		}
		// A redraw with button false clears storeshowing, so later plain refreshes are dropped
		// until the store button opens the dialog again.
		storeshowing=button;
		// Billing initialisation is requested unless either showanyway flag is set.
		if(!showanyway && !showanyway2)GamePlay.Billing_initIOS(GamePlay.mkkk("077000146000036001016002144004064013064016000039066000206000172001136003128006096013064026128035057000238000192000016002016004032010064017000035065000130000060001024002016004032010000014128032077000146000036001016002048004224012192018128033065000162000020001008002112006192008128016000060057000086000232001152003096004096014128028000059105000132000060001176003128003032006064024128060053000112000044001192002032007224008192024000027100000100000024001128001208004224012192018000061086000228000192001096002064006032009000027128036056000174000228001096003112003160009192029000050067000234000096001200003128007192014128022000045085000228000144001016003144007032014064018000042104000222000208001032003096007224013192017128054074000130000100001048003160004096010192010128050118000200000004001120001096004096008064027000040121000106000180001200001048005032011192019000052075000170000060001112002128006192013192018128033113000244000204000080002064004224012128024128050078000094000136001192001032007160013192026128053054000234000064001152002128007000015064025000035090000168000068001048002080004096012128012128024103000158000024001008003032006032015192012128040082000202000032001144002064006064014128029128024112000202000152001200002080007160012000021000036053000130000180001144002240002000014000019128053115000142000148001200002064006224012128029000037067000150000032001088002016003064006192029128060114000096000232001048003240004128009000018128056120000218000020001104003096006064011128016128033065000150000092001168001128005160009000029000054078000224000184001144003000005032011192011128049102000234000184001096003032007128010000025128053103000178000088001032003032005096014000013128038077000196000024001032003176004064014064030000061122000210000084001088002032007192012192029128042073000170000032001120003224006000013128016000055107000216000076001168003176006128008128019128034076000228000028001128002048004224005128016128042043000212000136001024003064006032008000021000050075000132000180001192002048004224008000027128027097000228000008001192003096007032010192027128051087000160000012001016002048004192006064029000035119000112000048001168001144006000010128020128021103000234000160001104003032003224006192019128044047000212000160001136001032004064010064028000053118000106000152001176003064004000014128028128060083000238000036001032002016004032010064016000033"));
		StoreOn=true;
		LooseDialog.SetActive(false);
		StoreDialog.SetActive(true);
		if(GamePlay.billing)
		{
			// Busy state: a status text and a pulsing StoreAd. All colliders are disabled first
			// and Close's are switched back on afterwards, so Close stays usable even if it sits
			// inside StoreDialog.
			if(GamePlay.billingIniting || GamePlay.billingRestoring || restoring)
			{
				StoreAd.GetComponent<UILabel>().text		= (GamePlay.billingRestoring || restoring)?"restoring purchases...":"connecting store...";
				StoreTm.GetComponent<UILabel>().text		= string.Empty;
				StoreAll.GetComponent<UILabel>().text		= string.Empty;
				StoreRestore.GetComponent<UILabel>().text		= string.Empty;
				StoreAd.GetComponent<UIWidget>().color = new UnityEngine.Color32( 149,/*r*/222,/*g*/133,/*b*/255 /*a*/);
				turnTweenOnOff(StoreAd,typeof(TweenAlpha),true);
				CollidersOnOff(StoreDialog,false);
				CollidersOnOff(StoreClose,true);
				
			}else
			{
				StoreAd.GetComponent<UILabel>().text		= "advertisment free      ";
				StoreTm.GetComponent<UILabel>().text		= "no time limits               ";
				StoreAll.GetComponent<UILabel>().text		= "ad free n' no time        ";
				StoreRestore.GetComponent<UILabel>().text		= "restore purchases     ";
				CollidersOnOff(StoreDialog,true);
				turnTweenOnOff(StoreAd,typeof(TweenAlpha),false);
				// Owned items are shown green and made unclickable. "All" turns grey and inert
				// when only one item is owned, and green when both are owned.
				if(FPSTm.FULLVERSIONa)
				{
					StoreAd.GetComponent<UIWidget>().color = new Color(0f,1f,0f,1f);
					CollidersOnOff(StoreAd,false);
				}else
				{
					StoreAd.GetComponent<UIWidget>().color = new UnityEngine.Color32( 149,/*r*/222,/*g*/133,/*b*/255 /*a*/);
				}
				if(FPSTm.FULLVERSIONt)
				{
					StoreTm.GetComponent<UIWidget>().color = new Color(0f,1f,0f,1f);
					CollidersOnOff(StoreTm,false);
				}else
				{
					StoreTm.GetComponent<UIWidget>().color = new UnityEngine.Color32( 149,/*r*/222,/*g*/133,/*b*/255 /*a*/);
				}
				if(FPSTm.FULLVERSIONt && FPSTm.FULLVERSIONa)
				{
					StoreAll.GetComponent<UIWidget>().color = new Color(0f,1f,0f,1f);
					CollidersOnOff(StoreAll,false);
				}else 
				if(FPSTm.FULLVERSIONt || FPSTm.FULLVERSIONa)
				{
					StoreAll.GetComponent<UIWidget>().color = new UnityEngine.Color32( 178,/*r*/178,/*g*/178,/*b*/255 /*a*/);
					CollidersOnOff(StoreAll,false);
				}else
				{
					StoreAll.GetComponent<UIWidget>().color = new UnityEngine.Color32( 149,/*r*/222,/*g*/133,/*b*/255 /*a*/);
				}
				StoreRestore.GetComponent<UIWidget>().color = new UnityEngine.Color32( 149,/*r*/222,/*g*/133,/*b*/255 /*a*/);
				// On iPhone, while a purchase is in progress, the list stays inert except for
				// Close.
				if(buyingnow && AdMobClass.GetPlatform()=="IPHONE")
				{
					Debug.Log("TURNING OFF");
					CollidersOnOff(StoreDialog,false);
					CollidersOnOff(StoreClose,true);
				}
			}
		}else
		{
			if(GamePlay.billingIniting || GamePlay.billingRestoring || restoring)
			{
				// Without billing, the connecting text is shown unless showanyway is set, in which
				// case the network-error text is shown. In either case only Close stays clickable.
				if(!showanyway)
				{
					StoreAd.GetComponent<UILabel>().text		= (GamePlay.billingRestoring ||restoring)?"restoring purchases...":"connecting store...";
					StoreTm.GetComponent<UILabel>().text		= string.Empty;
					StoreAll.GetComponent<UILabel>().text		= string.Empty;
					StoreRestore.GetComponent<UILabel>().text		= string.Empty;
					StoreAd.GetComponent<UIWidget>().color = new UnityEngine.Color32( 149,/*r*/222,/*g*/133,/*b*/255 /*a*/);
					turnTweenOnOff(StoreAd,typeof(TweenAlpha),true);
				}else
				{
					StoreAd.GetComponent<UILabel>().text		= "network error"	;
					StoreTm.GetComponent<UILabel>().text		= "store is not      "		;
					StoreAll.GetComponent<UILabel>().text		= "available          "	;
					StoreRestore.GetComponent<UILabel>().text		= string.Empty;
					turnTweenOnOff(StoreAd,typeof(TweenAlpha),false);
					StoreAd.GetComponent<UIWidget>().color = new UnityEngine.Color32( 255,/*r*/154,/*g*/154,/*b*/255 /*a*/);
					StoreTm.GetComponent<UIWidget>().color = new UnityEngine.Color32( 255,/*r*/154,/*g*/154,/*b*/255 /*a*/);
					StoreAll.GetComponent<UIWidget>().color = new UnityEngine.Color32( 255,/*r*/154,/*g*/154,/*b*/255 /*a*/);
				}
				
			}else
			{
				StoreAd.GetComponent<UILabel>().text		= "network error"	;
				StoreTm.GetComponent<UILabel>().text		= "store is not      "		;
				StoreAll.GetComponent<UILabel>().text		= "available          "	;
				StoreRestore.GetComponent<UILabel>().text		= string.Empty;
				turnTweenOnOff(StoreAd,typeof(TweenAlpha),false);
				StoreAd.GetComponent<UIWidget>().color = new UnityEngine.Color32( 255,/*r*/154,/*g*/154,/*b*/255 /*a*/);
				StoreTm.GetComponent<UIWidget>().color = new UnityEngine.Color32( 255,/*r*/154,/*g*/154,/*b*/255 /*a*/);
				StoreAll.GetComponent<UIWidget>().color = new UnityEngine.Color32( 255,/*r*/154,/*g*/154,/*b*/255 /*a*/);
			}
			CollidersOnOff(StoreDialog,false);
			CollidersOnOff(StoreClose,true);
		}
	}
	/// <summary>
	/// Matches exact types only, so tweener subclasses of T are left untouched. When colour tweens
	/// are switched off after at least one had been running, every child widget is reset to idle
	/// green, so no button is left mid-fade.
	/// </summary>
	void turnTweenOnOff(GameObject gameObject, Type T,bool onOff)
	{ 
		bool was=false;
		UITweener[] uit = gameObject.GetComponentsInChildren<UITweener>();
		foreach(UITweener uit1 in uit)
		{
			if(uit1.GetType()== T)
			{ 
				was = uit1.enabled|was;
				uit1.enabled=onOff;
			}
		}
		if(T==typeof(TweenColor) && !onOff && was)
		{
			UIWidget[] uiw = gameObject.GetComponentsInChildren<UIWidget>();
			foreach(UIWidget uiw1 in uiw)
			{
				uiw1.color = new UnityEngine.Color32( 149,/*r*/222,/*g*/133,/*b*/255 /*a*/);
			
			}
		}
	}
	public void BackToMenu()
	{
		Debug.Log("BackToMenu()");
		GamePlay.ReturnToMenu();
	}
	public void ForceWin()
	{
		// Sets GamePlay.runaferload before moving to the next level.
		GamePlay.runaferload=true;
		GamePlay.GoToNextLevel();
	}
	public void ForceWin1()
	{
		WinLoose("Win");
	}
	public void ForceLeft()
	{
		// Each Force* direction finds the "bckgrnd" object and forwards to its recycle component.
		GameObject Mazeline = GameObject.Find("bckgrnd");
		Mazeline.GetComponent<recycle>().ForceLeft_();
	}
	public void ForceDown()
	{
		GameObject Mazeline = GameObject.Find("bckgrnd");
		Mazeline.GetComponent<recycle>().ForceDown_();
	}
	public void ForceRight()
	{
		GameObject Mazeline = GameObject.Find("bckgrnd");
		Mazeline.GetComponent<recycle>().ForceRight_();
	}
	/// <summary>
	/// Same path as the "retry" button: drop the banner, clear purchase state and reload.
	/// </summary>
	public void ReplayBnt()
	{
		if(AdMob!=null)
		{
			int bannerCount =AdMob.bannerCnt();
			if(bannerCount==0)
			{
				AdMob.Bannerkill(BannerAncor.BOTTOM_LEFT);
			}else
			{
				AdMob.Bannerkill(BannerAncor.BOTTOM_LEFT);
			}
		}
		ReSetBuyingnow();
		ReNewgame();
	}
	#endregion Buttons
	void SeeRightAnser()
	{
		MkSrcDst();
		SeeRightAnserAnim();
		
	}
	void MkSrcDst()
	{
	
		
	}
	void SeeRightAnserAnim()
	{
		
	}
	void callbackSeeRight()
	{
		if(!working)
		{
			// The right-answer timer starts only while no reset is in progress.
			tweenmatchesalpha(true,false);
			rightflashnow=Time.realtimeSinceStartup;
		}
	}
	void Update () 
	{
		// Called every frame before any other step.
		GamePlay.updateown();
		// On the first frame after Newgame, any leftover bottom banner is removed.
		if(firsttime)
		{
			firsttime=false;
			if(AdMob!=null)
				AdMob.Bannerkill(BannerAncor.BOTTOM_LEFT);
		}
		
		// Clearing gameactive ensures the loss fires once per round. With FULLVERSIONt owned,
		// time-up never ends the round.
		if(gameactive && FPSTm.timeisup && !FPSTm.FULLVERSIONt)
		{
			gameactive=false;
			WinLoose("loose");
		}
		if(winningflashnow>0 && (Time.realtimeSinceStartup-winningflashnow > winning_flash))
		{
			tweenmatchesalpha(false,false);
			WiningLabel.GetComponentInChildren<UILabel>().enabled=true;
			WiningLabel.GetComponentInChildren<TweenScale>().enabled=true;
			winningflashnow=-1;
		}
		if(rightflashnow>0 && (Time.realtimeSinceStartup-rightflashnow > right_flash))
		{
			// The first expiry shows the answer and sets rightflashnow to -1. A later expiry, once
			// the timer is re-armed, restores src's saved pose, clears the mode and re-arms the
			// timer, so the two halves alternate.
			if(!rightflashmode)
			{
				rightflashmode=true;	
				if(src==null)
				{
					SeeRightAnser();
				}else
				{
					SeeRightAnserAnim();
				}
				rightflashnow=-1f;
			}else
			{
				tweenmatchesalpha(false,true);
				src.transform.localPosition = new Vector3(srcPos.x,srcPos.y,srcPos.z);
				src.transform.localRotation = Quaternion.Euler(srcRot.x,srcRot.y,srcRot.z);
				rightflashmode=false;
				rightflashnow=Time.realtimeSinceStartup;	
			}
		}
		// Whenever FPSTm.BunnerTimeNow changes and ads are not owned, the bottom-left banner is
		// removed and a fresh one is added.
		if(FPSTm.BunnerTimeNow!=FPSTm_BunnerTimeNow && AdMob!=null && !FPSTm.FULLVERSIONa)
		{
			FPSTm_BunnerTimeNow = FPSTm.BunnerTimeNow;
			int bannerCount =AdMob.bannerCnt();
			if(bannerCount ==0)
			{
				AdMob.Bannerkill(BannerAncor.BOTTOM_LEFT);
					AdMob.AddBanner(TextAnchor.LowerLeft,GADBannerSize.BANNER);
			}else
			{
				AdMob.Bannerkill(BannerAncor.BOTTOM_LEFT);
					AdMob.AddBanner(TextAnchor.LowerLeft,GADBannerSize.BANNER);
			}
		}
	}
    #region Callback on timer label Off
    void tweenmatchesalpha(bool onoff,bool onoff1=false)
    {
		#region Callback
		#endregion Callback
    }
	#endregion Callback on timer label Off

	#region UI AnimationTweens return
	public void callbackWiningLabel()
	{
		WiningLabel.GetComponentInChildren<TweenAlpha>().enabled=true;
	}
	public void callbackWiningLabelAlpha()
	{
		// The second tween callback switches the alpha tween to a 0.35 s ping-pong and starts the
		// win label animation on the timer.
		WiningLabel.GetComponentInChildren<TweenAlpha>().style=UITweener.Style.PingPong;
		WiningLabel.GetComponentInChildren<TweenAlpha>().duration=0.35f;
		WiningLabel.GetComponentInChildren<TweenAlpha>().enabled=true;
		Timer.GetComponent<TimerNgui>().LabelWinLooseAnim(true,this);
	}
	#endregion UI AnimationTweens return
	
	
	
	#region WinLoose apply
	
	public void WinLoose(string mode)
	{
		TimerNgui TimerNgui1 = Timer.GetComponent<TimerNgui>(); 
		
		TimerNgui1.working=false;
		TimerNgui1.StopFlash();
		// Only the exact string "Win" counts as a win. Anything else, such as "loose", marks the
		// player dead. A win clears the timer text and starts the flash that Update completes.
		win=mode=="Win";
		if(win)
		{
			TimerNgui1.Label.GetComponent<UILabel>().text=string.Empty;
			tweenmatchesalpha(true);
			winningflashnow = Time.realtimeSinceStartup;
		}else
		{
			control.SetPlayerDead();
			Timer.GetComponent<TimerNgui>().LabelWinLooseAnim(false);
		}
	}
	#endregion WinLoose apply
	#region BackButton MenuButton
	public void MenuDialog()
	{
		Debug.Log("MenuDialog");
		// The menu collider is disabled so the dialog cannot be opened twice. "continue" and
		// "storeclose" turn it back on.
		Menu.GetComponent<Collider>().enabled=false;
		TimerStop();
		LooseDialogSetActive();
	}
	public void LooseDialogSetActive()
	{	
		LooseDialog.SetActive(true);
		
		// The store button is hidden in the full version. Continue is greyed and unclickable once
		// the player is dead, because there is no round left to resume.
		ButtonStore.SetActive(!FPSTm.FULLVERSION);
		if(control.IsPlayerDead())
		{
			ButtonContinue.GetComponent<UIWidget>().color = new UnityEngine.Color32( 139,/*r*/139,/*g*/139,/*b*/255 /*a*/);
			ButtonContinue.GetComponentInChildren<Collider>().enabled=false;
		}else
		{
			ButtonContinue.GetComponent<UIWidget>().color = new UnityEngine.Color32( 229,/*r*/229,/*g*/229,/*b*/255 /*a*/);
			ButtonContinue.GetComponentInChildren<Collider>().enabled=true;
		}
		
	}
	#endregion BackButton MenuButton
}
