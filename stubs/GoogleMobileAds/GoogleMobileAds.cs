// Stand-in for the Google Mobile Ads Unity plugin (iPhone branch only, never reached on Android): views keep their state and raise no event.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight }

	public class AdSize
	{
		public int Width, Height;

		public AdSize(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public static AdSize Banner { get { return new AdSize(320, 50); } }
		// Width 0: the full screen width.
		public static AdSize SmartBanner { get { return new AdSize(0, 50); } }
		public static AdSize IABBanner { get { return new AdSize(468, 60); } }
		public static AdSize Leaderboard { get { return new AdSize(728, 90); } }
		public static AdSize MediumRectangle { get { return new AdSize(300, 250); } }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

// No ad network: the events are never raised.
#pragma warning disable 67
	public class BannerView
	{
		public AdSize size;
		public AdPosition position;
		public bool loadRequested, shown, destroyed;

		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		// The unit id is not kept.
		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.size = size;
			this.position = position;
		}

		public void LoadAd(AdRequest request) { loadRequested = true; }
		public void Show() { shown = true; }
		public void Hide() { shown = false; }
		public void Destroy() { shown = false; destroyed = true; }
	}

	public class InterstitialAd
	{
		public bool loadRequested, shown;

		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		// The unit id is not kept.
		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) { loadRequested = true; }
		public bool IsLoaded() { return false; }
		public void Show() { shown = true; }
	}
#pragma warning restore 67
}
