/*
 * Runs the maze game's menu scene: a screen of three levels (Easy, Medium, Hard), a grid of
 * sub-levels for the chosen level, and exit, new-game and in-app store dialogs, all built from
 * NGUI objects. Start restores progress from ObscuredPrefs into the static fields, builds the
 * material order once, then lays out both screens. The static fields outlive scene loads, so the
 * menu reopens on the level that was left. Every button reaches OnBtnClicked by name. Picking an
 * unplayed sub-level tweens its button to the loading place, and callback then loads the maze
 * scene; picking a played one first flashes a dialog offering to restart progress from there.
 * Unless FPSTm.FULLVERSIONa is set, entering a level, going back and launching a maze each record
 * a pending action in back_button, and Update carries it out once the interstitial ad ends or is
 * skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Level manager NGUI c sharp.
/// </summary>
public class LevelManagerNgui : MonoBehaviour {
	//static fields
	static public ChooseLevel currentChoose = ChooseLevel.Level;
	/// <summary>
	/// Start overwrites this with maxSubLevels.Length, which is 3 here.
	/// </summary>
	static public int maxLevel = 3;
	//position of level in main screen 
	static public int clickedLevel;
	/// <summary>
	/// Start replaces the whole list from the "Star_Number" prefs string when that string is not
	/// empty; otherwise the list keeps its current contents.
	/// </summary>
	static public List<int> starNumbers = new List<int>();
	/// <summary>
	/// Each entry counts how many sub-levels are open in Easy, Medium and Hard (indexes 0, 1, 2),
	/// and a fresh game is {1,0,0}. LoadSubLevel treats sub-level i as open when i is below the
	/// count, so a count of zero or less opens none.
	/// </summary>
	static public int[] subLevelsUnlocked= {1,0,0};	// Labirint counter and Line counter
	/// <summary>
	/// Holds the sub-level count of each level. Summing the entries before a level gives that
	/// level's first global index, so Easy covers 0-1, Medium 2-4 and Hard 5-9. These global
	/// indexes address sublevelIcons, sublevelLabels, GamePlay.NomMaterials and LevelTimeRuntime.
	/// </summary>
	static public int[] maxSubLevels = {2,3,5};
	static public string[] LevelFormat=
	{	"X+X!","X+X+X",
		"XX+X","X+XX+X",
		"XX+XX","XXX+X",
		"X+XXX!+X","XXX+XX",
		"X+XXX!+XX","XXX+!XXX" };
	/// <summary>
	/// Has one entry per global sub-level index. Only LevelTime.Length - 1 (9) is read here, to
	/// spot the last sub-level in OnBtnClicked.
	/// </summary>
	static public int[] LevelTime =
	{	45,45,
		60,60,75,
		90,105,120,
		135,150 };
	/// <summary>
	/// Holds the recorded time for each global sub-level index, where -1 means none. A value of 0
	/// or more marks the sub-level as played, and OnBtnClicked uses that to offer the reset dialog.
	/// Start refills the array from the "Times" prefs string and pads the rest with -1.
	/// </summary>
	static public int[] LevelTimeRuntime = {
		-1,-1,-1,-1,-1,
		-1,-1,-1,-1,-1,
		-1,-1,-1,-1
	};
	
	static public float[] Banners = {1f,1f,1f,1f,1f,1f,1f,1f,1f,1f};
	/// <summary>
	/// Set to "Easy", "Medium" or "Hard" when a level is entered and cleared by the back button.
	/// Start derives it from clickedLevel when the scene is reopened.
	/// </summary>
	static public string sublevelmode=string.Empty;
	//developer can turn on/off ad banner
	public bool AdEnable = true;


	//public fields
	public bool FULLVERSIONt;
	public bool FULLVERSIONa;
	//-----------------------------------------------
	public GameObject AdMobGO;

	//Instructions - Main level
	//-----------------------------------------------
	public float duration=0.5f;
	/// <summary>
	/// Seconds between the two grid states while flashing. runaferloadtime is the delay after Start
	/// before the automatic sub-level launch fires.
	/// </summary>
	public float flashingtime = 0.55f;
	public float runaferloadtime = 0.25f;
	private float flashingtimenow = 0;
	/// <summary>
	/// Stays -1 until Start stamps the start time, which it does only when GamePlay.runaferload is
	/// on.
	/// </summary>
	private float runaferloadtimenow = -1;
	private string leveltoloadMain;
	/// <summary>
	/// Set at the end of Start so that, with ads, the first Update places the banner once.
	/// </summary>
	private bool firsttime;
	/// <summary>
	/// False while an interstitial started by AdMob_InterstitialAd is pending; Update acts on
	/// AdMob.InterstitialDone only while this is false.
	/// </summary>
	private bool GUI_Button;
	/// <summary>
	/// The AdMobis done(Intersitial ad)
	/// and back button status (-1 - no key pressed,
	/// 1 - backscreen(to levels menu), 2 - fullexit,3 - level start
	/// </summary>
	private bool AdMob_InterstitialDone;
	/// <summary>
	/// AdMob_InterstitialAd and AdMob_Bunner also read this value, to decide whether an
	/// interstitial is shown and which banner size is used.
	/// </summary>
	private int back_button;
	private AdMobPluginDebug AdMobGUI;
	private AdMobTrue   AdMob;
	//**********************************
	//    Navigatin and command buttons  
	//**********************************
	public GameObject[] Mainlocking;
	public GameObject MainMenu;
	public GameObject SubMenu;
	public GameObject BckGnd;
	public GameObject MainBckGnd;
	public GameObject SubBckGnd;
	public GameObject btn_container;
	public GameObject Dialog;
	public GameObject DialogYes;
	public GameObject DialogNo;
	public GameObject MainNewGame;
	public GameObject MainExit;
	public GameObject MainExitOne;
	public GameObject NewExit;
	public GameObject ExitDialog;
	public GameObject ExitNo;
	public GameObject ExitYes;
	public GameObject MainExitStore;
	//NewGame dialog
	public GameObject NewGameStore;
	public GameObject dialogStore;
	public GameObject NewGameDialog;
	public GameObject NewGameNo;
	public GameObject NewGameYes;
	//others
	public GameObject oneway;
	public GameObject twoway;
	//NGUI Storedialog objects
	private GameObject StoreDialog;
	private GameObject StoreAd;
	private GameObject StoreTm;
	private GameObject StoreAll;
	private GameObject StoreRestore;
	private GameObject StoreClose;
	//NGUI anroid Storedialog objects
	public GameObject StoreDialog_and;
	public GameObject StoreAd_and;
	public GameObject StoreTm_and;
	public GameObject StoreAll_and;
	public GameObject StoreClose_and;
	//NGUI ios Storedialog objects
	public GameObject StoreDialog_ios;
	public GameObject StoreAd_ios;
	public GameObject StoreTm_ios;
	public GameObject StoreAll_ios;
	public GameObject StoreRestore_ios;
	public GameObject StoreClose_ios;
	public GameObject MainPlace;
	public GameObject MainParking;
	public GameObject SubParking;
	public GameObject LoadingPlace;
	public GameObject MainRoot;

	//**********************************
	//             FOnes 
	//**********************************
	public GameObject EasyFone;
	public GameObject MediumFone;
	public GameObject HardFone;

	/// <summary>
	/// True while the reset dialog is up. Each DoFlashing call toggles flash, swapping the grid
	/// between real progress and the snapshot, and LoadSubLevel disables even unlocked buttons
	/// while this is set.
	/// </summary>
	private bool flashing = false;
	private bool flash = false;

	//private variables
	private int[] LevelTimeRuntime_;
	/// <summary>
	/// Snapshots, made in OnBtnClicked, of what progress becomes if the player restarts from a
	/// played sub-level. They are drawn while flashing and committed by "btnyes".
	/// </summary>
	private int[] subLevelsUnlocked_;
	/// <summary>
	/// Index of the chosen sub-level within its level (row * numberItemPerRow + column), not the
	/// global index.
	/// </summary>
	private int GamePlay_subLevel;
	/// <summary>
	/// When a call without button arrives, ShowStoreDialog lets it through if this is true, then
	/// sets this to that call's button value.
	/// </summary>
	private bool storeshowing = false;
	/// <summary>
	/// StorePhrase sets this so only one purchase runs at a time; ReSetBuyingnow clears it, and
	/// closing the store calls ReSetBuyingnow.
	/// </summary>
	private bool buyingnow=false;
	//**********************************
	//             Variables 
	//**********************************
	private List<int> tmpUnlockedSubLevel = new List<int>();
	/// <summary>
	/// The sub level icons when level is lock.
	/// </summary>
	private string[] sublevelIconsLocked =
	{
		"LEVEL_X_X_", "LEVEL_X_X_X_", "LEVEL_XX_X_",
		"LEVEL_X_XX_X_", "LEVEL_XX_XX_",
		"LEVEL_XXX_X_", "LEVEL_X_XXX_X_", "LEVEL_XXX_XX_",
		"LEVEL_X_XXX_XX_","LEVEL_XXX_XXX_"
	};
	/// <summary>
	/// The sub level icons.
	/// </summary>
	private string[] sublevelIcons =
	{
		"6x9", "8x12", "11x17",
		"14x21", "17x26",
		"20x30", "22x33", "24x36",
		"26x39","28x42"
	};
	/// <summary>
	/// The sub level labels.
	/// </summary>
	private string[] sublevelLabels =
	{
		"6x9\nCells", "8x12\nCells", "11x17\nCells",
		"14x21\nCells", "17x26\nCells",
		"20x30\nCells", "22x33\nCells", "24x36\nCells",
		"26x39\nCells","28x42\nCells"
	};
	/// <summary>
	/// The number item per row.
	/// </summary>
	private int numberItemPerRow = 3;
	/// <summary>
	/// The number row per page.
	/// </summary>
	private int numberRowPerPage = 2;
	/// <summary>
	/// The number sub level items.
	/// </summary>
	private int numberSubLevelItems = 280;
	//clicked button is remebered here for the future
	private string btnname_ = string.Empty;

	/// <summary>
	/// InitUiRoot is inited in Awake - root manualheight value I init for the UI estates.
	/// </summary>
	public void InitUiRoot(){
		// Does nothing when the scene has no object named "UI Buttons".
		GameObject r = GameObject.Find("UI Buttons");
		if(r == null){
			return;
		}
		// Sets the NGUI root's manual height to the screen's pixel height; running from Awake puts
		// this in place before any Start lays out widgets.
		r.GetComponent<UIRoot>().manualHeight = Screen.height;
	}
	//Awake
	void Awake(){
		InitUiRoot();
	}

	/// Starts it all
	void Start () {
		System.GC.Collect ();
		//init Storedialog (choose nonios or ios)
		StoreDialog_init ();
		//static GamePlay class - just init static fields; first, as it sets the prefs key that the saved banner size is read with
		GamePlay.init(this);
		//NGUI _ Ajast labels
		adjastLabels ();
		Debug.Log ("LevelManagerNgui");
		//keep the screen awake
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// GUI_Button true means no interstitial is pending.
		GUI_Button = true;
		//Ad_admob_init
		if (!FPSTm.FULLVERSIONa) {
			// The ad components are looked up only without FULLVERSIONa; otherwise they stay null,
			// and the ad uses below check for null.
			AdMob_InterstitialDone = false;
			back_button = -1;
			AdMobGUI = AdMobGO.GetComponent (typeof(AdMobPluginDebug)) as AdMobPluginDebug;
			AdMob = AdMobGO.GetComponent (typeof(AdMobTrue)) as AdMobTrue;
		}
		//read saved progres
		string Suncked = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString ("Sublevel_Unlocked");
		// Saved unlock counts can only raise the defaults. A saved "3,1,0" gives {3,1,0}, but a
		// saved 0 for Easy keeps its 1.
		if (Suncked != string.Empty) {
            string[] parts = Suncked.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < parts.Length; i++)
            {

                int result = int.Parse(parts[i]);

                if (result > subLevelsUnlocked[i])
                {
                    subLevelsUnlocked[i] = result;
                }

            }
		}
		//star_numbers
		string snsv = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString ("Star_Number");
		if (snsv != string.Empty) {
            string[] snss = snsv.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            // The list is cleared only when a saved string exists, so reopening the scene replaces
            // the stars rather than appending to them.
            starNumbers.Clear();
            for (int i = 0; i < snss.Length; i++)
            {
                starNumbers.Add(int.Parse(snss[i]));
            }
		}
		//timeruntime
		string timev = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString ("Times");
		List<int> times = new List<int> ();
		if (timev != string.Empty) {
            string[] parts = timev.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < parts.Length; i++)
            {

                times.Add(int.Parse(parts[i]));
            }


		}
		// Example: a saved "50,62" gives {50,62,-1,...,-1} across all 14 slots; saved entries
		// beyond the array length are ignored.
		for (int i=0;i<LevelTimeRuntime.Length;i++){
			if(i<times.Count){
				LevelTimeRuntime[i] = times[i];
			}
			else{
				LevelTimeRuntime[i] = -1;
			}
		}
		maxLevel = maxSubLevels.Length;
		//material storing: shuffled once, a saved order is kept on later starts
		if (GamePlay.firsttime && CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString ("Matirials") == string.Empty) {
            // Builds a random permutation of 0..sum-1 in b_. Each pass draws a position from the
            // shrinking list a_, then closes the gap. With 10 sub-levels, sum is capped at 8.
            GamePlay.rand = new System.Random();
            int sum = 0;
            int materials = 0;
            for (int i = 0; i < maxLevel; i++)
            {
                sum += maxSubLevels[i];
            }
            materials = sum;
            if (sum > 8)
            {
                sum = 8;
            }
            int[] a_ = new int[sum];
            int[] b_ = new int[sum];
            for (int j = 0; j < sum; j++)
            {
                a_[j] = j;
            }
            for (int k = 0; k < sum; k++)
            {
                // On draw k, num falls in 0..sum-k-1, so every remaining value can be picked and
                // none repeats.
                int num = GamePlay.rand.Next(sum - k);
                b_[k] = a_[num];
                for (int l = num; l < sum - k - 1; l++)
                {
                    a_[l] = a_[l + 1];
                }
            }
            string materialsString = string.Empty;
            for (int i = 0; i < materials; i++)
            {
                if (i != 0)
                {
                    materialsString += ",";
                }
                // The string holds one entry per sub-level (10 here) and reuses b_ cyclically, so
                // entries 8 and 9 repeat b_[0] and b_[1]. Example: "3,0,7,5,1,6,2,4,3,0".
                materialsString += b_[i % 8];
            }

            // The key is spelled "Matirials", the same spelling the check above reads.
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("Matirials", materialsString);
            GamePlay.firsttime = false;
        }
        // Called before LevelsLocking and LoadSubLevel, both of which read GamePlay.NomMaterials.
        GamePlay.mkMaterials();
		onetwoway ();
		firsttime = true;
		// Example: clickedLevel 2 passes both tests and ends as "Hard"; for 0 the previous value
		// stays.
		if (clickedLevel > 0)
			sublevelmode = "Medium";
		if (clickedLevel > 1)
			sublevelmode = "Hard";
		LevelsLocking ();
		// When the scene reopens with the sub-level grid current, the grid is rebuilt and both
		// menus are placed directly, with MainMenu pushed far to the left, instead of being
		// tweened.
		if (currentChoose == ChooseLevel.SubLevel) {
			LoadSubLevel (clickedLevel, LevelTimeRuntime, subLevelsUnlocked);
			MainMenu.transform.localPosition = new Vector3 (-3000, MainMenu.transform.localPosition.y, MainMenu.transform.localPosition.z);
			SubMenu.transform.localPosition = new Vector3 (0, SubMenu.transform.localPosition.y, SubMenu.transform.localPosition.z);
		}
		//off maze run after load
		if (GamePlay.runaferload) 
			runaferloadtimenow = Time.realtimeSinceStartup;
		//destroy admob if no ads
		if(AdMob != null)
			AdMob.destroyAll ();
		GamePlay.levelloaded = true;
	}
	
	/// Storedialog init (choose nonios or ios)
	private void StoreDialog_init(){
		// Any platform string other than "IPHONE" selects the _and objects. StoreRestore takes the
		// iOS object in both cases, since no _and restore object exists.
		if(AdMobClass.GetPlatform()!="IPHONE")
		{
			StoreDialog = StoreDialog_and;
			StoreAd = StoreAd_and;
			StoreTm = StoreTm_and;
			StoreAll = StoreAll_and;
			StoreClose = StoreClose_and;
		}else{
			StoreDialog = StoreDialog_ios;
			StoreAd = StoreAd_ios;
			StoreTm = StoreTm_ios;
			StoreAll = StoreAll_ios;
			StoreClose = StoreClose_ios;
		}
		StoreRestore = StoreRestore_ios;
	}
	//restoregamepage.load
	public void LoadSubLevelExt(){
		// Repeats Start's ad lookup, then rebuilds the grid for clickedLevel.
		if (!FPSTm.FULLVERSIONa) {
			AdMob_InterstitialDone = false;
			back_button = -1;
			AdMobGUI = AdMobGO.GetComponent (typeof(AdMobPluginDebug)) as AdMobPluginDebug;
			AdMob = AdMobGO.GetComponent (typeof(AdMobTrue)) as AdMobTrue;
		}
		LoadSubLevel (clickedLevel, LevelTimeRuntime, subLevelsUnlocked);
	}
	/// ONETWOWAY - the most stupid function in this class
	/// This is for change main levels - test level or playing levels
	private void onetwoway(){
		bool oneway_ = false;
		// The one-way panel shows only in the fresh state: Easy at 1 and the counts summing to 1,
		// as in {1,0,0}. For {1,1,0} the sum is 2, so the two-way panel shows.
		if(subLevelsUnlocked[0]==1){	//maybe it is the first time
			//sum of levels
			int sum_ = 0;
			for(int i =0;i<subLevelsUnlocked.Length;i++){
				sum_+=subLevelsUnlocked[i];	//maybe it is first level
			}
			if(sum_==1){			//first time
				oneway_ = true;
			}
		}
		if (oneway_) {
			oneway.SetActive (true);
			twoway.SetActive (false);
		} else {
			oneway.SetActive (false);
			twoway.SetActive (true);
		}
	}
	///disable sublevels unless parentLevel is open (some sublevels)
	private void LoadSubLevel(int parentLevel,int[] LevelTimeRuntime_,int[] subLevelsUnlocked_){
		// Also marks the grid as the current screen; Start and AdMob_Bunner read that.
		currentChoose = ChooseLevel.SubLevel;
		tmpUnlockedSubLevel.Clear ();
		// Sub-levels 0..count-1 of the parent are open; a count of 0 or less adds none.
		for (int i = 0; i < subLevelsUnlocked_[parentLevel]; i++) {
			tmpUnlockedSubLevel.Add (i);
		}
		numberSubLevelItems=maxSubLevels [parentLevel];
		// Grid buttons are named "btn" plus a row digit and a column digit, as in "btn12"; only
		// five-character names are treated as buttons.
		for (int i = 0; i < btn_container.transform.GetChildCount(); i++) {
			GameObject itm1 = btn_container.transform.GetChild (i).gameObject;
			if (itm1.name.Length == 2 + 2 + 1) {
				int x = Int32.Parse (itm1.name.Substring (3, 1));
				int y = Int32.Parse (itm1.name.Substring (4, 1));
				// Example: Hard (parent 2) with "btn11" gives itm = 1*3+1 = 4 and j = 2+3+4 = 9,
				// the "28x42" icon. "btn12" gives itm 5, which is not below Hard's 5 items, so
				// that button is hidden.
				int itm = x * numberItemPerRow + y;int j = 0;
				for(int j_ = 0;j_<parentLevel;j_++){
					j+=maxSubLevels[j_];
				}
				j+=itm;
				if (itm >= numberSubLevelItems) {
					itm1.SetActive (false);
				} else {
					itm1.SetActive (true);
					// Material 0 adds the suffix "g" and material 7 adds "w" to the icon sprite
					// name, as in "6x9g"; other materials use the bare name.
					string fon = GamePlay.NomMaterials [j] == 0 ? "g" :
					(GamePlay.NomMaterials [j] == 7 ? "w" : string.Empty);
					string str = sublevelIcons [j]+fon;
					bool locked;
					if (tmpUnlockedSubLevel.Contains(itm)){
						locked = false;
					} else {
						locked = true;
					}
					if (!locked) {
						// While flashing, even unlocked buttons are inert, so the grid cannot be
						// used behind the reset dialog.
						if(flashing){
							itm1.GetComponentInChildren<UIButton>().enabled = false;
							itm1.GetComponentInChildren<BoxCollider>().enabled = false;
							itm1.GetComponentInChildren<MenuBtnClick>().Active = false;
						}else{
							itm1.GetComponentInChildren<UIButton>().enabled = true;
							itm1.GetComponentInChildren<BoxCollider>().enabled = true;
							itm1.GetComponentInChildren<MenuBtnClick>().Active = true;
						}
                        itm1.GetComponentInChildren<UIButton>().normalSprite = str;
                    }
                    else{
						itm1.GetComponentInChildren<UIButton>().enabled = false;
						itm1.GetComponentInChildren<BoxCollider>().enabled = false;
						itm1.GetComponentInChildren<MenuBtnClick>().Active = false;
					}
                    
                    itm1.GetComponent<UISprite>().spriteName = str;
                    // Locked buttons get the same sprite as unlocked ones; only the Lock overlay
                    // and the disabled input set them apart.
                    itm1.transform.FindChild("Lock").gameObject.SetActive(locked);

                    for (int j2 = 0; j2 < itm1.transform.GetChildCount(); j2++)
                    {
						GameObject go = itm1.transform.GetChild(j2).gameObject;
                        if (go.name.IndexOf("fon") >= 0)
                        {
							// Children whose names contain "fon" show the material as a two-digit
							// sprite name, so material 3 becomes "03".
							go.GetComponent<UISprite>().spriteName = GamePlay.NomMaterials [j].ToString("00");
                        }


                    }
					UILabel[] labels = itm1.GetComponentsInChildren<UILabel>();
					for(int k=0;k<labels.Length;k++){
						labels[k].text = sublevelLabels[j];
					}
				}
			}
		}
	}
    
	/// <summary>
	/// Formats seconds as MM:SS, and each loop makes exactly two passes, keeping two digits per
	/// part. Example: 135 gives 2 min 15 s, "02:15". Minutes of 100 or more keep only their last
	/// two digits.
	/// </summary>
	private string TimeToString(int OverAll){
		int Min = (int)Mathf.Floor(OverAll/60f);
		int Sec = (int)Mathf.Floor(OverAll-Min*60f);
		string str = string.Empty;
		string str_ = string.Empty;
		int i_ = Min;
		for(int j=6; j>=5; j--){
			str_=(i_%10).ToString() + str_;
			i_ = i_/10;}
		str += str_ + ":";
		str_ = string.Empty;
		i_ = Sec;
		for(int j=9; j>=8; j--){
			str_=(i_%10).ToString() + str_;
			i_ = i_/10;}
		str += str_;
		return str;
	}

	/// <summary>
	/// Levelses the locking.
	/// </summary>
	private void LevelsLocking(){
		// Mainlocking holds one lock object per level, indexed like subLevelsUnlocked; a level
		// with a count of 0 or less shows its lock and disables its button.
		for (int i = 0; i < subLevelsUnlocked.Length; i++) {
			Mainlocking[i].SetActive (subLevelsUnlocked [i] <= 0);
			Mainlocking[i].transform.parent.GetComponentInChildren<UIButton>().enabled = subLevelsUnlocked[i] > 0;
		}
		// Indexes 0, 2 and 5 are the first global sub-levels of Easy, Medium and Hard. Each level
		// button therefore takes the material of its first sub-level, with the same "_g"/"_w"
		// suffix rule as the grid.
		EasyFone.transform.parent.GetComponent<UISprite>().spriteName = "easy" + (GamePlay.NomMaterials [0] == 0 ? "_g" :
			(GamePlay.NomMaterials [0] == 7 ? "_w" : string.Empty));
		MediumFone.transform.parent.GetComponent<UISprite>().spriteName = "medium" + (GamePlay.NomMaterials [2] == 0 ? "_g" :
			(GamePlay.NomMaterials [2] == 7 ? "_w" : string.Empty));
		HardFone.transform.parent.GetComponent<UISprite>().spriteName = "hard" + (GamePlay.NomMaterials [5] == 0 ? "_g" :
			(GamePlay.NomMaterials [5] == 7 ? "_w" : string.Empty));
		// Material numbers are shown one-based, so material 3 selects sprite "m4".
		EasyFone.GetComponent<UISprite>().spriteName = "m" + (GamePlay.NomMaterials [0]+1).ToString("0");
		MediumFone.GetComponent<UISprite>().spriteName = "m" + (GamePlay.NomMaterials [2]+1).ToString("0");
		HardFone.GetComponent<UISprite>().spriteName = "m" + (GamePlay.NomMaterials [5]+1).ToString("0");
	}
	//OnbtnClicked
	public void OnBtnClicked(string btnname){
		// Any click cancels the automatic launch scheduled in Start, so Update will not start a
		// sub-level over the user's choice.
		GamePlay.runaferload = false;
		switch (btnname) {
		case "Easy":
			// Entering a level works only when it has an open sub-level; otherwise the click does
			// nothing. back_button 1 makes Update replace the banner after any interstitial. The
			// three level cases differ only in index.
			if(subLevelsUnlocked[0]>0){
				sublevelmode = btnname;
				MainBckGnd.SetActive(false);
				SubBckGnd.SetActive(true);
				clickedLevel = 0;
				GamePlay.level = clickedLevel;
				LoadSubLevel(clickedLevel,LevelTimeRuntime,subLevelsUnlocked);
				if (!FPSTm.FULLVERSIONa) {
					back_button=1;
					AdMob_InterstitialAd();
				}
				TweenTransform.Begin(MainMenu,duration,MainMenu.transform ,MainParking.transform);
				TweenTransform.Begin(SubMenu,duration,SubMenu.transform ,MainPlace.transform);
			}
			break;
		case "Medium":
			if(subLevelsUnlocked[1]>0){
				sublevelmode = btnname;
				MainBckGnd.SetActive(false);
				SubBckGnd.SetActive(true);
				clickedLevel = 1;
				GamePlay.level = clickedLevel;
				LoadSubLevel(clickedLevel,LevelTimeRuntime,subLevelsUnlocked);
				if (!FPSTm.FULLVERSIONa) {
					back_button=1;
					AdMob_InterstitialAd();
				}
				TweenTransform.Begin(MainMenu,duration,MainMenu.transform ,MainParking.transform);
				TweenTransform.Begin(SubMenu,duration,SubMenu.transform ,MainPlace.transform);
			}
			break;
		case "Hard":
			if(subLevelsUnlocked[2]>0){
				sublevelmode = btnname;
				MainBckGnd.SetActive(false);
				SubBckGnd.SetActive(true);
				clickedLevel = 2;
				GamePlay.level = clickedLevel;
				LoadSubLevel(clickedLevel,LevelTimeRuntime,subLevelsUnlocked);
				if (!FPSTm.FULLVERSIONa) {
					back_button=1;
					AdMob_InterstitialAd();
				}
				TweenTransform.Begin(MainMenu,duration,MainMenu.transform ,MainParking.transform);
				TweenTransform.Begin(SubMenu,duration,SubMenu.transform ,MainPlace.transform);
			}
			break;
			//submenu back button
		case "btnback":
			// Leaving the grid sets back_button 2, which makes Update reset currentChoose to Level
			// after the interstitial. Any flashing dialog is also closed, and the grid is redrawn
			// with real progress.
			sublevelmode = string.Empty;
			MainBckGnd.SetActive(true);
			SubBckGnd.SetActive(false);
			if (!FPSTm.FULLVERSIONa) {
				back_button=2;
				AdMob_InterstitialAd();
			}
			StopFlashing ();
			TweenTransform.Begin (SubMenu, duration, SubMenu.transform, SubParking.transform);
			TweenTransform.Begin (MainMenu, duration, MainMenu.transform, MainPlace.transform);
			break;
			//storedialog storenno
		case "btnnopresson":
			// Each presson/pressoff case only recolours a widget for its pressed or released
			// state; the action comes from the bare name.
			DialogNo.GetComponent<UIWidget>().color = new Color(255/255f,0/255f,0/255f,255/255f);break;
		case "btnnopressoff":
			DialogNo.GetComponent<UIWidget>().color = new Color(255/255f,154/255f,154/255f,255/255f);break;
		case "btnno":
			// Declining the reset just stops flashing, and the snapshots are left as they are.
			StopFlashing ();break;
			//storedialog storeyes
		case "btnyespresson":
			DialogYes.GetComponent<UIWidget>().color = new Color(0/255f,255/255f,0/255f,255/255f);break;
		case "btnyespressoff":
			DialogYes.GetComponent<UIWidget>().color = new Color(149/255f,222/255f,133/255f,255/255f);break;
		case "btnyes":
			// Accepting the reset commits the snapshot made by the sub-level click, clamping
			// negative counts to 0.
			subLevelsUnlocked = new int[subLevelsUnlocked_.Length];
			for(int i=0;i<subLevelsUnlocked_.Length;i++){
				if(subLevelsUnlocked_[i]>0){
					subLevelsUnlocked[i] = subLevelsUnlocked_[i];
				}else{
					subLevelsUnlocked[i] = 0;
				}
			}
			// j_ counts the open sub-levels of earlier levels plus the chosen index, and times
			// from j_ onward are cleared to -1. Example: committed counts {2,2,0}, Medium,
			// sub-level 1 give j_ = 2+1 = 3, so slots 0-2 keep their times.
			int j_ = 0;
			for(int j=0;j<GamePlay.level;j++){
				j_+=subLevelsUnlocked[j];
			}
			j_+=GamePlay_subLevel;
			LevelTimeRuntime = new int[LevelTimeRuntime_.Length];
			for (int i=0;i<LevelTimeRuntime_.Length;i++){
				if(i<j_){
					LevelTimeRuntime[i] = LevelTimeRuntime_[i];
				}else{
					LevelTimeRuntime[i] = -1;
				}
			}
			// Progress is saved and the panels are updated before the launch tween starts.
			GamePlay.subLevel = GamePlay_subLevel;
			GamePlay.SaveLevels();
			GamePlay.SaveTimes();
			onetwoway();
			GoToLevel(btnname_);
			break;
			//storeexitmainpresson
		case "btnexitmainpresson":
			MainExit.GetComponent<UIWidget>().color = new Color(255/255f,0/255f,0/255f,255/255f);break;
		case "btnexitmainpressoff":
			MainExit.GetComponent<UIWidget>().color = new Color32(255,154,154,255);break;
		case "btnexitmain":
			// Menu colliders are turned off so only the dialog takes input. The dialog is
			// activated before its colliders are enabled because CollidersOnOff skips inactive
			// objects.
			CollidersOnOff(MainMenu,false);
			NewExit.SetActive(false);
			ExitDialog.SetActive(true);
			// The store button is hidden in the full version, and also when both purchases are
			// owned on a platform other than iPhone; on iPhone it stays visible in that case.
			MainExitStore.SetActive(FPSTm.FULLVERSION?false:
				((FPSTm.FULLVERSIONt&&FPSTm.FULLVERSIONa)&&(AdMobClass.GetPlatform()!="IPHONE")?false:true));
			CollidersOnOff(ExitDialog,true);
			break;
			//NewGame
		case "btnnewgamepresson":
			MainNewGame.GetComponent<UIWidget>().color = new Color(0/255f,255/255f,0/255f,255/255f);break;
		case "btnnewgamepressoff":
			MainNewGame.GetComponent<UIWidget>().color = new Color32(149,222,133,255);break;
		case "btnnewgame":
			CollidersOnOff(MainMenu,false);
			NewExit.SetActive(false);
			NewGameDialog.SetActive(true);
			NewGameStore.SetActive(FPSTm.FULLVERSION?false:
				((FPSTm.FULLVERSIONt&&FPSTm.FULLVERSIONa)&&(AdMobClass.GetPlatform()!="IPHONE")?false:true));
			CollidersOnOff(NewGameDialog,true);
			break;
			//hide storedialog
		case "btnexitnopresson":
			ExitNo.GetComponent<UIWidget>().color = new Color(255/255f,0/255f,0/255f,255/255f);break;
		case "btnexitnopressoff":
			ExitNo.GetComponent<UIWidget>().color = new Color32(255,154,154,255);break;
		case "btnexitno":
			NewExit.SetActive(true);
			ExitDialog.SetActive(false);
			CollidersOnOff(MainMenu,true);
			break;
			//storeexitmainyespresson
		case "btnexityespresson":
			ExitYes.GetComponent<UIWidget>().color = new Color(0/255f,255/255f,0/255f,255/255f);break;
		case "btnexityespressoff":
			ExitYes.GetComponent<UIWidget>().color = new Color32(149,222,133,255);break;
		case "btnexityes":
			Application.Quit();
			break;
			//hide storedialog
		case "btnnewgamenopresson":
			NewGameNo.GetComponent<UIWidget>().color = new Color(255/255f,0/255f,0/255f,255/255f);break;
		case "btnnewgamenopressoff":
			NewGameNo.GetComponent<UIWidget>().color = new Color32(255,154,154,255);break;
		case "btnnewgameno":
			NewExit.SetActive(true);
			NewGameDialog.SetActive(false);
			CollidersOnOff(MainMenu,true);
			break;
			//storeexitmainyespresson
		case "btnnewgameyespresson":
			NewGameYes.GetComponent<UIWidget>().color = new Color(0/255f,255/255f,0/255f,255/255f);break;
		case "btnnewgameyespressoff":
			NewGameYes.GetComponent<UIWidget>().color = new Color32(149,222,133,255);break;
		case "btnnewgameyes":
			NewExit.SetActive(true);
			NewGameDialog.SetActive(false);
			CollidersOnOff(MainMenu,true);
			// The dialog closes and menu input returns before begginNewGame rewrites and saves
			// progress.
			begginNewGame();
			break;
			//storeexitmainonepresson
		case "btnexitmainonepresson":
			MainExitOne.GetComponent<UIWidget>().color = new Color(255/255f,0/255f,0/255f,255/255f);break;
		case "btnexitmainonepressoff":
			MainExitOne.GetComponent<UIWidget>().color = new Color32(255,154,154,255);break;
		case "btnexitmainone":
			CollidersOnOff(MainMenu,false);
			NewExit.SetActive(false);
			ExitDialog.SetActive(true);
			MainExitStore.SetActive(FPSTm.FULLVERSION?false:
			                        ((FPSTm.FULLVERSIONt&&FPSTm.FULLVERSIONa)&&(AdMobClass.GetPlatform()!="IPHONE")?false:true));
			CollidersOnOff(ExitDialog,true);
			break;
			//storeexitstorepresson
		case "btnexitstorepresson":
			MainExitStore.GetComponent<UIWidget>().color = new Color32(228,255,0,255);break;
		case "btnexitstorepressoff":
			MainExitStore.GetComponent<UIWidget>().color = new Color32(235,253,85,255);break;
		case "btnexitstore":
			ShowStoreDialog (true);
			break;
			//storestorepresson
		case "btnnewgamestorepresson":
			NewGameStore.GetComponent<UIWidget>().color = new Color32(228,255,0,255);break;
		case "btnnewgamestorepressoff":
			NewGameStore.GetComponent<UIWidget>().color = new Color32(235,253,85,255);break;
		case "btnnewgamestore":
			ShowStoreDialog (true);
			break;
			//dialogstorestorepresson
		case "btndialogstorepresson":
			dialogStore.GetComponent<UIWidget>().color = new Color32(228,255,0,255);break;
		case "btndialogstorepressoff":
			dialogStore.GetComponent<UIWidget>().color = new Color32(235,253,85,255);break;
		case "btndialogstore":
			ShowStoreDialog (true);
			break;
			//storestoreadpresson
		case "btnstoreadpresson":
			// Store buttons react only when billing is available. The pressed colour is skipped
			// during a purchase so it does not override the colour pulse started by StorePhrase.
			if(GamePlay.billing&&!buyingnow){StoreAd.GetComponent<UIWidget>().color = new Color(0/255f,255/255f,0/255f,255/255f);}break;
		case "btnstoreadpressoff":
			if(GamePlay.billing){StoreAd.GetComponent<UIWidget>().color = new Color32(149,222,133,255);}break;
		case "btnstoread":
			if(GamePlay.billing){StorePhrase ("adfree");}break;
			//storestoreallpresson
		case "btnstoreallpresson":
			if(GamePlay.billing&&!buyingnow){StoreAll.GetComponent<UIWidget>().color = new Color(0/255f,255/255f,0/255f,255/255f);}break;
		case "btnstoreallpressoff":
			if(GamePlay.billing){StoreAll.GetComponent<UIWidget>().color = new Color32(149,222,133,255);}break;
		case "btnstoreall":
			if(GamePlay.billing){StorePhrase ("alllimitsfree");}break;
			//storestoretmpresson
		case "btnstoretmpresson":
			if(GamePlay.billing&&!buyingnow){StoreTm.GetComponent<UIWidget>().color = new Color(0/255f,255/255f,0/255f,255/255f);}break;
		case "btnstoretmpressoff":
			if(GamePlay.billing){StoreTm.GetComponent<UIWidget>().color = new Color32(149,222,133,255);}break;
		case "btnstoretm":
			if(GamePlay.billing){StorePhrase ("timelimitfree");}break;
			//storestorerestorepresson
		case "btnstorerestorepresson":
			if(GamePlay.billing&&!buyingnow){StoreRestore.GetComponent<UIWidget>().color = new Color(0/255f,255/255f,0/255f,255/255f);}break;
		case "btnstorerestorepressoff":
			if(GamePlay.billing){StoreRestore.GetComponent<UIWidget>().color = new Color32(149,222,133,255);}break;
		case "btnstorerestore":
			// Restore is not gated by GamePlay.billing, unlike the purchase buttons.
			IOSRestorePurchases ();
			break;
			//closestoredialog
		case "btnstoreclosepresson":
			StoreClose.GetComponent<UIWidget>().color = new Color(255/255f,0/255f,0/255f,255/255f);break;
		case "btnstoreclosepressoff":
			StoreClose.GetComponent<UIWidget>().color = new Color32(255,154,154,255);break;
		// Closing the store restores input on both menus, ends flashing, and clears buyingnow
		// along with its colour pulses.
		case "btnstoreclose":
			StoreDialog.SetActive(false);
			storeshowing = false;
			NewExit.SetActive(true);
			CollidersOnOff(MainMenu,true);
			CollidersOnOff(SubMenu,true);
			StopFlashing ();
			ReSetBuyingnow();
			break;
		}
		// Grid clicks arrive as names like "btn11cld": they start with "btn", contain "cld" and
		// have no "press", and characters 3 and 4 are the row and column.
		if ((btnname.IndexOf ("btn") == 0) && (btnname.IndexOf ("cld") > 0) && (btnname.IndexOf ("press") < 0)) {
			// Example: "btn11cld" gives sub-level 1*3+1 = 4 of GamePlay.level.
			GamePlay_subLevel = Int32.Parse (btnname.Substring (3, 1)) * numberItemPerRow + Int32.Parse (btnname.Substring (4, 1));
			int j = 0;
			for (int i = 0; i < GamePlay.level; i++) {
				j+=maxSubLevels [i];
			}
			j+=GamePlay_subLevel;
			// A played sub-level (time 0 or more) other than the last one (global 9) opens the
			// reset dialog instead of launching; unplayed sub-levels, and the last one, launch
			// directly.
			if (( LevelTimeRuntime [j] >= 0) && (j != (LevelTime.Length - 1))) {
				// The time snapshot keeps slots 0..j and clears the later ones.
				LevelTimeRuntime_ = new int[LevelTimeRuntime.Length];
				for (int i = 0; i < LevelTimeRuntime.Length; i++) {
					if (i > j) {
						LevelTimeRuntime_ [i] = -1;
					} else {
						LevelTimeRuntime_ [i] = LevelTimeRuntime [i];
					}
				}
				subLevelsUnlocked_ = new int[subLevelsUnlocked.Length];
				for (int i = 0; i < subLevelsUnlocked.Length; i++) {
					// Walks the levels, subtracting each open count from j. While j stays 0 or
					// more the count is copied; after that it is cut to count + j + 1. Example:
					// counts {2,3,2} and Medium sub-level 1 (j=3) give 3-2=1, keeping 2; then
					// 1-3=-2, giving 3-2+1=2; then -2-2=-4, giving 2-4+1=-1. The result is
					// {2,2,-1}.
					j -= subLevelsUnlocked [i];
					if (j >= 0) {
						subLevelsUnlocked_ [i] = subLevelsUnlocked [i];
					} else {
						subLevelsUnlocked_ [i] = subLevelsUnlocked [i] + j + 1;
					}
				}
				btnname_ = btnname;
				// The name is kept so that "btnyes" can launch the same button after the reset.
				StartFlashing ();
			} else {
				GoToLevel (btnname);
			}
		}
	}
	//IOSRestorePurchases
	private void IOSRestorePurchases(){
		// Opens the store in its restoring state before the restore request is sent.
		ShowStoreDialog (true,false,false,true);
		IOSInAppPurchaseManager.Instance.restorePurchases();
	}
	/// <summary>
	/// Shows the store dialog showanyway2 - restoring or init or wait
	/// No network ... on button false - just return
	/// </summary>
	/// <param name="button">If set to <c>true</c> button.</param>
	public void ShowStoreDialog(bool button = false,bool showanyway = false,bool showanyway2 = false,bool restoring = false){
		// A call without button only refreshes a store that is already open. It passes when
		// storeshowing or showanyway2 is set, and then only if StoreDialog is active.
		if (FPSTm.FULLVERSION) {
			Debug.Log("StoreDialog exiting (Full Version)");
			return;
		}
		if (StoreDialog == null) {
			Debug.Log("StoreDialog == null");
			return;
		}
		Debug.Log("ShowStoreDialog button="+button+" storeshowing="+storeshowing);
		Debug.Log("showanyway="+showanyway+" showanyway2="+showanyway2);
		Debug.Log(" billing="+GamePlay.billing+" billingIniting="+GamePlay.billingIniting
		          +" billingNetAvalible="+GamePlay.billingNetAvalible);
		Debug.Log(" StoreDialog.active ="+StoreDialog.active);
		if((button==false)&&(storeshowing==false)&&(showanyway2==false)){
			Debug.Log("ShowStoreDialog exiting...");
			return;
		}
		if((StoreDialog.active==false)&&(button==false)){
			Debug.Log("ShowStoreDialog exiting... (not active)");
			return;
		}
		// A refresh stores false here, so the next plain refresh needs showanyway2 to get through.
		storeshowing = button;
		// Billing setup is requested unless a showanyway flag marks this call as a status refresh.
		if (!showanyway&&!showanyway2) {
			GamePlay.Billing_initIOS(GamePlay.mkkk("077000146000036001016002144004064013064016000039066000206000172001136003128006096013064026128035057000238000192000016002016004032010064017000035065000130000060001024002016004032010000014128032077000146000036001016002048004224012192018128033065000162000020001008002112006192008128016000060057000086000232001152003096004096014128028000059105000132000060001176003128003032006064024128060053000112000044001192002032007224008192024000027100000100000024001128001208004224012192018000061086000228000192001096002064006032009000027128036056000174000228001096003112003160009192029000050067000234000096001200003128007192014128022000045085000228000144001016003144007032014064018000042104000222000208001032003096007224013192017128054074000130000100001048003160004096010192010128050118000200000004001120001096004096008064027000040121000106000180001200001048005032011192019000052075000170000060001112002128006192013192018128033113000244000204000080002064004224012128024128050078000094000136001192001032007160013192026128053054000234000064001152002128007000015064025000035090000168000068001048002080004096012128012128024103000158000024001008003032006032015192012128040082000202000032001144002064006064014128029128024112000202000152001200002080007160012000021000036053000130000180001144002240002000014000019128053115000142000148001200002064006224012128029000037067000150000032001088002016003064006192029128060114000096000232001048003240004128009000018128056120000218000020001104003096006064011128016128033065000150000092001168001128005160009000029000054078000224000184001144003000005032011192011128049102000234000184001096003032007128010000025128053103000178000088001032003032005096014000013128038077000196000024001032003176004064014064030000061122000210000084001088002032007192012192029128042073000170000032001120003224006000013128016000055107000216000076001168003176006128008128019128034076000228000028001128002048004224005128016128042043000212000136001024003064006032008000021000050075000132000180001192002048004224008000027128027097000228000008001192003096007032010192027128051087000160000012001016002048004192006064029000035119000112000048001168001144006000010128020128021103000234000160001104003032003224006192019128044047000212000160001136001032004064010064028000053118000106000152001176003064004000014128028128060083000238000036001032002016004032010064016000033"));
		}
		// Menu input and the other dialogs are shut off so only the store takes input.
		CollidersOnOff(MainMenu,false);
		CollidersOnOff(SubMenu,false);
		ExitDialog.SetActive(false);
		NewGameDialog.SetActive(false);
		Dialog.SetActive(false);
		StoreDialog.SetActive (true);
		if (GamePlay.billing) {
			// While billing connects or restores, the first label shows the status with a pulsing
			// alpha tween, and only the close button accepts input.
			if (GamePlay.billingIniting || GamePlay.billingRestoring || restoring) {
				StoreAd.GetComponent<UILabel>().text = (GamePlay.billingRestoring || restoring) ? "restoring purchases..." : "connecting store...";
				StoreTm.GetComponent<UILabel>().text = string.Empty;
				StoreAll.GetComponent<UILabel>().text = string.Empty;
				StoreRestore.GetComponent<UILabel>().text = string.Empty;
				StoreAd.GetComponent<UIWidget>().color = new Color32(149,222,133,255);
				turnTweenOnOff(StoreAd,typeof(TweenAlpha),true);
				CollidersOnOff(StoreDialog,false);
				CollidersOnOff(StoreClose,true);
			} else {
				StoreAd.GetComponent<UILabel>().text = "advertisment free      ";
				StoreTm.GetComponent<UILabel>().text = "no time limits               ";
				StoreAll.GetComponent<UILabel>().text = "ad free n' no time        ";
				StoreRestore.GetComponent<UILabel>().text = "restore purchases     ";
				CollidersOnOff(StoreDialog,true);
				turnTweenOnOff(StoreAd,typeof(TweenAlpha),false);
				// Owned items show bright green with their buttons disabled. The combined item
				// turns grey and is disabled when just one of the two is owned, for example
				// FULLVERSIONa alone.
				if (FPSTm.FULLVERSIONa) {
					StoreAd.GetComponent<UIWidget>().color = new Color(0/255f,255/255f,0/255f,255/255f);
					CollidersOnOff(StoreAd,false);
				} else {
					StoreAd.GetComponent<UIWidget>().color = new Color32(149,222,133,255);
				}
				if (FPSTm.FULLVERSIONt) {
					StoreTm.GetComponent<UIWidget>().color = new Color(0/255f,255/255f,0/255f,255/255f);
					CollidersOnOff(StoreTm,false);
				} else {
					StoreTm.GetComponent<UIWidget>().color = new Color32(149,222,133,255);
				}
				if (FPSTm.FULLVERSIONt && FPSTm.FULLVERSIONa) {
					StoreAll.GetComponent<UIWidget>().color = new Color(0/255f,255/255f,0/255f,255/255f);
					CollidersOnOff(StoreAll,false);
				} else if (FPSTm.FULLVERSIONt||FPSTm.FULLVERSIONa){
					StoreAll.GetComponent<UIWidget>().color = new Color32(178,178,178,255);
					CollidersOnOff(StoreAll,false);
				} else {
					StoreAll.GetComponent<UIWidget>().color = new Color32(149,222,133,255);
				}
				StoreRestore.GetComponent<UIWidget>().color = new Color32(149,222,133,255);
				// On iPhone, a purchase in progress leaves only the close button clickable.
				if (buyingnow && AdMobClass.GetPlatform() == "IPHONE") {
					Debug.Log("TURNING OFF");
					CollidersOnOff(StoreDialog,false);
					CollidersOnOff(StoreClose,true);
				}
			}
		} else {
			// Without billing, a status message shows only while initing or restoring with
			// showanyway false; otherwise the items turn red with a network error. In this branch
			// only the close button is clickable.
			if (GamePlay.billingIniting || GamePlay.billingRestoring || restoring) {
				if (!showanyway) {
					StoreAd.GetComponent<UILabel>().text = (GamePlay.billingRestoring || restoring) ? "restoring purchases..." : "connecting store...";
					StoreTm.GetComponent<UILabel>().text = string.Empty;
					StoreAll.GetComponent<UILabel>().text = string.Empty;
					StoreRestore.GetComponent<UILabel>().text = string.Empty;
					StoreAd.GetComponent<UIWidget>().color = new Color32(149,222,133,255);
					turnTweenOnOff(StoreAd,typeof(TweenAlpha),true);
				} else {
					StoreAd.GetComponent<UILabel>().text = "network error";
					StoreTm.GetComponent<UILabel>().text = "store is not      ";
					StoreAll.GetComponent<UILabel>().text = "available          ";
					StoreRestore.GetComponent<UILabel>().text = string.Empty;
					turnTweenOnOff(StoreAd,typeof(TweenAlpha),false);
					StoreAd.GetComponent<UIWidget>().color = new Color32(255,154,154,255);
					StoreTm.GetComponent<UIWidget>().color = new Color32(255,154,154,255);
					StoreAll.GetComponent<UIWidget>().color = new Color32(255,154,154,255);
				}
			} else {
				StoreAd.GetComponent<UILabel>().text = "network error";
				StoreTm.GetComponent<UILabel>().text = "store is not      ";
				StoreAll.GetComponent<UILabel>().text = "available          ";
				StoreRestore.GetComponent<UILabel>().text = string.Empty;
				turnTweenOnOff(StoreAd,typeof(TweenAlpha),false);
				StoreAd.GetComponent<UIWidget>().color = new Color32(255,154,154,255);
				StoreTm.GetComponent<UIWidget>().color = new Color32(255,154,154,255);
				StoreAll.GetComponent<UIWidget>().color = new Color32(255,154,154,255);
			}
			CollidersOnOff(StoreDialog,false);
			CollidersOnOff(StoreClose,true);
		}
	}
	//all things neccessary for animation
	private void turnTweenOnOff(GameObject gameObject,Type T,bool onOff){
		// Tween types are matched exactly, so subclasses of T are not affected.
		bool wasOn = false;
		UITweener[] tweens = gameObject.GetComponentsInChildren<UITweener>();
		foreach (UITweener tween in tweens){
			if (tween.GetType() == T){
				// wasOn becomes true if any matching tween was enabled before this call.
				wasOn = tween.enabled || wasOn;
				tween.enabled = onOff;
			}
		}
		// Turning a colour pulse off resets every widget under the object to the normal light
		// green, so a button is not left mid-tint. The reset is skipped when no matching tween was
		// running.
		if (T == typeof(TweenColor) && !onOff && wasOn){
			UIWidget [] widgets = gameObject.GetComponentsInChildren<UIWidget>();
			foreach (UIWidget widget in widgets){
				widget.color = new Color32(149,222,133,255);
			}
		}
	}

	//resets progress and starts a new game
	private void begginNewGame(){
		// Replaces both arrays with the fresh state, using 14 time slots like the static field.
		// Progress is then saved, and LevelsLocking and LoadSubLevel redraw both screens with the
		// grid on Easy.
		subLevelsUnlocked = new int[]{1,0,0};
		LevelTimeRuntime = new int[]{-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1};
		GamePlay.level = 0;
		clickedLevel = 0;
		GamePlay_subLevel = 0;
		GamePlay.subLevel = 0;
		GamePlay.SaveLevels();
		GamePlay.SaveTimes();
		LevelsLocking();
		LoadSubLevel(GamePlay.level,LevelTimeRuntime,subLevelsUnlocked);
		onetwoway();
	}
	//phrase from the store ("adfree", "timelimitfree", "alllimitsfree")
	private void StorePhrase(string sku){
		// A second purchase is ignored while one is running; the flag is cleared only by
		// ReSetBuyingnow.
		if (buyingnow) {
			return;
		}
		Debug.Log ("Realy Bying:" + sku);
		buyingnow = true;
		// StoreGameobject maps the sku to its button, whose colour pulses while the purchase runs.
		turnTweenOnOff (StoreGameobject(sku), typeof(TweenColor), true);
		GamePlay.Purchase (sku);
	}

	/// <summary>
	/// Storegameobject.
	/// </summary>
	private GameObject StoreGameobject(string sku){
		switch (sku) {
		case "adfree":
			return StoreAd;
		case "timelimitfree":
			return StoreTm;
		case "alllimitsfree":
			return StoreAll;
		}
		// Unknown skus map to null.
		return null;
	}
	public void ReSetBuyingnow(){
		Debug.Log ("ReSetBuyingnow");
		// Stops the colour pulses on all four store buttons, resetting any that were pulsing to
		// normal green, before a new purchase is allowed.
		var buttons = new GameObject[] { StoreAd, StoreTm, StoreAll,StoreRestore };
		foreach (GameObject button in buttons){
			turnTweenOnOff(button,typeof(TweenColor),false);
		}
		buyingnow = false;
	}

	/// <summary>
	/// Colliders the on off - enable or disable colliders under gameobject
	/// </summary>
	private void CollidersOnOff(GameObject go, bool onoff){
		// Includes go itself and, by Unity's default, skips inactive children, so callers activate
		// an object before enabling its colliders.
		BoxCollider[] objs = go.GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < objs.Length; i++) {
			objs [i].enabled = onoff;
		}
	}

	/// <summary>
	/// Goes to level
	/// </summary>
	/// <param name="btnname">Btnname.</param>
	private void GoToLevel(string btnname){
		// Every collider under MainRoot is turned off so nothing else can be clicked once a launch
		// begins.
		BoxCollider[] objs = MainRoot.GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < objs.Length; i++) {
			objs [i].enabled = false;
		}
		for (int i = 0; i < btn_container.transform.GetChildCount(); i++) {
			GameObject itm1 = btn_container.transform.GetChild (i).gameObject;
			// The grid button is found from the first five characters, so "btn11cld" gives
			// "btn11". Inside it, the child "btn11_" is the copy that flies to the loading place,
			// and that copy's child "fon11_" carries the material.
			if (itm1.name == btnname.Substring(0,5)) {
				for (int j2 = 0; j2 < itm1.transform.GetChildCount(); j2++) {
					GameObject go = itm1.transform.GetChild (j2).gameObject;
					if (go.name == itm1.name + "_") {
						GameObject go2 = null;
						for (int j3 = 0; j3 < go.transform.GetChildCount(); j3++) {
							GameObject go3 = go.transform.GetChild (j3).gameObject;
							if (go.name.Replace ("btn", "fon") == go3.name) {
								go2 = go3;
							}
						}
                        go.GetComponent<UISprite>().spriteName = itm1.GetComponent<UISprite>() .spriteName;
                        UIWidget uiruct = go.GetComponent<UIWidget>();
						UIWidget uires = itm1.GetComponent<UIWidget>();
						// The flying copy takes the button's sprite and size and is drawn at depth
						// 20, above its material layer at 19.
						uiruct.depth = 20;
						uiruct.SetDimensions (uires.width, uires.height);
						if (go2 != null) {
							uiruct = go2.GetComponent<UIWidget>();
							uiruct.depth = 19;
							uiruct.SetDimensions (uires.width, uires.height);
							// j is the global index, found as in LoadSubLevel, so the material
							// matches the grid icon.
							int j = 0;
							Debug.Log("GamePlay.level="+GamePlay.level);
							for (int i_=0;i_<GamePlay.level;i_++){
								j+=maxSubLevels[i_];
							}
							j+=GamePlay_subLevel;
							go2.GetComponent<UISprite>().spriteName = 
								GamePlay.NomMaterials[j]
								               .ToString("00");
						}
						// The scale is the larger of the width and height ratios, so the button
						// covers the screen. Example: a 1280x720 screen and a 200x150 button give
						// 6.4 and 4.8, so 6.4. r is half the difference between the sides, 280
						// here, and becomes the downward offset.
						float f = (float)Screen.width / uires.width;
						float g = (float)Screen.height / uires.height;
						float r =  Math.Abs(Screen.width - Screen.height)/2f;
						if(f<g){
							f=g;
						}
						LoadingPlace.transform.localScale = new Vector3(f,f,1);
						LoadingPlace.transform.localPosition = new Vector3(
							LoadingPlace.transform.position.x,
							-r,
							LoadingPlace.transform.position.z);
						// Undoes the 0.7 dimming that StartFlashing may have applied.
						btn_container.GetComponent<UIWidget>().alpha = 1;
						//  ******* Choosed btn to loading place
						go.transform.parent = LoadingPlace.transform.parent;
						UILabel label = go.GetComponentInChildren<UILabel>();
						label.enabled = true;label.text = "loading";
						label.fontSize = DiviceDependantScreenValues.LoadingSize;label.depth =
							21;

						turnTweenOnOff(go,typeof(TweenAlpha),true);
						//                     *** Choosed btn tween to loading place
						TweenTransform tr = TweenTransform.Begin(go,1f,go.transform ,LoadingPlace.transform);
						// When the one-second tween ends, callback chooses and loads the scene.
						tr.AddOnFinished(callback);
					}
				}
			}
		}
	}
	/// <summary>
	/// callback when loading finished
	/// </summary>
	private  void callback(){
		GamePlay.subLevel = GamePlay_subLevel;
		string mazengrad = string.Empty;
		// Builds a four-digit key from the level and sub-level. Medium sub-level 2 gives "0102",
		// which loads "Lab17x26"; unlisted pairs use the key itself as the scene name.
		string s = GamePlay.level.ToString("00")+GamePlay.subLevel.ToString("00");
		switch(s){
		case "0000": mazengrad = "Lab6x9";break;
		case "0001": mazengrad = "Lab8x12";break;
		case "0100": mazengrad = "Lab11x17";break;
		case "0101": mazengrad = "Lab14x21";break;
		case "0102": mazengrad = "Lab17x26";break;
		case "0200": mazengrad = "Lab20x30";break;
		case "0201": mazengrad = "Lab22x33";break;
		case "0202": mazengrad = "Lab24x36";break;
		case "0203": mazengrad = "Lab26x39";break;
		case "0204": mazengrad = "Lab28x42";break;
		default: mazengrad = s;break;
			
		}
		Debug.Log (GamePlay.level+" "+GamePlay.subLevel+" "+mazengrad);
		// With ads, the scene name is stored, and back_button 3 makes Update load it once the
		// interstitial ends or is skipped. maxlevel records the furthest sub-level as level*10 +
		// sub-level, for example 12 for Medium's third.
		if (!FPSTm.FULLVERSIONa) {
			back_button=3;leveltoloadMain=mazengrad;
			if (GamePlay.maxlevel < (GamePlay.level * 10 + GamePlay.subLevel))
				GamePlay.maxlevel = GamePlay.level * 10 + GamePlay.subLevel;
			AdMob_InterstitialAd ();
		} else {
			// Without ads the scene loads at once, after clearing levelloaded and GamePlay.lm, as
			// Update's case 3 also does.
			GamePlay.levelloaded = false;
			GamePlay.lm = null;
			Application.LoadLevel (mazengrad);
		}
	}
	/// EnterBtnsNeedMore - flashing enabled
	private void StartFlashing(){
		// flash starts false, so the first DoFlashing shows the snapshot. The grid is dimmed to
		// 0.7, and the reset dialog opens with its store button shown by the same rule as the exit
		// dialog.
		flashing = true;
		flash = false;
		btn_container.GetComponent<UIWidget>().alpha = 0.7f;
		Dialog.SetActive(true);
		CollidersOnOff(Dialog,true);
		dialogStore.SetActive(FPSTm.FULLVERSION?false:
		                      ((FPSTm.FULLVERSIONt&&FPSTm.FULLVERSIONa)&&(AdMobClass.GetPlatform()!="IPHONE")?false:true));
		DoFlashing ();
	}
	// do flashing
	private void DoFlashing(){
		// Stamps the time so Update calls this again after flashingtime, alternating the grid
		// between real progress and the snapshot (every 0.55 s by default).
		flashingtimenow = Time.realtimeSinceStartup;
		if (flash) {
			LoadSubLevel(GamePlay.level,LevelTimeRuntime,subLevelsUnlocked);
			flash=false;
		}else{
			LoadSubLevel(GamePlay.level,LevelTimeRuntime_,subLevelsUnlocked_);
			flash=true;
		}
	}
	/// StopFlashing
	private void StopFlashing(){
		// Does nothing unless flashing. Otherwise it brightens the grid, hides the dialog and
		// redraws real progress with the buttons enabled again.
		if (flashing) {
			flashing = false;
			btn_container.GetComponent<UIWidget>().alpha = 1f;
			Dialog.SetActive(false);
			LoadSubLevel(GamePlay.level,LevelTimeRuntime,subLevelsUnlocked);
		}
	}
	void OnGUI(){
		// The ad components draw through their own OnGUI_ calls, which are made only without
		// FPSTm.FULLVERSIONa.
		if (!FPSTm.FULLVERSIONa) {
			if(AdMobGUI!=null)AdMobGUI.OnGUI_ ();
			if(AdMob!=null)AdMob.OnGUI_ ();
		}
	}
	//NGUI _ Ajast labels 
	private void adjastLabels(){
		// Font sizes come from DiviceDependantScreenValues; each level label sits under the same
		// parent as its background object.
		EasyFone.transform.parent.GetComponentInChildren<UILabel>().fontSize = DiviceDependantScreenValues.EasyMediumHardSize;
		MediumFone.transform.parent.GetComponentInChildren<UILabel>().fontSize = DiviceDependantScreenValues.EasyMediumHardSize;
		HardFone.transform.parent.GetComponentInChildren<UILabel>().fontSize = DiviceDependantScreenValues.EasyMediumHardSize;
		//dialogs
		UILabel[] labels = NewGameDialog.GetComponentsInChildren<UILabel>();
		for(int k=0;k<labels.Length;k++){
			labels[k].fontSize = DiviceDependantScreenValues.DialogsSize;
		}
		labels = Dialog.GetComponentsInChildren<UILabel>();
		for(int k=0;k<labels.Length;k++){
			labels[k].fontSize = DiviceDependantScreenValues.DialogsSize;
		}
		labels = oneway.GetComponentsInChildren<UILabel>();
		for(int k=0;k<labels.Length;k++){
			labels[k].fontSize = DiviceDependantScreenValues.DialogsSize;
		}
		labels = twoway.GetComponentsInChildren<UILabel>();
		for(int k=0;k<labels.Length;k++){
			labels[k].fontSize = DiviceDependantScreenValues.DialogsSize;
		}
		labels = ExitDialog.GetComponentsInChildren<UILabel>();
		for(int k=0;k<labels.Length;k++){
			labels[k].fontSize = DiviceDependantScreenValues.DialogsSize;
		}
		labels = StoreDialog.GetComponentsInChildren<UILabel>();
		for(int k=0;k<labels.Length;k++){
			// StoreDialog is assigned by StoreDialog_init, which Start calls first. The label
			// containing "maze store" gets its own size, and the others get the dialog size.
			labels[k].fontSize = labels[k].text.Contains("maze store") ? DiviceDependantScreenValues.StoreLabelSize : DiviceDependantScreenValues.StoreDialogSize;
		}

		//sublevels
		labels = btn_container.GetComponentsInChildren<UILabel>();
		for(int k=0;k<labels.Length;k++){
			// Only grid labels containing "Cells" are resized, matching the sublevelLabels text.
			if(labels[k].text.Contains("Cells")){
				labels[k].fontSize = DiviceDependantScreenValues.CellsSize;
			}
		}
	}

	//update loop
	void Update(){
		//****************
		if (!DiviceDependantScreenValues.SpriteIsInited) {
			// Until DiviceDependantScreenValues is initialised, each frame looks for the "Menu"
			// sprite and passes on its size and position, with x scaled by height/width.
			GameObject go = GameObject.Find ("Menu");
			if (go != null) {
				UISprite spr = go.GetComponent<UISprite> ();
				Debug.Log ("MenuSpr.width = " + spr.width +
					" MenuSpr.height=" + spr.height);
				Debug.Log ("MenuSpr.x = " + go.transform.position.x * Screen.height / Screen.width +
					" MenuSpr.y=" + go.transform.position.y);
				DiviceDependantScreenValues.InitSprite (spr.width,
					spr.height, go.transform.position.x * Screen.height / Screen.width,
					go.transform.position.y);
			}
		}

		//****************
		GamePlay.updateown();
		// The automatic launch fires runaferloadtime after Start and builds the grid name from the
		// saved sub-level, so sub-level 4 gives row 1, column 1, "btn11cld".
		if (GamePlay.runaferload&&(Time.realtimeSinceStartup>=(runaferloadtime+runaferloadtimenow))) {
			GamePlay.runaferload = false;
			GamePlay_subLevel = GamePlay.subLevel;
			GoToLevel("btn"+(GamePlay.subLevel/numberItemPerRow).ToString()+(GamePlay.subLevel%numberItemPerRow).ToString()+"cld");
		}
		if (flashing && (Time.realtimeSinceStartup >= (flashingtime + flashingtimenow))) {
			DoFlashing();
		}
		//***************
		if (!FPSTm.FULLVERSIONa) {
			//Googlead loop
			if (firsttime) {
				// On the first frame with ads, the banner is placed and the level is marked as
				// loaded.
				AdMob_Bunner ();
				firsttime = false;
				GamePlay.levelloaded = true;
			}
			if(AdMob!=null)
			if (((GUI_Button == false) && AdMob.InterstitialDone) || AdMob_InterstitialDone) {
				GUI_Button = true;
				AdMob_InterstitialDone=false;
				switch (back_button) {
				// Case 1, after entering a level grid: the banner is swapped for the new screen.
				case 1:
					AdMob.Bannerkill(BannerAncor.BOTTOM_CENTER);
					AdMob_Bunner ();
					break;
				// Case 2, after going back to the level screen: currentChoose changes here, after
				// the ad, so AdMob_Bunner applies the level-screen threshold.
				case 2:
					currentChoose = ChooseLevel.Level;
					AdMob.Bannerkill(BannerAncor.BOTTOM_CENTER);
					AdMob_Bunner ();
					break;
				// Case 3: loads the maze scene stored by callback.
				case 3:
					GamePlay.levelloaded = false;
					GamePlay.lm = null;
					Application.LoadLevel (leveltoloadMain);
					break;
				}
				// Cleared so the same action does not run again on a later completion.
				back_button = -1;
			}
		}
	}
	private void AdMob_InterstitialAd(){
		// An interstitial is shown only past set progress, with maxlevel = level*10 + sub-level.
		// Entering a grid needs 20 (Hard reached), going back needs 21, and starting a maze needs
		// 10 (Medium reached). Otherwise the done flag is set at once, so Update carries out
		// back_button on its next pass.
		if (!FPSTm.FULLVERSIONa && AdEnable &&
			(((GamePlay.maxlevel >= 20) && (back_button == 1))||
			((GamePlay.maxlevel >= 21) && (back_button == 2))||
			((GamePlay.maxlevel >= 10)&& (back_button == 3)))) {
			// The banner is removed while the interstitial runs; Update adds it back for cases 1
			// and 2.
			GUI_Button = false;
			AdMob_InterstitialDone = false;
			if(AdMob!=null)AdMob.Bannerkill(BannerAncor.BOTTOM_CENTER);
			if(AdMob!=null)AdMob.InterstitialAd();
		} else
			AdMob_InterstitialDone = true;
	}
	private void AdMob_Bunner(){
		// No banner is placed while an automatic launch is pending. The grid screen needs maxlevel
		// 10, and the level screen needs 20.
		if (!GamePlay.runaferload && !FPSTm.FULLVERSIONa && AdEnable) {
			if (((GamePlay.maxlevel >= 10) && (currentChoose != ChooseLevel.Level))
			    || ((GamePlay.maxlevel >= 20) && (currentChoose == ChooseLevel.Level))) {
				// With no pending action, or after entering a grid, a standard banner is used;
				// otherwise GamePlay.rand picks a smart or standard banner with equal odds.
				if ((back_button == -1) || (back_button == 1)) {
					if(AdMob!=null)AdMob.AddBanner (TextAnchor.LowerCenter, GADBannerSize.BANNER);
				} else {
					if (GamePlay.rand.Next (2) == 0) {
						if(AdMob!=null)AdMob.AddBanner (TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
					} else {
						if(AdMob!=null)AdMob.AddBanner (TextAnchor.LowerCenter, GADBannerSize.BANNER);
					}
				}
			}
		}
	}
}
