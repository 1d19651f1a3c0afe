/*
 * Manages AdMob banners and interstitials, using the AndroidAdMobController singleton on the
 * "ANDROID" path and the GoogleMobileAds API on the other path. Every live banner is kept in
 * bannerList as a wrapper that holds its anchor, size, loading code, netErr flag and request time.
 * SDK callbacks find the matching wrapper by banner id or by sender reference and update that
 * state. Update polls the request timers and recomputes needUpdate. The loading codes are set as
 * follows: 0 when a request is made, 1 when the timeout passes, 2 when loading fails, 3 when an ad
 * loads or opens, and 4 when an interstitial closes. AdMobClass_Init must run first, because it
 * registers the interstitial listeners and hooks update into GamePlay.updatecallback.
 */
using System;
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;
public static class AdMobClass
{
	/// <summary>
	/// Only assigned here and in AdMobClass_Init.
	/// </summary>
	public static Texture darkBackground=null;

	/// <summary>
	/// These unit id strings are never used raw; they are passed through GamePlay.mkkk before being
	/// handed to the SDK.
	/// </summary>
	public const string MY_B_AD_UNIT_ID="099000194000180000008003000007000014064011000056117000196000180000200001000003032006128012000025052000108000204000200001016003032006192013128024049000114000212000120001128003064006000013000026050000102000192000176001096003096006";
	public const string MY_I_AD_UNIT_ID="099000194000180000008003000007000014064011000056117000196000180000200001000003032006128012000025052000108000204000200001016003032006192013128024049000114000212000120001016003192006192012128028050000114000204000192001096003128006";
    /// <summary>
    /// Measured in the same units as Time.realtimeSinceStartup (seconds). Update compares the time
    /// elapsed since a request against this value.
    /// </summary>
    public static float timeout;
    /// <summary>
    /// Interstitial-level error flag. Update sets it when the request times out, and the loaded
    /// handlers then skip the automatic Show.
    /// </summary>
    public static bool netErr;
    /// <summary>
    /// Interstitial loading code, using the same 0–4 scheme as the per-banner loading field.
    /// </summary>
    public static int loading = 0;
	/// <summary>
	/// True while a banner or the interstitial is still waiting, or while any of them has netErr
	/// set. Update recomputes it every time it runs.
	/// </summary>
	public static bool needUpdate=false;
	public static string lastError=null;
	public static string lastError1=null;
	/// <summary>
	/// Integer cast to GADBannerSize. size() cycles it through 1, 2, 3 and 5.
	/// </summary>
	private static int bannerSIZE=1;  
	private static bool first=false;
	/// <summary>
	/// Start time of the current interstitial request, which Update uses for the timeout check.
	/// </summary>
	private static float time;
    /// <summary>
    /// banner1 only holds the most recently created Android banner long enough to attach events and
    /// wrap it.
    /// </summary>
    private static GoogleMobileAdBanner banner1, banner2;
	public static List<BannerBase> bannerList=new List<BannerBase>();

    private static GoogleMobileAds.Api.InterstitialAd interstitial;
    private static bool IsInterstisialsAdReady;
    /// <summary>
    /// Set true when an interstitial has loaded and false when one opens. InterstitialAdCreate
    /// shows the ad directly when this is true instead of requesting a new one.
    /// </summary>
    private static bool IsInterstisialsAdReady_;
	/// <summary>
	/// Counts interstitial load failures. The count is only used as a prefix in console messages.
	/// </summary>
	private static int cnt=0;
    public const string MY_B_AD_UNIT_ID_IOS="099000194000180000008003000007000014064011000056117000196000180000200001000003032006128012000025052000108000204000200001016003032006192013128024049000114000212000120001032003160006128013000027056000112000212000160001096003192006";
    public const string MY_I_AD_UNIT_ID_IOS="099000194000180000008003000007000014064011000056117000196000180000200001000003032006128012000025052000108000204000200001016003032006192013128024049000114000212000120001016003000007128013000028056000112000196000160001096003064006";
	/// <summary>
	/// Resets the interstitial state and the shared flags, then initialises the Android controller
	/// and wires its interstitial events.
	/// </summary>
	public static void AdMobClass_Init(Texture _darkBackground,float _timeout)
	{
		cosoleData.txtout="BANNER_Init 03";
		darkBackground=_darkBackground;
		timeout=_timeout;
		IsInterstisialsAdReady=false;
		IsInterstisialsAdReady_=false;
		needUpdate=false;
		lastError=null;
		lastError1=null;
		bannerSIZE=1;  
		first=false;

		cosoleData.txtout="BANNER_Init bf";
		// The controller is initialised only once, so the unit ids are set only on the first call.
		if(!SA_Singleton<AndroidAdMobController>.instance.IsInited)
		{
			cosoleData.txtout="BANNER_Init";
			SA_Singleton<AndroidAdMobController>.instance.Init(GamePlay.mkkk(MY_B_AD_UNIT_ID));
			SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(GamePlay.mkkk(MY_I_AD_UNIT_ID));
		}
		
		// The listeners are added on every call, and destroyAll removes them on the Android path.
		SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded);
		SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_opened", OnInterstisialsOpen);
		SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_failed_loading", oninterstitialadfailedloading);
		SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_closed", oninterstitialadclosed);
		SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_left_application", oninterstitialadleftapplication);
		SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_ad_purchase_request", oninterstitialadinapprequest);		
		Debug.Log("setupUpdate()");
		cosoleData.txtout="setupUpdate()";
		GamePlay.updatecallback=update;
	}

	/// <summary>
	/// Runs through GamePlay.updatecallback. On the iPhone path it hides and destroys each banner
	/// marked loaded==3, then drops those banners from the list. Both destroyAll and HandleAdLoaded
	/// (for banners not found in the list) set that mark.
	/// </summary>
	public static void update()
	{
		if(GetPlatform()=="IPHONE")
		{
			Debug.Log("KillingUpdate()");
			bannerList.FindAll((x) => x.loaded == 3).ForEach((a) =>
			{
				BannerIos b=(BannerIos)a;
				b.banner.Hide();
				Debug.Log("KillingUpdate().Hide()");
				b.banner.Destroy();
				Debug.Log("KillingUpdate()Destroy()");
			}
			);
			bannerList.RemoveAll((x) => x.loaded == 3);
		}
	}


	public static int bannerCnt()
	{
		return bannerList.Count;
	}

	/// <summary>
	/// Removes the first banner at the given position. Smart banners are matched by the centre of
	/// their row, because they fill the whole row. For example, BOTTOM_LEFT gives tba=LowerLeft and
	/// tba_smart=LowerCenter: a BANNER at LowerLeft matches, and so does a SMART_BANNER at
	/// LowerCenter.
	/// </summary>
	public static void Bannerkill(BannerAncor anchor)
	{
		string bkey=anchor.ToString();
		TextAnchor tba=bannerTxtAncs(anchor);
		// BannerAncor is tested with bitwise masks, so each row's three values collapse to the
		// centre value of that row.
		if((anchor&(BannerAncor.UPPER_LEFT|BannerAncor.UPPER_CENTER|BannerAncor.UPPER_RIGHT))!=0)anchor=BannerAncor.UPPER_CENTER;
		if((anchor&(BannerAncor.BOTTOM_LEFT|BannerAncor.BOTTOM_CENTER|BannerAncor.BOTTOM_RIGHT))!=0)anchor=BannerAncor.BOTTOM_CENTER;
		if((anchor&(BannerAncor.MIDDLE_LEFT|BannerAncor.MIDDLE_CENTER|BannerAncor.MIDDLE_RIGHT))!=0)anchor=BannerAncor.MIDDLE_CENTER;

		TextAnchor tba_smart=bannerTxtAncs(anchor);
		BannerBase banner=	bannerList.Find((b) => {
			if(b.bannerSIZE==GADBannerSize.SMART_BANNER) 
			{
				if(b.anchor==tba_smart)
				{
					return true;
				}
			}
			else
			{
				if(b.anchor==tba)
				{
					return true;
				}
			}
			return false;
		}
		);

		if(banner!=null)
		{
			Debug.Log("Bannerkill "+bkey);

			if(GetPlatform()=="ANDROID")
			{
				SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(((Banner)banner).banner.id);
			}
			else
			{
				BannerIos bio=(BannerIos)banner;
				// On the iPhone path, a banner that has not loaded yet (loaded==0) is only marked
				// 2 and stays in the list.
				if(bio.loaded==0)
				{
					Debug.Log("banners not killed");
					bio.loaded=2;
					return;
				}
				Debug.Log("banners killed");
				
				bio.banner.Destroy();
			}
			Debug.Log("banners Removed");
			bannerList.Remove(banner);
		}
	}
	/// <summary>
	/// Builds a bitmask of the screen positions that banners occupy. Upper row bits are 0x1, 0x2
	/// and 0x4, lower row bits are 0x8, 0x10 and 0x20, and middle row bits are 0x40, 0x80 and
	/// 0x100. A smart banner sets all three bits of its row. For example, a smart banner at
	/// LowerCenter plus a BANNER at UpperLeft gives 0x38|0x1 = 0x39.
	/// </summary>
	public static uint bannerAncs()
	{
		uint Ancs=0;
		bannerList.ForEach((b) => {
			// A smart banner anchored anywhere other than a centre value adds no bits.
			if(b.bannerSIZE==GADBannerSize.SMART_BANNER)
				switch(b.anchor)
				{
				case TextAnchor.LowerCenter: Ancs|=(0x0010|0x0008|0x0020); break;
				case TextAnchor.MiddleCenter: Ancs|=(0x0080|0x0040|0x0100); break;
				case TextAnchor.UpperCenter: Ancs|=(0x0002|0x0001|0x0004); break;
				}
			else
				switch(b.anchor)
				{
				case TextAnchor.LowerCenter: Ancs|=0x0010; break;
				case TextAnchor.LowerLeft: Ancs|=0x0008; break;
				case TextAnchor.LowerRight: Ancs|=0x0020; break;
				case TextAnchor.MiddleCenter: Ancs|=0x0080; break;
				case TextAnchor.MiddleLeft: Ancs|=0x0040; break;
				case TextAnchor.MiddleRight: Ancs|=0x0100; break;
				case TextAnchor.UpperCenter: Ancs|=0x0002; break;
				case TextAnchor.UpperLeft: Ancs|=0x0001; break;
				case TextAnchor.UpperRight: Ancs|=0x0004; break;			
			}
		}
		);
		return Ancs;
	}
	
	/// <summary>
	/// Maps each single BannerAncor value to the TextAnchor with the same name. Any other value,
	/// such as a combination of flags, falls back to LowerCenter.
	/// </summary>
	public static TextAnchor bannerTxtAncs(BannerAncor ba)
	{
		TextAnchor tba=TextAnchor.LowerCenter;
		switch(ba)
		{
		case BannerAncor.BOTTOM_CENTER:
			tba=TextAnchor.LowerCenter;
			break;
		case BannerAncor.BOTTOM_LEFT:
			tba=TextAnchor.LowerLeft;
			break;
		case BannerAncor.BOTTOM_RIGHT:
			tba=TextAnchor.LowerRight;
			break;
		case BannerAncor.MIDDLE_CENTER:
			tba=TextAnchor.MiddleCenter;
			break;
		case BannerAncor.MIDDLE_LEFT:
			tba=TextAnchor.MiddleLeft;
			break;
		case BannerAncor.MIDDLE_RIGHT:
			tba=TextAnchor.MiddleRight;
			break;
		case BannerAncor.UPPER_CENTER:
			tba=TextAnchor.UpperCenter;
			break;
		case BannerAncor.UPPER_LEFT:
			tba=TextAnchor.UpperLeft;
			break;
		case BannerAncor.UPPER_RIGHT:
			tba=TextAnchor.UpperRight;
			break;
		}		
		return tba;
	}

	/// <summary>
	/// Destroys every banner and empties the list. On the iPhone path, banners are marked loaded=3
	/// and then removed by that mark.
	/// </summary>
	public static void destroyAll()
	{
		Debug.Log("banners destroyAll"+bannerList.Count);

		var platform=GetPlatform();				
		bannerList.ForEach((b) => {

			if(platform=="ANDROID")
			{				
				if(SA_Singleton<AndroidAdMobController>.instance!=null)
					SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(((Banner)b).banner.id);
				// This listener removal sits inside the per-banner loop, so it runs once per
				// banner and not at all when the list is empty.
				if(SA_Singleton<AndroidAdMobController>.instance!=null)
				{
					SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded);
					SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_opened", OnInterstisialsOpen);
					SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_failed_loading", oninterstitialadfailedloading);
					SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_closed", oninterstitialadclosed);
					SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_left_application", oninterstitialadleftapplication);
					SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_ad_purchase_request", oninterstitialadinapprequest);
				}
			}
			else
			{
				Debug.Log("banner loaded="+b.loaded);
				Debug.Log("banners killed");
				((BannerIos)b).banner.Destroy();
				b.loaded=3;
			}}
		);
		if(platform=="IPHONE")
			bannerList.RemoveAll((x) => x.loaded == 3);			
		else
			bannerList.Clear();
		Debug.Log("after banners destroyAll"+bannerList.Count);
	}
	
	/// <summary>
	/// The CE handlers receive a CEvent whose dispatcher is the AndroidADBanner, which is how they
	/// find the matching wrapper by id.
	/// </summary>
	private static void addEventsBanner(GoogleMobileAdBanner banner)
	{
		banner.addEventListener("on_banner_ad_loaded", onbanneradloadedCE);
		banner.addEventListener("on_banner_ad_failed_loading", onbanneradfailedloadingCE);
		banner.addEventListener("on_banner_ad_opened", onbanneradopened);
		banner.addEventListener("on_banner_ad_closed", onbanneradclosedCE);
		banner.addEventListener("on_banner_ad_left_application", onbanneradleftapplication);
		banner.addEventListener("on_ad_purchase_request", onbanneradinapprequest);			
	}
	
	/// <summary>
	/// Marks the interstitial as failed (loading=2) and increments the failure counter.
	/// </summary>
	private static void oninterstitialadfailedloading()
	{
		cnt++;
		netErr=true;
		loading=2;
	}	
	
	private static void OnInterstisialsOpen()
	{
        IsInterstisialsAdReady_ = false;
		netErr=false;
		loading=3;
	}
	
	/// <summary>
	/// If Update has already flagged a timeout (netErr), the late ad is not shown. It is only
	/// marked ready, so the next InterstitialAdCreate shows it directly.
	/// </summary>
	private static void OnInterstisialsLoaded()
	{
        IsInterstisialsAdReady_ = true;
		if(!netErr)
            SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
		netErr=false;
		loading=3;
	}
	
	private static void oninterstitialadclosed()
	{
		loading=4;
	}
	
	
	/// <summary>
	/// Looks up the wrapper by banner id, hides the banner and marks it failed. The cast of each
	/// list entry to Banner assumes the list holds only Android wrappers.
	/// </summary>
	private static void onbanneradfailedloadingCE(CEvent e)
	{				
		int idbanner=((AndroidADBanner)e.dispatcher).id;
		Banner banner=(Banner)bannerList.Find((bb) => {Banner b=(Banner)bb;
			if(b.banner.id==idbanner) return true;
			return false;});	
		if(banner!=null)
		{
			banner.netErr=true;
			banner.banner.Hide();
			banner.loading=2;
		}
		string sres=string.Empty;
		if(banner!=null)
			sres=banner.banner.id.ToString();

		// cnt here is the interstitial failure count, and sres stays empty when no wrapper
		// matched.
		cosoleData.txtout=cnt.ToString()+" Message: onbanneradfailedloadingCE "+sres;
	}
	private static void onbanneradfailedloading()
	{		
	}	
	
	/// <summary>
	/// Shows the banner and marks it loaded. The first Android banner that loads passes its pixel
	/// size to DiviceDependantScreenValues, and later banners skip this once SettedBannerForAndroid
	/// is true.
	/// </summary>
	private static void onbanneradloadedCE(CEvent e)
	{
		int idbanner=((AndroidADBanner)e.dispatcher).id;
		Banner banner=(Banner)bannerList.Find((bb) => {Banner b=(Banner)bb;
			if(b.banner.id==idbanner) return true;
			return false;});	
		if(banner!=null)
		{
			banner.netErr=false;
			banner.banner.Show();
			if(!DiviceDependantScreenValues.SettedBannerForAndroid)
			{
				Debug.Log("onbanneradloadedCE w="+banner.banner.width+" h="+banner.banner.height);
				DiviceDependantScreenValues.SetBannerForAndroid(banner.banner.width, banner.banner.height);
			}
			banner.loading=3;
		}
		string sres=string.Empty;
		if(banner!=null)
			sres=banner.banner.id.ToString();

		cosoleData.txtout=cnt.ToString()+" Message: onbanneradloadedCE"+sres;
	}
	private static void onbanneradloaded()
	{
	}
	
	/// <summary>
	/// A banner that closes is removed from the list and destroyed, so it must be created again if
	/// it is wanted.
	/// </summary>
	private static void onbanneradclosedCE(CEvent e)
	{
		cosoleData.txtout=cnt.ToString()+" Message: onbanneradclosed";
		int idbanner=((AndroidADBanner)e.dispatcher).id;
		Banner banner=(Banner)bannerList.Find((bb) => {Banner b=(Banner)bb;
			if(b.banner.id==idbanner) return true;
			return false;});	
		if(banner!=null)
		{
			bannerList.Remove(banner);
			SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(idbanner);
		}
	}
	
	private static void onbanneradinapprequest()
	{
	}	
	private static void oninterstitialadinapprequest()
	{
		
	}	
	private static void onbanneradopened()
	{
	}	
	private static void onbanneradleftapplication()
	{
	}
	private static void oninterstitialadleftapplication()
	{

	}

	//--------------------------------------------------------------
	public static void ExxUpdate()
	{
		banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperCenter, (GADBannerSize)bannerSIZE);
		
		addEventsBanner(banner1);
		bannerList.Add(new Banner(banner1,TextAnchor.UpperCenter,(GADBannerSize)bannerSIZE));
		
		banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, (GADBannerSize)bannerSIZE);
		addEventsBanner(banner1);
		bannerList.Add(new Banner(banner1,TextAnchor.LowerCenter,(GADBannerSize)bannerSIZE));
		needUpdate=true;
	}	
	/// <summary>
	/// Returns the constant "ANDROID", and every platform branch in this class compares against
	/// this value.
	/// </summary>
	public static string GetPlatform()
	{
		return "ANDROID";
	}
	
	/// <summary>
	/// On Android, creates the banner through the controller and attaches its events. On the other
	/// path, RequestBanner builds an iOS BannerView and starts loading it.
	/// </summary>
	public static  void AddBanner(TextAnchor anchor, GADBannerSize bannerSIZE)
	{
		if(GetPlatform()=="ANDROID")		
		{
			cosoleData.txtout="AddBanner";
			banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(anchor,   bannerSIZE);
			cosoleData.txtout="AddBanner!";
			addEventsBanner(banner1);
			bannerList.Add(new Banner(banner1,anchor,bannerSIZE));
			cosoleData.txtout="AddBanner "+bannerList.Count;
		}
		else
		{
			bannerList.Add(new BannerIos(RequestBanner(anchor,bannerSIZE),anchor,bannerSIZE));
		}
		needUpdate=true;
	}

	/// <summary>
	/// The three middle anchors map to the bottom positions, and any anchor not listed maps to
	/// Bottom.
	/// </summary>
	private static GoogleMobileAds.Api.AdPosition getIOSanchor(TextAnchor anchor)
	{
		switch(anchor)
		{
		case TextAnchor.LowerLeft: return  GoogleMobileAds.Api.AdPosition.BottomLeft;		
		case TextAnchor.LowerCenter: return  GoogleMobileAds.Api.AdPosition.Bottom;		
		case TextAnchor.LowerRight: return  GoogleMobileAds.Api.AdPosition.BottomRight;				
		case TextAnchor.MiddleCenter: return  GoogleMobileAds.Api.AdPosition.Bottom;				
		case TextAnchor.MiddleLeft: return  GoogleMobileAds.Api.AdPosition.BottomLeft;				
		case TextAnchor.MiddleRight: return  GoogleMobileAds.Api.AdPosition.BottomRight;										
		case TextAnchor.UpperCenter: return  GoogleMobileAds.Api.AdPosition.Top;						
		case TextAnchor.UpperLeft: return  GoogleMobileAds.Api.AdPosition.TopLeft;								
		case TextAnchor.UpperRight: return  GoogleMobileAds.Api.AdPosition.TopRight;
		} 
		return  GoogleMobileAds.Api.AdPosition.Bottom;		
	}

	/// <summary>
	/// FULL_BANNER maps to IABBanner, and any size not listed falls back to Banner.
	/// </summary>
	private static GoogleMobileAds.Api.AdSize getIOSbannerSIZE(GADBannerSize bannerSIZE)
	{
		switch(bannerSIZE)
		{
		case GADBannerSize.BANNER: return  GoogleMobileAds.Api.AdSize.Banner;		
		case GADBannerSize.SMART_BANNER: return  GoogleMobileAds.Api.AdSize.SmartBanner;		
		case GADBannerSize.FULL_BANNER: return  GoogleMobileAds.Api.AdSize.IABBanner;		
		case GADBannerSize.LEADERBOARD: return  GoogleMobileAds.Api.AdSize.Leaderboard;						
		case GADBannerSize.MEDIUM_RECTANGLE: return  GoogleMobileAds.Api.AdSize.MediumRectangle;						
		} 
		return  GoogleMobileAds.Api.AdSize.Banner;		
	}

	/// <summary>
	/// The handlers are attached before LoadAd, so the load result reaches HandleAdLoaded or
	/// HandleAdFailedToLoad for this view.
	/// </summary>
	private static GoogleMobileAds.Api.BannerView RequestBanner(TextAnchor anchor, GADBannerSize bannerSIZE) {
		string adUnitId=GamePlay.mkkk(MY_B_AD_UNIT_ID_IOS);
		GoogleMobileAds.Api.AdSize adSizeb=getIOSbannerSIZE(bannerSIZE);
		GoogleMobileAds.Api.AdPosition adPosition=getIOSanchor(anchor);
		GoogleMobileAds.Api.BannerView bannerView =
			new GoogleMobileAds.Api.BannerView (adUnitId, adSizeb,adPosition);
		// Called when an ad request has successfully loaded.
		bannerView.OnAdLoaded +=HandleAdLoaded;
		// Called when an ad request failed to load.
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		// Called when an ad is clicked.
		bannerView.OnAdOpening += HandleAdOpened;
		// Called when the user returned from the app after an ad click.
		bannerView.OnAdClosed += HandleAdClosed;
		// Called when the ad click caused the user to leave the application.
		bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
		
		bannerView.LoadAd( createAdRequest());
		return bannerView;
	}

	/// <summary>
	/// Builds an AdRequest with no extra options.
	/// </summary>
	private static  GoogleMobileAds.Api.AdRequest createAdRequest() {
		return new GoogleMobileAds.Api.AdRequest.Builder()
				.Build();
	}

	/// <summary>
	/// Matches the wrapper by reference to the sender view. loaded moves from 0 to 1 only, so a
	/// banner already marked 2 or 3 keeps its mark.
	/// </summary>
	public static  void HandleAdLoaded(object sender, EventArgs args)
	{      
		BannerIos banner=(BannerIos)bannerList.Find((bb) => {BannerIos b=(BannerIos)bb;
			if(b.banner == sender) return true;
			return false;});	
		
		if(banner!=null)
		{		
			banner.netErr=false;
			banner.loading=3;
			Debug.Log( "HandleAdLoaded == "+banner.loaded);
			if(banner.loaded==0)banner.loaded=1;
			banner.banner.Show();
		}
		else
		{
			// A view that is not in the list is wrapped with loaded=3 so that the next update()
			// hides and destroys it.
			Debug.Log("unknown banner killing");
			BannerIos newbanner=new BannerIos((GoogleMobileAds.Api.BannerView)sender,TextAnchor.UpperLeft,GADBannerSize.BANNER);
			newbanner.loaded=3;			
			bannerList.Add(newbanner);			
			GamePlay.needupdate=20;
		}
	}
	/// <summary>
	/// A failed iOS banner is hidden and marked 2 in both loading and loaded.
	/// </summary>
	public static  void HandleAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
	{
		BannerIos banner=(BannerIos)bannerList.Find((bb) => {BannerIos b=(BannerIos)bb;
			if(b.banner == sender) return true;
			
			return false;});	
		if(banner!=null)
		{
			banner.netErr=true;
			banner.banner.Hide();
			banner.loading=2;
			banner.loaded=2;
		}
		string sres=string.Empty;
		if(banner!=null)
			sres="found";
		Debug.Log("HandleFailedToReceiveAd event received bId="+sres+
		          " with message: "	
		          +args.Message);
		
	}
	
	public static  void HandleAdOpened(object sender, EventArgs args)
	{
		Debug.Log("HandleAdOpened event received");
	}
	private static  void HandleAdClosing(object sender, EventArgs args)
	{
		Debug.Log("HandleAdClosing event received");
	}

	/// <summary>
	/// Removes the wrapper before destroying its view, so later lookups by sender no longer find
	/// it.
	/// </summary>
	public static  void HandleAdClosed(object sender, EventArgs args)
	{
		BannerIos banner=(BannerIos)bannerList.Find((bb) => {BannerIos b=(BannerIos)bb;
			if(b.banner == sender) return true;
			return false;});	
		if(banner!=null)
		{
			bannerList.Remove(banner);
			banner.banner.Destroy();
		}
		Debug.Log("HandleAdClosed event received");
		
	}
	
	public static  void HandleAdLeftApplication(object sender, EventArgs args)
	{
		Debug.Log("HandleAdLeftApplication event received");
	}
	
	//--------------------------------------------------------------	

	
	private static void RequestInterstitial()
	{
		string adUnitId=GamePlay.mkkk(MY_I_AD_UNIT_ID_IOS);
		interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);
		
		// Called when an ad request has successfully loaded.
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		// Called when an ad request failed to load.
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		// Called when an ad is clicked.
		interstitial.OnAdOpening += HandleInterstitialOpened;
		// Called when the user returned from the app after an ad click.
		interstitial.OnAdClosed += HandleInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
		
		interstitial.LoadAd(createAdRequest());

	}

	/// <summary>
	/// Uses the same rule as the Android loaded handler: the ad is shown only when the timeout has
	/// not already set netErr.
	/// </summary>
	public static  void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		Debug.Log("HandleInterstitialLoaded event received.");
		if (interstitial.IsLoaded()) {
			IsInterstisialsAdReady_=true;
			if(!netErr)
				interstitial.Show();

			netErr=false;
			loading=3;
		} else {
			Debug.Log("Interstitial is not ready yet.");
		}
		
	}
	public static  void HandleInterstitialFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
	{
		Debug.Log("HandleInterstitialFailedToLoad event received with message: "
		          + args.Message);
		cnt++;
		netErr=true;
		loading=2;
		
	}
	public static  void HandleInterstitialOpened(object sender, EventArgs args)
	{
		Debug.Log("HandleInterstitialOpened event received");
		IsInterstisialsAdReady_=false;
		netErr=false;
		loading=3;
	}
	
	private static void HandleInterstitialClosing(object sender, EventArgs args)
	{
		Debug.Log("HandleInterstitialClosing event received");
	}
	
	public static  void HandleInterstitialClosed(object sender, EventArgs args)
	{
		Debug.Log("HandleInterstitialClosed event received");
		loading=4;
	}
	
	public static  void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		Debug.Log("HandleInterstitialLeftApplication event received");
	}	
	
	/// <summary>
	/// Shows a ready interstitial if there is one; otherwise it requests one. A request resets
	/// netErr, sets loading=0 and records time, which starts the timeout that Update checks.
	/// </summary>
	public static void InterstitialAdCreate()
	{
		if(GetPlatform()=="ANDROID")
		{
            if (IsInterstisialsAdReady_)
                SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
            else
            {
                SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
                netErr = false;
                loading = 0;
                needUpdate = true;
                time = Time.realtimeSinceStartup;
            }
		}
		else
		{			
            if (IsInterstisialsAdReady_)
            {
                Debug.Log("IsInterstisialsAdReady_  =>  interstitial.Show();");
                if (interstitial != null)
                    interstitial.Show();
            }
            else
            {
                RequestInterstitial();
                netErr = false;
                loading = 0;
                needUpdate = true;
                time = Time.realtimeSinceStartup;
            }
		}
	}

	/// <summary>
	/// These two buttons call the controller directly and do not touch loading, netErr or the
	/// timer.
	/// </summary>
	public static void InterstitialAdLoadButton()
	{
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
	}
	
	public static void InterstitialAdShowButton()
	{
		SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
	}
	
	
	//--------------------------------------------------------------		
	public static void LOAD()
	{
		var platform=GetPlatform();		
		// Banners to rebuild are collected first, because the second pass removes them from
		// bannerList, which cannot safely change while its own ForEach is running.
		var bannersToReload = new List<BannerBase>();
		bannerList.ForEach((b) => {
			if(b.loading<2)
			{bannersToReload.Add(b); }
			else
			{
				b.time=Time.realtimeSinceStartup;
				b.loading=0;
				needUpdate=true;
				
				if(platform=="ANDROID")
				{
					((Banner)b).banner.Refresh();
				}
			}});
		
		bannersToReload.ForEach((b) => {
			
			TextAnchor tba=b.anchor;
			GADBannerSize bans=b.bannerSIZE;			
			bannerList.Remove(b);
			// Android banners are destroyed and recreated with the same anchor and size. On the
			// other path the view is only destroyed and is not added back to the list.
			if(platform=="ANDROID")
			{
				
				SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(((Banner)b).banner.id);
			}
			
			if(platform=="ANDROID")
			{
				
				banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(tba, bans);
				addEventsBanner(banner1);
				bannerList.Add(new Banner(banner1,tba,bans));
			}
			else
			{
				((BannerIos)b).banner.Destroy();
			}
			needUpdate=true;		
		});	
	}
	

	
	//--------------------------------------------------------------		
	public static void SHOW()
	{
		var platform=GetPlatform();				
		bannerList.ForEach((b) => {

			if(platform=="ANDROID")			
			{
				((Banner)b).banner.Show();
			}});				
	}		
	
	//--------------------------------------------------------------		
	public static void HIDE()
	{
		var platform=GetPlatform();				
		bannerList.ForEach((b) => {
			
			if(platform=="ANDROID")			
			{
				((Banner)b).banner.Hide();
			}});				
	}		
	
	//--------------------------------------------------------------		
	public static void size()
	{
		var platform=GetPlatform();		
		bannerList.ForEach((b) => {
			
			if(platform=="ANDROID")			
			{
				SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(((Banner)b).banner.id);
			}
			else
			{
				((BannerIos)b).banner.Destroy();
			}});				
		
		bannerList.Clear();
		
		
		
		// The size cycle skips 4 and wraps after 5. Tracing it: 3 goes to 4 and is bumped to 5,
		// then 5 goes to 6, which wraps to 1.
		bannerSIZE++;
		if(bannerSIZE>5)
			bannerSIZE=1;  
		
		if(bannerSIZE==4) bannerSIZE++;
		
		banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperCenter, (GADBannerSize)bannerSIZE);
		
		addEventsBanner(banner1);
		bannerList.Add(new Banner(banner1,TextAnchor.UpperCenter,(GADBannerSize)bannerSIZE));
		
		banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, (GADBannerSize)bannerSIZE);
		addEventsBanner(banner1);
		bannerList.Add(new Banner(banner1,TextAnchor.LowerCenter,(GADBannerSize)bannerSIZE));
		needUpdate=true;
	}

	
	/// <summary>
	/// Polls the timeouts. For example, with timeout 5, a banner requested at time 10 and still at
	/// loading 0 when the time is 15.2 has waited 5.2 ≥ 5, so it gets netErr=true and loading=1.
	/// </summary>
	public static void Update()
	{
		bool needUpdate_netErr=false;
		bool needUpdate_loading=false;
		
		bannerList.ForEach((b) => {
			
			if(b.loading==0)
			{
				if(Time.realtimeSinceStartup-b.time>=timeout)
				{
					b.netErr=true;
					b.loading=1;
				}
				else
					needUpdate_loading=true;
				
			}
			
			// DrawAd is called with the anchor and size of every banner that has netErr set.
			if(b.netErr) 
				DrawAd(b.anchor,b.bannerSIZE);
			if(b.netErr ) 
				needUpdate_netErr=true;
			
			
		});				
		// The interstitial uses the same timeout rule, with its own time and loading fields.
		if(loading==0)
		{
			if(Time.realtimeSinceStartup-time>=timeout)
			{
				netErr=true;
				loading=1;
			}
			else
				needUpdate_loading=true;
			
		}
		if(netErr ) 
			needUpdate_netErr=true;
		// needUpdate stays true while anything is still waiting or has netErr set, and becomes
		// false only when neither holds.
		needUpdate=needUpdate_loading|| needUpdate_netErr;
	}
	
	//--------------------------------------------------------------

	private static Rect GetAdRect(TextAnchor anchor, GADBannerSize size)
	{
		float x = 0;
		float y = 0;
		float width=0;
		float height=0;
		
		switch (size)
		{
		case GADBannerSize.SMART_BANNER:
			width = Screen.width;
			height = 30;   
			break;    
		case GADBannerSize.BANNER:
			width = 320;
			height = 50;      
			break;    
		case GADBannerSize.FULL_BANNER:    
			width = 468;      
			height = 60;     
			break;    
		case GADBannerSize.LEADERBOARD:
			width = 728;
			height = 90;     
			break;    
		case GADBannerSize.MEDIUM_RECTANGLE:   
			width = 300;    
			height = 250;      
			break;
		} 
		
		// Clamping keeps the rectangle on the screen, so a 728-wide LEADERBOARD on a 480-wide
		// screen becomes 480 wide.
		if(width>Screen.width) width=Screen.width;
		if(height>Screen.height) height=Screen.height;
		
		AdHorizontalPosition horAlig=AdHorizontalPosition.CENTER_HORIZONTAL;
		AdVerticalPosition vertAlig=AdVerticalPosition.BOTTOM;
		switch(anchor)
		{
		case TextAnchor.LowerCenter:
			horAlig=AdHorizontalPosition.CENTER_HORIZONTAL;
			vertAlig=AdVerticalPosition.BOTTOM;
			break;
		case TextAnchor.LowerLeft:
			horAlig=AdHorizontalPosition.LEFT;
			vertAlig=AdVerticalPosition.BOTTOM;
			break;
		case TextAnchor.LowerRight:
			horAlig=AdHorizontalPosition.RIGHT;
			vertAlig=AdVerticalPosition.BOTTOM;
			break;
		case TextAnchor.MiddleCenter:
			horAlig=AdHorizontalPosition.CENTER_HORIZONTAL;
			vertAlig=AdVerticalPosition.CENTER_VERTICAL;
			break;
		case TextAnchor.MiddleLeft:
			horAlig=AdHorizontalPosition.LEFT;
			vertAlig=AdVerticalPosition.CENTER_VERTICAL;
			break;
		case TextAnchor.MiddleRight:
			horAlig=AdHorizontalPosition.RIGHT;
			vertAlig=AdVerticalPosition.CENTER_VERTICAL;
			break;
		case TextAnchor.UpperCenter:
			horAlig=AdHorizontalPosition.CENTER_HORIZONTAL;
			vertAlig=AdVerticalPosition.TOP;
			break;
		case TextAnchor.UpperLeft:
			horAlig=AdHorizontalPosition.LEFT;
			vertAlig=AdVerticalPosition.TOP;
			break;
		case TextAnchor.UpperRight:
			horAlig=AdHorizontalPosition.RIGHT;
			vertAlig=AdVerticalPosition.TOP;
			break;
		} 
		
		switch (horAlig)
		{
		case AdHorizontalPosition.CENTER_HORIZONTAL:
			// Screen.width/2 is integer division. For example, a 320-wide BANNER on an 801-wide
			// screen gives x = 400 - 160 = 240.
			x = Screen.width/2 - (width /2);
			break;
		case AdHorizontalPosition.LEFT:
			x = 0;
			break;
		case AdHorizontalPosition.RIGHT:
			x = Screen.width - width;
			break;
		}
		
		switch (vertAlig)
		{
		case AdVerticalPosition.CENTER_VERTICAL:
			y = Screen.height / 2 - (height / 2);
			break;
		case AdVerticalPosition.TOP:
			y = 0;
			break;
		case AdVerticalPosition.BOTTOM:
			// For a BANNER at LowerRight on an 800×480 screen, x = 800 - 320 = 480 and y = 480 -
			// 50 = 430.
			y = Screen.height - height;
			break;
		}
		
		return new Rect(x, y, width, height);
	}

	private static void DrawAd(TextAnchor anchor, GADBannerSize size)
	{
	}
}
