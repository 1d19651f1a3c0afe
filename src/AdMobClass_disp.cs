/*
 * Keeps per-banner state records for two banner kinds that share one base class, and a static
 * entry point that stores a background texture and timeout and then hands both to AdMobClass
 * initialization.
 */
using UnityEngine;
public class  BannerBase { 
	public bool netErr;
	public int loading;
	public int loaded;
	public float time;
    public TextAnchor anchor;
    public GADBannerSize bannerSIZE;
	/// <summary>
	/// Leaves every field at its default: netErr false, the counters and time zero.
	/// </summary>
	public BannerBase() {
	}
	public 	BannerBase(TextAnchor _anchor, GADBannerSize _bannerSIZE) {
	netErr=false; loading=0; loaded=0;
	// Stamps creation with unscaled real time, so Time.timeScale and pausing do not affect it.
	time=Time.realtimeSinceStartup;
		anchor=_anchor; bannerSIZE=_bannerSIZE; 
	}
}

public class Banner : BannerBase {
    public GoogleMobileAdBanner banner;
	public 	Banner(GoogleMobileAdBanner _banner, TextAnchor _anchor, GADBannerSize _bannerSIZE)  : base( _anchor,  _bannerSIZE) {
	banner=_banner;
	}
}

public class BannerIos : BannerBase {
  public  GoogleMobileAds.Api.BannerView banner;
	public 	BannerIos(GoogleMobileAds.Api.BannerView _banner, TextAnchor _anchor, GADBannerSize _bannerSIZE)  : base( _anchor,  _bannerSIZE) {
	banner=_banner;
	}
}


public class AdMobClass_disp
{
    static Texture _darkBackground {
        get;
        set;
    }
    
    static float _timeout {
        get;
        set;
    }

    public static void SetParams(Texture _darkBackground_, float _timeout_)
    {
		cosoleData.txtout="BANNER_Init 01";
        _darkBackground = _darkBackground_;
        _timeout = _timeout_;
		// Passes the just-assigned properties, so initialization gets the same texture and timeout
		// that were stored.
		AdMobClass. AdMobClass_Init(_darkBackground, _timeout);
   }
}
