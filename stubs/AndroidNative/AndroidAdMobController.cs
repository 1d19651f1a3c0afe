// Stand-in for the Android Native plugin's AdMob controller: no ad network here; banners and interstitial requests are only tracked.
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

public enum GADBannerSize
{
	BANNER = 1,
	SMART_BANNER = 2,
	FULL_BANNER = 3,
	LEADERBOARD = 4,
	MEDIUM_RECTANGLE = 5,
	IAB_BANNER = FULL_BANNER,
	IAB_LEADERBOARD = LEADERBOARD
}

public interface GoogleMobileAdBanner
{
	int id { get; }
	int width { get; }
	int height { get; }
	void Show();
	void Hide();
	void Refresh();
	void addEventListener(string eventName, System.Action handler);
	void addEventListener(string eventName, System.Action<CEvent> handler);
}

/// <summary>
/// Nothing loads or fails by itself: the interstitial and banner events come only from dispatch calls (tests).
/// </summary>
public class AndroidAdMobController : EventDispatcher
{
	static int lastBannerId = 0;

	// Unit ids are kept here only, never logged.
	string bannerUnitId;
	string interstitialUnitId;

	/// <summary>The banners made and not destroyed, in order of creation.</summary>
	public List<AndroidADBanner> banners = new List<AndroidADBanner>();
	public int interstitialLoadRequests;
	public int interstitialShowRequests;

	public bool IsInited { get { return bannerUnitId != null; } }

	public void Init(string adUnitId) { bannerUnitId = adUnitId ?? ""; }

	public void SetInterstisialsUnitID(string adUnitId) { interstitialUnitId = adUnitId; }

	public void LoadInterstitialAd()
	{
		if (string.IsNullOrEmpty(interstitialUnitId)) Debug.Log("AdMob: interstitial unit id is not set");
		interstitialLoadRequests++;
	}

	public void ShowInterstitialAd() { interstitialShowRequests++; }

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		int w = 320, h = 50;
		switch (size)
		{
			case GADBannerSize.SMART_BANNER: w = Screen.width; break;
			case GADBannerSize.FULL_BANNER: w = 468; h = 60; break;
			case GADBannerSize.LEADERBOARD: w = 728; h = 90; break;
			case GADBannerSize.MEDIUM_RECTANGLE: w = 300; h = 250; break;
		}
		AndroidADBanner banner = new AndroidADBanner(++lastBannerId, anchor, size, w, h);
		banners.Add(banner);
		return banner;
	}

	public void DestroyBanner(int id)
	{
		AndroidADBanner banner = GetBanner(id);
		if (banner == null) return;
		banner.Hide();
		banners.Remove(banner);
	}

	/// <summary>The live banner with this id, or null.</summary>
	public AndroidADBanner GetBanner(int id) { return banners.Find(b => b.id == id); }
}

public class AndroidADBanner : GoogleMobileAdBanner
{
	EventTable listeners = new EventTable();

	public int id { get; private set; }
	public int width { get; private set; }
	public int height { get; private set; }
	public TextAnchor anchor { get; private set; }
	public GADBannerSize size { get; private set; }
	public bool IsVisible { get; private set; }
	public int refreshCount { get; private set; }

	public AndroidADBanner(int id, TextAnchor anchor, GADBannerSize size, int width, int height)
	{
		this.id = id;
		this.anchor = anchor;
		this.size = size;
		this.width = width;
		this.height = height;
	}

	public void Show() { IsVisible = true; }
	public void Hide() { IsVisible = false; }
	public void Refresh() { refreshCount++; }

	public void addEventListener(string eventName, System.Action handler) { listeners.Add(eventName, handler); }
	public void addEventListener(string eventName, System.Action<CEvent> handler) { listeners.Add(eventName, handler); }

	/// <summary>Fires a banner event (e.g. on_banner_ad_loaded); the event's dispatcher is this banner.</summary>
	public void dispatch(string eventName) { dispatch(eventName, null); }
	public void dispatch(string eventName, object data) { listeners.Dispatch(eventName, data, this); }
}
