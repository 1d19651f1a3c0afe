/*
 * Shows the level timer on an 11-slot character panel, drawing each slot from a texture atlas
 * cell. Start_ builds a character-to-cell table, finds the slot objects and arms FPSTm with the
 * time limits. After that, Update ticks FPSTm and DisplayFPS while the static working flag is
 * true. FPSTm flags request the start and stop of the flashing warning and each redraw of the
 * time. When time is up, the panel spells a loss message and sets player.loose.
 */
using UnityEngine;
public class TimerEcho : MonoBehaviour 
{
	public int timeAll=15;
	public int timeFlash=10;
	public float FlashPerSecond=2.5f;
	public float koeff=3;
	public Player player;
	public static int[] charLookup = null;

	public static EchoGameObject dataPanel3;
    public static EchoGameObject[] dataPanel3_chars;
	public static EchoGameObject fadePlate;
	public static EchoGameObject guiCam;
	public static EchoGameObject endText;

	private float _ceAcc;
	
	private float _ceCellDelay;
	private float _ceCellSize;
	private Vector4 _ceUVAdd;
	private Vector4 _ceUVBase;
	private float _ceTime;
	
	private int _oldFPS;
	
	private EchoFXEvent _efx;
	
	private int _ticks;
	
	void Start () 
	{}
	public virtual void Start_(int timeAll_in, int timeFlash_in, int nommat_in, int[] BunnerTime_in=null)
	{
		FPSTm_BunnerTimeNow=0;
		// Every listed case sets koeff to 3; other values keep the current koeff.
		switch (nommat_in)
		{
			case 0:koeff=3;break;
			case 1:koeff=3;break;
			case 2:koeff=3;break;
			case 3:koeff=3;break;
			case 4:koeff=3;break;
			case 5:koeff=3;break;
			case 6:koeff=3;break;
			case 7:koeff=3;break;
		}
		timeAll=timeAll_in;
		timeFlash=timeFlash_in;
		guiCam = EchoGameObject.Find ("CameraGui");
	    // Unmapped codes give -1; digits and the next two codes take cells 0 to 11, letters 12 to
	    // 37, codes 33 to 42 cells 38 to 47, and space 47, while code 10 takes cell 10, the same
	    // cell as ':'.
	    charLookup = new int[256]; for (int s = 0; s < 256; s++) { charLookup[s] = -1;}
	    for (int s = 0; s < 12; s++) { charLookup[s + 48] = s; }//0-9
		for (int s = 0; s < 12; s++) { charLookup[s + 65] = s+12; }//A-Z
		for (int s = 0; s < 12; s++) { charLookup[s + 77] = s+24; }//A-Z
	    for (int s = 0; s < 2; s++) { charLookup[s + 89] = s+36; }//A-Z
	    for (int s = 0; s < 10; s++) { charLookup[s + 33] = s+38; }
	    charLookup[32] = 47;charLookup[10] = 10;
		fadePlate		= EchoGameObject.Find ("fadeplate");
		// Slots 0 to 9 come from numbered objects; slot 10 is a separate object.
		dataPanel3_chars=new EchoGameObject[11];
		for (int s = 0; s < 10; s++) 
		{
			dataPanel3_chars[s]=EchoGameObject.Find ("DataPanel3_char"+s);
			dataPanel3_chars[s].UVSetMake(0.0625f,0.0625f,8,48);
		}
		dataPanel3_chars[10]= EchoGameObject.Find ("DataPanel3_char61");
		dataPanel3_chars[10].UVSetMake(0.0625f,0.0625f,8,48);
		
		FPSTm.settimer(timeAll,timeFlash,BunnerTime_in);
		working=true;
	}
	
	private void StartFlash()
	{
		for (int s = 0; s < 10; s++) 
		{
			// Only slots 0 to 9 flash, with alpha going from 2 to 0 and timeFlash and
			// FlashPerSecond passed on.
			EchoFXEvent.Animate_echoRGBA1(dataPanel3_chars[s],new Vector4(koeff,koeff,koeff,2),new Vector4(koeff,koeff,koeff,0),timeFlash,FlashPerSecond);
		}
	}
	
	private void StopFlash()
	{
		if (FPSTm.StartedFlash) 
		{
			EchoFXEvent.StopAllEvents ();
			FPSTm.StartedFlash = false;		
		}
	}
	public int FPSTm_BunnerTimeNow=0;
	private void DisplayFPS()
	{
		if (FPSTm.BunnerTimeNow!=FPSTm_BunnerTimeNow)
		{ FPSTm_BunnerTimeNow=FPSTm.BunnerTimeNow; player.BunnersNow_in=FPSTm_BunnerTimeNow;}
		// A redraw happens only while FPSTm.timeshown is false, and each redraw sets it true, so
		// FPSTm must clear it before the next.
		if (!FPSTm.timeshown) 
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
				dataPanel3_chars[0].UVSet(charLookup['Y']);
				dataPanel3_chars[1].UVSet(charLookup['O']);
				dataPanel3_chars[2].UVSet(charLookup['U']);
				dataPanel3_chars[3].UVSet(charLookup[' ']);
				dataPanel3_chars[4].UVSet(charLookup['L']);
				dataPanel3_chars[5].UVSet(charLookup['O']);
				dataPanel3_chars[6].UVSet(charLookup['O']);
				dataPanel3_chars[7].UVSet(charLookup[' ']);
				dataPanel3_chars[10].UVSet(charLookup['S']);
				dataPanel3_chars[8].UVSet(charLookup['E']);
				dataPanel3_chars[9].UVSet(charLookup['!']);
				player.loose=true;
				EchoFXEvent.StopAllEvents ();
			}
			else 
			{
				FPSTm.timeshown = true;				
				dataPanel3_chars[0].UVSet(charLookup['T']);
				dataPanel3_chars[1].UVSet(charLookup['I']);
				dataPanel3_chars[2].UVSet(charLookup['M']);
				dataPanel3_chars[3].UVSet(charLookup['E']);
				dataPanel3_chars[4].UVSet(charLookup[' ']);
				dataPanel3_chars[10].UVSet(charLookup[' ']);
				for (int s = 5; s < 10; s++) 
				{
					dataPanel3_chars[s].ShaderSetCell_echoUV(0,0.0625f,0.0625f,8,1);
				}
				// Each field gets two digits, written last digit first: 7 minutes puts 0 in slot 5
				// and 7 in slot 6, and higher digits are dropped.
				int k=FPSTm.minutes;
				for (int s = 6; s >= 5; s--) 
				{
					dataPanel3_chars[s].UVSet(k%10);
					k/=10;
				}
				dataPanel3_chars[7].UVSet(charLookup[10]);
				k=FPSTm.secundes;
				for (int s = 9; s >= 8; s--) 
				{
					dataPanel3_chars[s].UVSet(k%10);
					k/=10;
				}
			}
		}
	}
	
	public static bool working=false;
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
