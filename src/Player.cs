/*
 * Moves the ball by pushing its Rigidbody each frame, with tilt on Android and iPhone and axis
 * input elsewhere. Wood walls set LeftRight and UpDown on contact, and MoveUpdate turns these into
 * per-side factors that weaken force toward a wall just touched, then restore it over dtime. An
 * Enemy trigger pulls and shrinks the ball until it is dead, and staying near a Win trigger's
 * centre wins; LevelManager.WinLoose gets both outcomes. OnGUI draws the buttons and loads the win
 * scene after a win.
 */
using UnityEngine;
public class Player : MonoBehaviour
{
	public bool FULLVERSION;

	/// <summary>
	/// koeff is the force factor right after wall contact, dtime the seconds taken to ramp back to
	/// 1, and kwin times scale the largest x or z offset from a Win trigger that still counts.
	/// </summary>
	public float koeff=0.11f;
	public float dtime=0.7f;
	public float kwin=0.3f;	
	public float scale=1;
	private bool GUI_Button;
	private bool AdMob_InterstitialDone;
	private int back_button;
	
	private uint AdMobBanner_anchors=0;
	/// <summary>
	/// Ball_anchor receives a single-bit value from 1 to 256 naming which of nine field regions
	/// holds the ball, set at the end of MoveUpdate.
	/// </summary>
	private uint Ball_anchor=0;
	TextAnchor[] Banchors={TextAnchor.UpperLeft, TextAnchor.UpperCenter, TextAnchor.UpperRight,
							TextAnchor.MiddleLeft, TextAnchor.MiddleCenter, TextAnchor.MiddleRight,
							TextAnchor.LowerLeft, TextAnchor.LowerCenter, TextAnchor.LowerRight};
	GADBannerSize[] Bsizes={GADBannerSize.BANNER, GADBannerSize.LEADERBOARD, GADBannerSize.MEDIUM_RECTANGLE, 
									GADBannerSize.IAB_BANNER,GADBannerSize.IAB_LEADERBOARD,GADBannerSize.SMART_BANNER};
	public bool SmartBunner;
	public bool AdEnable;

	public AdMobPluginDebug AdMobGUI;
	public AdMobTrue AdMob;
	public int BunnersNow_in;
	public int BunnersNow;
	public GUISkin skin;
	public GameObject mesh;
	public TimerNgui timer;
	public float speed;

	public AudioClip audioHitHole;
	public AudioClip audioHitWall;

	public bool dead;
	public bool pause;
	public bool win;
	public bool loose;
	public bool loosed;
	public bool getfull;

	private bool hitHole;
	private GameObject hole;
	public string level;

	public int LeftRight;
	public int UpDown;

	public float inx;
	public float iny;

	public GameObject winwin;

	public bool lt,rt,up,dw;

	public float koefflt;
	public float koeffrt;
	public float koeffup;
	public float koeffdw;
	public float x,y;
	public int xd,yd;

	public GamePlay gp;

	private float tml;
	private float tmr;
	private float tmu;
	private float tmd;
	private int xpoz;
	private int ypoz;

	public Material[] materials;

	private bool winbegin;
	private Vector3 pos;

	private bool welldone;
	private bool welldoneloading;
	private float tmwelldone;
	private Vector3 PauseVelocity;

	void Application_LoadLevel_Menu()
	{
		EchoFXEvent.DestroyAllEvents();
		Application.LoadLevel("Menu");
	}
	void Application_LoadLevel_win()
	{
		EchoFXEvent.DestroyAllEvents();
		Application.LoadLevel("win");
	}
	public void setmat(int i)
	{
		GetComponent<Renderer>().material=materials[i];
	}
	// Use this for initialization
	void Start () 
	{
		Screen.orientation=ScreenOrientation.LandscapeLeft;
		Screen.sleepTimeout=SleepTimeout.NeverSleep;

		tml=Time.realtimeSinceStartup;
		tmr=tml;
		tmu=tml;
		tmd=tml;

		if (GetComponent<Collider>().isTrigger)
		{
			GetComponent<Collider>().isTrigger=false;
		}
		if (!GetComponent<Rigidbody>().useGravity)
		{
			GetComponent<Rigidbody>().useGravity=true;
		}
	}
	void AdMob_InterstitialAd()
	{
		if (AdEnable)
		{
			// An interstitial is shown only from level 20 on after Menu (back_button 1) or from
			// level 21 on after Retry (back_button 2); otherwise the step is marked done at once.
			if ((GamePlay.maxlevel>=20 && back_button==1) || (GamePlay.maxlevel>=21 && back_button==2))
			{
				AdMob_InterstitialDone=false;
				GUI_Button=false;
				EchoFXEvent.StopAllEvents();
				AdMob.InterstitialAd(); return;
			}
		}
		AdMob_InterstitialDone=true;
	}
	// Update is called once per frame
	void Update () 
	{
		// Normal movement runs only while no end, pause or hole flag is set; the hole branch needs
		// hitHole with no other flag.
		if (!dead && !hitHole && !win && !loose && !pause)
		{MoveUpdate();}
		else
		if (!dead && hitHole && !win && !loose && !pause)
		{
			// vec points from the hole to the ball, so the negated force pulls the ball toward the
			// hole's centre.
			Vector3 vec=transform.position-hole.transform.position;
			GetComponent<Rigidbody>().AddForce(-vec*speed*Time.deltaTime);
			
			// Shrinks by 0.1 per second, so from scale 1 the 0.2 threshold passes after about 8
			// seconds; dead then blocks this branch, so the loss is reported once.
			transform.localScale=transform.localScale-new Vector3(0.1f,0.1f,0.1f)*Time.smoothDeltaTime;
			
			if (transform.localScale.x<0.2f)
			{mesh.GetComponent<Renderer>().enabled=false;dead=true;
				GameObject.Find("LevelManager").GetComponent<LevelManager>().WinLoose("Loose");}
		}
		
		// pos is refreshed every frame while win holds, so each Lerp covers a fixed share of the
		// remaining distance, about 0.025 at 60 frames per second.
		if (win)
		{
			pos=new Vector3(transform.position.x,transform.position.y,transform.position.z);
			winbegin=true; 
		}
		if (winbegin) 
		{
			transform.position=Vector3.Lerp(pos,winwin.transform.position,Time.deltaTime*1.5f); 
		}
	}
	public void PauseOn()
	{
		pause=true;
		PauseVelocity=GetComponent<Rigidbody>().velocity;
		GetComponent<Rigidbody>().velocity=new Vector3(0,0,0);
		Debug.Log(GetComponent<Rigidbody>());
	}
	public void PauseOff()
	{
		GetComponent<Rigidbody>().velocity=PauseVelocity;
		pause=false;
		Debug.Log(GetComponent<Rigidbody>());
	}
	private void MoveUpdate()
	{
		float X,Y;
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			X=Input.acceleration.x;
			Y=Input.acceleration.y;
		}
		else {
			X=Input.GetAxis("Horizontal");		
			Y=Input.GetAxis("Vertical");
		}
		// Input is crossed: the vertical reading becomes inx and drives world z, and the
		// horizontal one becomes iny and drives world x.
		inx=Y;
		iny=X;
		// While a contact keeps LeftRight or UpDown set, the matching timer is restamped every
		// frame, so recovery starts only after the flag returns to 0.
		if (Mathf.Abs(LeftRight)+Mathf.Abs(UpDown)>0)
		{
			if (LeftRight==-1) {tml=Time.realtimeSinceStartup;lt=true;}
			else
			if (LeftRight==1) {tmr=Time.realtimeSinceStartup;rt=true;}
			if (UpDown==-1) {tmu=Time.realtimeSinceStartup;up=true;}
			else 
			if (UpDown==1) {tmd=Time.realtimeSinceStartup;dw=true;}
		}
		if (lt) 
		{
			// Lerp clamps its third argument to 1, so the factor reaches exactly 1 and the flag
			// clears; with koeff 0.11 and dtime 0.7, after 0.35 seconds it is 0.555.
			koefflt=Mathf.Lerp(koeff,1f,(Time.realtimeSinceStartup-tml)/dtime);
			if (koefflt==1) {lt=false;}
		}
		else 
		{
			koefflt=1;
		}
		if (rt) 
		{
			koeffrt=Mathf.Lerp(koeff,1f,(Time.realtimeSinceStartup-tmr)/dtime);
			if (koeffrt==1) {rt=false;}
		}
		else 
		{
			koeffrt=1;
		}
		if (up) 
		{
			koeffup=Mathf.Lerp(koeff,1f,(Time.realtimeSinceStartup-tmu)/dtime);
			if (koeffup==1) {up=false;}
		}
		else 
		{
			koeffup=1;
		}
		if (dw) 
		{
			koeffdw=Mathf.Lerp(koeff,1f,(Time.realtimeSinceStartup-tmd)/dtime);
			if (koeffdw==1) {dw=false;}
		}
		else 
		{
			koeffdw=1;
		}
		// Push direction picks the factor: positive x force uses the right factor, set when Wood
		// finds a wall on the ball's positive x side, so only pushing back into it is weakened.
		if (iny>0)
		{
			y=iny*koeffrt;
		}
		else
		{
			y=iny*koefflt;
		}
		
		if (inx<0)
		{
			x=inx*koeffdw;
		}
		else
		{
			x=inx*koeffup;
		}
		GetComponent<Rigidbody>().AddForce(new Vector3(y,0,x)*speed*3*Time.deltaTime);
	
		
		
		// The field spans x from -8.5 to 8.5 and z from -5.5 to 5.5; a ball outside it is put
		// back, at rest and at height 1, at the centre of the nearest edge cell of an xd by yd
		// grid, which needs xd and yd above zero.
		if (transform.position.z>5.5f || transform.position.x>8.5f || transform.position.z<-5.5f || transform.position.x<-8.5f)
		{
			float pozz=transform.position.z;
			float pozx=transform.position.x;
			
			if (pozz>5.5f) 
			{
				pozz=5.5f;
				LeftRight=-1;
			}
			if (pozz<-5.5f)
			{
				pozz=-5.5f;
				LeftRight=1;
			}
			if (pozx>8.5f)
			{
				pozx=8.5f;
				UpDown=-1;
			}
			if (pozx<-8.5f)
			{
				pozx=-8.5f;
				UpDown=1;
			}
			// Example with xd 10: cell width 1.1, z 5.5 gives 10 and is clamped to 9, centre
			// 4.95.
			int poz=Mathf.FloorToInt((pozz-(-5.5f))/(11.0f/xd));
			if (poz>=xd) {poz=xd-1;}
			xpoz=poz;
			float cellZ=-5.5f+(11.0f/xd)*(poz+0.5f);
			
			poz=Mathf.FloorToInt((pozx-(-8.5f))/(17.0f/yd));
			if (poz>=yd) {poz=yd-1;}
			ypoz=poz;
			float cellX=-8.5f+(17.0f/yd)*(poz+0.5f);
			
			transform.position=new Vector3(cellX,1,cellZ);
			GetComponent<Rigidbody>().velocity=new Vector3(0,0,0);			
		}
		// Without the full version the ball's grid cell is reduced to a 3 by 3 region and stored
		// as Ball_anchor.
		if (!FULLVERSION)
		{
			float pozz=transform.position.z;
			float pozx=transform.position.x;
			
			if (pozz>5.5f) 
			{
				pozz=5.5f;
			}
			if (pozz<-5.5f)
			{
				pozz=-5.5f;
			}
			if (pozx>8.5f)
			{
				pozx=8.5f;
			}
			if (pozx<-8.5f)
			{
				pozx=-8.5f;
			}
			// With xd 10 and z 0 this gives round(6/1.1) = 5, and z 5.5 gives 10, which the check
			// below leaves as it is.
			int poz=Mathf.RoundToInt((pozz-(-5.5f)+5.5f/(1+xd))/(11.0f/xd));
			if (poz>=xd+1) {poz=xd-1;}
			xpoz=poz;
		   
			poz=Mathf.RoundToInt((pozx-(-8.5f)+8.5f/(1+yd))/(17.0f/yd));
			if (poz>=yd+1) {poz=yd-1;}
			ypoz=poz;
			// 3*xpoz/(xd+1) is integer division, so xpoz 5 with xd 10 gives 15/11 = 1, the middle
			// band; values above 2 are clamped.
			xpoz=Mathf.FloorToInt(3*xpoz/(xd+1));
			ypoz=Mathf.FloorToInt(3*ypoz/(yd+1));
			if (ypoz>2) {ypoz=2;}
			if (xpoz>2) {xpoz=2;}
			if (xpoz==0 && ypoz==0) { Ball_anchor=8; };
			if (xpoz==0 && ypoz==1) { Ball_anchor=16; };
			if (xpoz==0 && ypoz==2) { Ball_anchor=32; };
			if (xpoz==1 && ypoz==0) { Ball_anchor=64; };
			if (xpoz==1 && ypoz==1) { Ball_anchor=128; };
			if (xpoz==1 && ypoz==2) { Ball_anchor=256; };
			if (xpoz==2 && ypoz==0) { Ball_anchor=1; };
			if (xpoz==2 && ypoz==1) { Ball_anchor=2; };
			if (xpoz==2 && ypoz==2) { Ball_anchor=4; };
		}
	}
	void OnTriggerEnter(Collider other) 
	{
		if (!hitHole)
		{
			if (other.tag=="Enemy")
			{
			 GetComponent<AudioSource>().clip=audioHitHole;
			 GetComponent<AudioSource>().Play();
				hole=other.gameObject;
				hitHole=true;
			}
		}
	}
	void OnTriggerStay(Collider other) 
	{
		if (!welldone)
		{
			// Both the x and z offsets from the trigger's centre must be under kwin*scale;
			// welldone makes the win and its report happen once.
			if (other.tag=="Win")
			{
				if (Mathf.Abs(transform.position.x-other.gameObject.transform.position.x)<kwin*scale)
				{
					if (Mathf.Abs(transform.position.z-other.gameObject.transform.position.z)<kwin*scale)
					{
						win=true;
						GetComponent<Rigidbody>().velocity=new Vector3(0,0,0);
						welldone=true;
						tmwelldone=Time.timeSinceLevelLoad;
						GameObject.Find("LevelManager").GetComponent<LevelManager>().WinLoose("Win");
					}
				}
			}
		}
		
	}
	void OnCollisionEnter(Collision collision)
	{
		if (collision.relativeVelocity.magnitude>2)
		{GetComponent<AudioSource>().clip=audioHitWall;GetComponent<AudioSource>().Play();}
	}
	void OnGUI()
	{
		if (FULLVERSION)
		{OnGUIFULLVERSION();}
		else
		{OnGUInonFULLVERSION();}
	}
		
	void OnGUInonFULLVERSION()
	{
		if (AdMobGUI!=null)
		{AdMobGUI.OnGUI_();}
		if (AdMob!=null)
		{AdMob.OnGUI_();}
		GUI.skin=skin;
		// These side buttons only record a choice in back_button (1 Menu, 2 Retry) or open the
		// store page, and they are hidden while GUI_Button is false or the level is lost.
		if (GUI_Button && !loose)
		{
	    	if (GUI.Button(new Rect(Screen.width-220,20,200,50),"Menu"))
	    	{
				back_button=1;
			}
		}
		if (GUI_Button && !loose)
		{
	    	if (GUI.Button(new Rect(Screen.width-220,90,200,50),"Retry"))
	    	{
				back_button=2;
			}
		}
		if (GUI_Button && !loose)
		{
	    	// GUI.Button runs first, so the button stays drawn after getfull is set, but later
	    	// clicks do nothing.
	    	if (GUI.Button(new Rect(Screen.width-220,160,200,50),"GET FULL VERSION") && !getfull)
	    	{
				getfull=true;
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.BrivaNix.Labirinthfl");
			}
		}

		if (win || dead || loose)
		{
			if (GUI_Button && loose)
			{
				if (!loosed) {loosed=true; EchoFXEvent.StopAllEvents();}
				if (GUI.Button(new Rect(Screen.width/2-120,Screen.height/2-70-35,240,50),"RETRY"))
				{
					back_button=2;
				}
				if (GUI.Button(new Rect(Screen.width/2-120,Screen.height/2-35,240,50),"MENU"))
				{
					back_button=1;
				}
				if (GUI.Button(new Rect(Screen.width/2-120,Screen.height/2+70-35,240,50),"GET FULL VERSION") && !getfull)
				{
					getfull=true;
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.BrivaNix.Labirinthfl");
				}
			}
			if (welldone)
			{
				GUI.Button(new Rect(Screen.width/2-110,Screen.height/2-60,220,60),"WELL DONE!!!");
				// Two seconds after the win, welldoneloading lets the win scene load start only
				// once.
				if (Time.timeSinceLevelLoad-tmwelldone>2 && !welldoneloading) 
				{welldoneloading=true; 
				Application_LoadLevel_win();}
			}
		}
	}
	void OnGUIFULLVERSION()
	{        
		GUI.skin=skin;
		if (GUI.Button(new Rect(Screen.width-260,20,240,50),"Menu"))
		{
			Application_LoadLevel_Menu();
		}
		if (GUI.Button(new Rect(Screen.width-260,90,240,50),"Retry"))
		{
			EchoFXEvent.DestroyAllEvents();
			Application.LoadLevel(level);
		}

		if (win || dead || loose)
		{
			if (loose)
			{				
				if (!loosed) {loosed=true;}
				if (GUI.Button(new Rect(Screen.width/2-120,Screen.height/2-70,240,50),"RETRY"))
				{
					EchoFXEvent.DestroyAllEvents();
					Application.LoadLevel(level);
				}
				if (GUI.Button(new Rect(Screen.width/2-120,Screen.height/2,240,50),"MENU"))
				{
					Application_LoadLevel_Menu();
				}
			}
			if (welldone)
			{
				GUI.Button(new Rect(Screen.width/2-110,Screen.height/2-60,220,60),"WELL DONE!!!");
				if (Time.timeSinceLevelLoad-tmwelldone>2 && !welldoneloading) 
				{welldoneloading=true; 
				Application_LoadLevel_win();
				}
			}
		}
	}
}
