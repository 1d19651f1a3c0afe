using System.IO;
using System.Linq;
using AndroidAds = SA_Singleton<AndroidAdMobController>;
using Billing = SA_Singleton<AndroidInAppPurchaseManager>;
using CodeStage.AntiCheat.ObscuredTypes;
using MazeHost;
using UnityEngine;
using Xunit;

// Replay, new game, exit, store, billing start, ads, device sizes, native popups; then the rules they rest on.
public class ServicesTests
{
	static LevelManagerNgui Menu() { return Fresh.Find<LevelManagerNgui>("LevelManagerNgui"); }

	static bool Locked(string cell) { return GameObject.Find(cell).transform.FindChild("Lock").gameObject.activeSelf; }

	static string Text(string name) { return Fresh.Find<UILabel>(name).text; }

	// FPSTm's ad-free (a) and time-free (t) flags; the class is internal to the game.
	static bool Free(string flag) { return (bool)typeof(GamePlay).Assembly.GetType("FPSTm").GetField("FULLVERSION" + flag).GetValue(null); }

	// Lab6x9 finished; clicking it flashes the cut-back progress and asks; no keeps, yes cuts back and enters.
	[Fact]
	public void ReplayAsksThenCutsProgressBack()
	{
		Fresh.MenuWith("2,0,0", "30");
		Game.Click("Easy");
		Game.Wait(1);
		Assert.False(Locked("btn01"));
		Assert.True(Game.Click("btn00cld"));
		Assert.True(Menu().Dialog.activeSelf);
		Assert.True(Locked("btn01"));
		Assert.False(Fresh.Find<BoxCollider>("btn00cld").enabled);
		Game.Wait(0.6f);
		Assert.False(Locked("btn01"));
		Game.Wait(0.6f);
		Assert.True(Locked("btn01"));

		Assert.True(Game.Click("btnno"));
		Game.Wait(1.2f);
		Assert.False(Menu().Dialog.activeSelf);
		Assert.False(Locked("btn01"));
		Assert.Equal("2,0,0", ObscuredPrefs.GetString("Sublevel_Unlocked"));

		Game.Click("btn00cld");
		Assert.True(Game.Click("btnyes"));
		Assert.Equal("1,0,0", ObscuredPrefs.GetString("Sublevel_Unlocked"));
		Assert.StartsWith("-1,-1,", ObscuredPrefs.GetString("Times"));
		Assert.True(Menu().oneway.activeSelf);
		Game.Wait(1.2f);
		Assert.Equal("Lab6x9", EngineLoop.level);
	}

	// New game asks; no closes; yes resets progress to the first maze, saves it and shows the first-time panel.
	[Fact]
	public void NewGameResetsProgress()
	{
		Fresh.MenuWith("2,3,1", "30,40,50");
		LevelManagerNgui lm = Menu();
		Assert.True(lm.twoway.activeSelf);
		Assert.True(Game.Click("btnnewgame"));
		Assert.True(lm.NewGameDialog.activeSelf);
		Assert.False(lm.NewExit.activeSelf);
		Assert.False(Game.Click("Medium"));
		Assert.True(Game.Click("btnnewgameno"));
		Assert.False(lm.NewGameDialog.activeSelf);
		Assert.True(lm.NewExit.activeSelf);

		Game.Click("btnnewgame");
		Assert.True(Game.Click("btnnewgameyes"));
		Assert.False(lm.NewGameDialog.activeSelf);
		Assert.Equal("1,0,0", ObscuredPrefs.GetString("Sublevel_Unlocked"));
		Assert.StartsWith("-1,-1,-1,", ObscuredPrefs.GetString("Times"));
		Assert.True(lm.oneway.activeSelf);
		Assert.False(lm.twoway.activeSelf);
		Assert.True(lm.Mainlocking[1].activeSelf);
	}

	// Both exit buttons ask; no closes; yes quits, which ends the host's loop.
	[Fact]
	public void ExitAsksThenQuits()
	{
		Fresh.MenuWith("2,0,0");
		LevelManagerNgui lm = Menu();
		Assert.True(Game.Click("btnexitmain"));
		Assert.True(lm.ExitDialog.activeSelf);
		Assert.True(Game.Click("btnexitno"));
		Assert.False(lm.ExitDialog.activeSelf);
		Assert.True(lm.NewExit.activeSelf);

		Fresh.Launch();
		Fresh.Frames(3);
		Assert.True(Game.Click("btnexitmainone"));
		Assert.True(Menu().ExitDialog.activeSelf);
		Assert.False(EngineLoop.quit);
		Assert.True(Game.Click("btnexityes"));
		Assert.True(EngineLoop.quit);
	}

	static readonly Color Green = new Color(0f, 1f, 0f, 1f);

	// The store from a menu dialog shows its items; an unpaid purchase pulses, then frees the buttons;
	// restore shows its state; a payable one is recorded and its item goes green and unclickable.
	// In a maze without billing: the network error; storeclose resumes timer and ball.
	[Fact]
	public void StoreSellsThroughBilling()
	{
		Fresh.Launch();
		Fresh.Frames(4);
		Assert.True(GamePlay.billing);
		Game.Click("btnexitmainone");
		Assert.True(Game.Click("btnexitstore"));
		Assert.True(Menu().StoreDialog_and.activeSelf);
		Assert.Equal("advertisment free      ", Text("btnstoread"));
		Assert.Equal("no time limits               ", Text("btnstoretm"));

		MenuBtnClick ad = Fresh.Find<MenuBtnClick>("btnstoread");
		ad.OnPressOnExt(); ad.OnPressOffExt(); ad.OnClickExt();
		Assert.True(Fresh.Find<TweenColor>("btnstoread").enabled);
		Fresh.Frames(1);
		Assert.False(Fresh.Find<TweenColor>("btnstoread").enabled);
		Assert.False(Free("a"));

		AndroidInAppPurchaseManager.MakePayable("timelimitfree");
		Assert.True(Game.Click("btnstoretm"));
		Fresh.Frames(1);
		Assert.Contains("timelimitfree", ObscuredPrefs.GetString("InAppPhrases"));
		Assert.True(Free("t"));
		Assert.False(Free("a"));
		Assert.Equal(Green, Fresh.Find<UILabel>("btnstoretm").color);
		Assert.False(Fresh.Find<BoxCollider>("btnstoretm").enabled);
		Assert.True(Fresh.Find<BoxCollider>("btnstoread").enabled);

		Assert.True(Game.Click("btnstorerestore"));
		Assert.Equal("restoring purchases...", Text("btnstoread"));
		Assert.True(Game.Click("btnstoreclose"));
		Assert.False(Menu().StoreDialog_and.activeSelf);

		// A maze on its own: billing never started.
		Fresh.Launch("Lab6x9");
		Fresh.Frames(2);
		Transform ball = Fresh.Find<Control>("Control").ballscr.transform;
		Assert.True(Game.Click("Menu"));
		Assert.True(Game.Click("store"));
		Assert.Equal("network error", Text("storead"));
		Assert.False(Game.Click("storead"));
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Vector3 at = ball.position;
		Game.Wait(2);
		Assert.Equal("TIME 00:45", Text("Time"));
		Assert.True(ball.position == at);
		Assert.True(Game.Click("storeclose"));
		Game.Wait(1);
		// 0.1 s before the store and 1 s after: the 2 s in it are not counted.
		Assert.Equal("TIME 00:43", Text("Time"));
		Assert.False(ball.position == at);
	}

	// A product the store account owns (the test's own calls) is found by the menu's first start:
	// billing connects, lists the products, records the owned one; ad free, so no interstitial and no banner.
	[Fact]
	public void BillingStartFindsOwnedProducts()
	{
		Fresh.Launch();
		AndroidInAppPurchaseManager.MakePayable("adfree");
		Billing.instance.purchase("adfree");
		Fresh.Frames(3);
		Assert.False(Free("a"));
		Fresh.Frames(2);
		Assert.True(GamePlay.billing);
		Assert.Equal(new[] { "adfree", "timelimitfree", "alllimitsfree" }, Billing.instance.inventory.products.Select(p => p.SKU));
		Assert.Contains(",adfree,", ObscuredPrefs.GetString("InAppPhrases"));
		Assert.True(Free("a"));
		Assert.False(Free("t"));

		ObscuredPrefs.SetString("Sublevel_Unlocked", "2,1,0");
		Application.LoadLevel("MainLevel");
		Fresh.Frames(2);
		// The menu comes back on the Easy grid: back to the tiers, then Medium's first maze.
		Game.Click("btnback");
		Game.Wait(1);
		Game.Click("Medium");
		Game.Wait(1);
		Game.Click("btn00cld");
		Game.Wait(1.1f);
		Assert.Equal("Lab11x17", EngineLoop.level);
		Game.Wait(2);
		Assert.Equal(0, AndroidAds.instance.interstitialLoadRequests);
		Assert.Empty(AndroidAds.instance.banners);
	}

	// Past the thresholds, entering a maze asks for an interstitial that times out; the maze's
	// schedule puts a bottom-left banner; back in the grid the menu adds its banner, which shows when it loads.
	[Fact]
	public void AdsFollowProgress()
	{
		Fresh.MenuWith("2,1,0");
		Assert.Empty(AndroidAds.instance.banners);
		Game.Click("Medium");
		Game.Wait(1);
		Game.Click("btn00cld");
		Game.Wait(3.5f);
		Assert.Equal(1, AndroidAds.instance.interstitialLoadRequests);
		Game.Wait(1);
		Assert.Equal("Lab11x17", EngineLoop.level);
		AndroidADBanner maze = AndroidAds.instance.banners.Single();
		Assert.Equal(TextAnchor.LowerLeft, maze.anchor);
		Assert.True(Game.Click("Menu"));
		Assert.True(Game.Click("retry"));
		Fresh.Frames(3);
		AndroidADBanner again = AndroidAds.instance.banners.Single();
		Assert.Equal(TextAnchor.LowerLeft, again.anchor);
		Assert.NotEqual(maze.id, again.id);

		Game.Click("Menu");
		Assert.True(Game.Click("menu"));
		Fresh.Frames(3);
		Assert.Equal("MainLevel", EngineLoop.level);
		AndroidADBanner menu = AndroidAds.instance.banners.Single();
		Assert.Equal(TextAnchor.LowerCenter, menu.anchor);
		Assert.False(menu.IsVisible);
		menu.dispatch("on_banner_ad_loaded");
		Assert.True(menu.IsVisible);
		Assert.True(DiviceDependantScreenValues.SettedBannerForAndroid);
		Assert.Equal(menu.width, DiviceDependantScreenValues.BannerWidth);
		Assert.Equal(menu.height, DiviceDependantScreenValues.BannerHeight);
	}

	// On a 1280x720 phone the labels take the sizes of model "5" (the widest up to 1280) and the
	// banner place is sized from the height; a loaded banner's size is saved and used at the next launch.
	[Fact]
	public void SizesFollowTheScreenAndTheSavedBanner()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "servicestests-prefs.json");
		File.Delete(prefs);
		for (int launch = 0; launch < 2; launch++)
		{
			Fresh.Launch();
			PlayerPrefs.file = prefs;
			Fresh.Frames(3);
			Assert.Equal(40, GameObject.Find("Easy").GetComponentInChildren<UILabel>().fontSize);
			Assert.Equal(50, GameObject.Find("btn00").GetComponentInChildren<UILabel>().fontSize);
			Game.Click("Easy");
			Game.Wait(1);
			Game.Click("btn00cld");
			Assert.Equal(25, GameObject.Find("btn00_").GetComponentInChildren<UILabel>().fontSize);
			Game.Wait(1.2f);
			Assert.Equal("Lab6x9", EngineLoop.level);
			Assert.Equal(75, Fresh.Find<UILabel>("Time").fontSize);
			Assert.Equal(55, Fresh.Find<LevelManager>("LevelManager").ButtonRetry.GetComponent<UILabel>().fontSize);
			UISprite place = Fresh.Find<UISprite>("Sprite");
			Assert.Equal(launch == 0 ? new[] { 720, 112 } : new[] { 320, 50 }, new[] { place.width, place.height });
			Fresh.Frames(2);
			AndroidAds.instance.banners.Single().dispatch("on_banner_ad_loaded");
		}
		File.Delete(prefs);
	}

	// A failed consume (its caller) shows the native message; the answer completes and removes it.
	// A dialog answers with the button pressed; a dismissal dispatches CLOSED.
	[Fact]
	public void NativePopupsAnswerAndGo()
	{
		Fresh.Launch();
		Fresh.Frames(5);
		Billing.instance.dispatch("on_product_consumed", new BillingResult(6, "Error"));
		Assert.Equal("Product Cousume Failed", AN_PoupsProxy.lastTitle);
		Assert.Equal("6 Error", AN_PoupsProxy.lastMessage);
		Assert.Equal(new[] { "Ok" }, AN_PoupsProxy.lastButtons);
		AndroidMessage message = Fresh.Find<AndroidMessage>("AndroidPopUp");
		int done = 0, dispatched = 0;
		message.OnComplete = () => done++;
		message.addEventListener("complete", () => dispatched++);
		message.onPopUpCallBack("0");
		Fresh.Frames(1);
		Assert.Equal((1, 1), (done, dispatched));
		Assert.True(message == null);

		AndroidDialog dialog = AndroidDialog.Create("Rate", "Like it?");
		Assert.Equal(new[] { "Yes", "No" }, AN_PoupsProxy.lastButtons);
		var results = new System.Collections.Generic.List<object>();
		dialog.OnComplete = r => results.Add(r);
		dialog.addEventListener("complete", (UnionAssets.FLE.CEvent e) => results.Add(e.data));
		dialog.onPopUpCallBack("1");
		Fresh.Frames(1);
		Assert.Equal(new object[] { AndroidDialogResult.NO, AndroidDialogResult.NO }, results);
		Assert.True(dialog == null);

		AndroidDialog dismissed = AndroidDialog.Create("Rate", "Like it?");
		results.Clear();
		dismissed.OnComplete = r => results.Add(r);
		dismissed.addEventListener("complete", (UnionAssets.FLE.CEvent e) => results.Add(e.data));
		dismissed.onDismissed("");
		Fresh.Frames(1);
		Assert.Equal(new object[] { AndroidDialogResult.CLOSED }, results);
		Assert.True(dismissed == null);
	}

	// Rules: the anchor mask counts a smart banner as its whole row; a kill by anchor finds a smart banner
	// by its row and any other banner only by its own anchor.
	[Fact]
	public void BannerMaskAndKillByRow()
	{
		Fresh.Launch();
		Fresh.Frames(3);
		AdMobClass.AddBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
		AdMobClass.AddBanner(TextAnchor.UpperLeft, GADBannerSize.BANNER);
		AdMobClass.AddBanner(TextAnchor.MiddleCenter, GADBannerSize.SMART_BANNER);
		AdMobClass.AddBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
		int smartBottom = AndroidAds.instance.banners[0].id;
		Assert.Equal(0x38u | 0x1 | 0x1C0, AdMobClass.bannerAncs());
		AdMobClass.Bannerkill(BannerAncor.BOTTOM_RIGHT);
		Assert.Null(AndroidAds.instance.GetBanner(smartBottom));
		Assert.Equal(0x10u | 0x1 | 0x1C0, AdMobClass.bannerAncs());
		AdMobClass.Bannerkill(BannerAncor.UPPER_CENTER);
		AdMobClass.Bannerkill(BannerAncor.BOTTOM_LEFT);
		Assert.Equal(0x10u | 0x1 | 0x1C0, AdMobClass.bannerAncs());
		AdMobClass.Bannerkill(BannerAncor.MIDDLE_LEFT);
		AdMobClass.Bannerkill(BannerAncor.UPPER_LEFT);
		Assert.Equal(0x10u, AdMobClass.bannerAncs());
		Assert.Equal(1, AdMobClass.bannerCnt());
		Assert.Single(AndroidAds.instance.banners);
	}

	// Rules: a banner that nothing answers is marked failed after the timeout (3 s); LOAD makes such a banner
	// again and refreshes loaded or failed ones; size cycles 1, 2, 3, 5 (never 4); hide, show, destroy all.
	[Fact]
	public void BannerTimeoutReloadAndSizes()
	{
		Fresh.Launch();
		Fresh.Frames(3);
		AdMobClass.AddBanner(TextAnchor.UpperCenter, GADBannerSize.BANNER);
		AdMobClass.AddBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
		AdMobClass.AddBanner(TextAnchor.MiddleCenter, GADBannerSize.FULL_BANNER);
		AndroidADBanner waiting = AndroidAds.instance.banners[0], loaded = AndroidAds.instance.banners[1], failed = AndroidAds.instance.banners[2];
		loaded.dispatch("on_banner_ad_loaded");
		failed.dispatch("on_banner_ad_failed_loading");
		Game.Wait(2.9f);
		Assert.Equal(new[] { 0, 3, 2 }, AdMobClass.bannerList.Select(b => b.loading));
		Game.Wait(0.2f);
		Assert.Equal(new[] { 1, 3, 2 }, AdMobClass.bannerList.Select(b => b.loading));
		Assert.Equal(new[] { true, false, true }, AdMobClass.bannerList.Select(b => b.netErr));

		AdMobClass.LOAD();
		Assert.Null(AndroidAds.instance.GetBanner(waiting.id));
		Assert.Equal((1, 1), (loaded.refreshCount, failed.refreshCount));
		Assert.Equal(new[] { TextAnchor.LowerCenter, TextAnchor.MiddleCenter, TextAnchor.UpperCenter }, AdMobClass.bannerList.Select(b => b.anchor));
		Assert.Equal(GADBannerSize.BANNER, AndroidAds.instance.banners.Last().size);
		Assert.All(AdMobClass.bannerList, b => Assert.Equal(0, b.loading));
		Game.Wait(3.1f);
		Assert.All(AdMobClass.bannerList, b => Assert.Equal(1, b.loading));

		var sizes = new System.Collections.Generic.List<GADBannerSize>();
		for (int i = 0; i < 4; i++)
		{
			AdMobClass.size();
			Assert.Equal(new[] { TextAnchor.UpperCenter, TextAnchor.LowerCenter }, AndroidAds.instance.banners.Select(b => b.anchor));
			sizes.Add(AndroidAds.instance.banners[0].size);
		}
		Assert.Equal(new[] { GADBannerSize.SMART_BANNER, GADBannerSize.FULL_BANNER, GADBannerSize.MEDIUM_RECTANGLE, GADBannerSize.BANNER }, sizes);
		AdMobClass.SHOW();
		Assert.All(AndroidAds.instance.banners, b => Assert.True(b.IsVisible));
		AdMobClass.HIDE();
		Assert.All(AndroidAds.instance.banners, b => Assert.False(b.IsVisible));
		AdMobClass.destroyAll();
		Assert.Empty(AndroidAds.instance.banners);
		Assert.Equal(0, AdMobClass.bannerCnt());
	}

	// Rule: an interstitial that loads after its timeout is not shown then, but kept: the next request shows
	// it without loading another, and its close marks the ad done.
	[Fact]
	public void LateInterstitialIsKeptForTheNextRequest()
	{
		Fresh.Launch();
		Fresh.Frames(3);
		AdMobTrue ad = Menu().AdMobGO.GetComponent<AdMobTrue>();
		ad.InterstitialAd();
		Game.Wait(2.9f);
		Assert.False(ad.InterstitialDone);
		Game.Wait(0.2f);
		Assert.True(ad.InterstitialDone);
		AndroidAds.instance.dispatch("on_interstitial_ad_loaded");
		Assert.Equal(0, AndroidAds.instance.interstitialShowRequests);

		ad.InterstitialAd();
		Fresh.Frames(2);
		Assert.Equal((1, 1), (AndroidAds.instance.interstitialLoadRequests, AndroidAds.instance.interstitialShowRequests));
		Assert.False(ad.InterstitialDone);
		AndroidAds.instance.dispatch("on_interstitial_ad_closed");
		Fresh.Frames(1);
		Assert.True(ad.InterstitialDone);
	}

	// Rule: the sizes come from the model of the largest width not above the screen's (1080 takes the 1024
	// iPad's); below every model, the smallest; past the last, the last.
	[Fact]
	public void ModelIsChosenByWidth()
	{
		foreach (int[] w in new[] { new[] { 1080, 35, 40 }, new[] { 1334, 45, 55 }, new[] { 2560, 75, 85 }, new[] { 30, 12, 33 }, new[] { 20000, 72, 95 } })
		{
			Fresh.Launch();
			Screen.width = w[0];
			Fresh.Frames(3);
			Assert.Equal(w[1], GameObject.Find("Easy").GetComponentInChildren<UILabel>().fontSize);
			Assert.Equal(w[2], GameObject.Find("btn00").GetComponentInChildren<UILabel>().fontSize);
		}
	}
}
