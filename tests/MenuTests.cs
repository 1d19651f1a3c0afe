using System.IO;
using AndroidAds = SA_Singleton<AndroidAdMobController>;
using CodeStage.AntiCheat.ObscuredTypes;
using MazeHost;
using UnityEngine;
using Xunit;

// The menu starts, a tier opens its grid, a maze is entered.
public class MenuTests
{
	static LevelManagerNgui Menu() { return Fresh.Find<LevelManagerNgui>("LevelManagerNgui"); }

	static UILabel CellLabel(string cell) { return GameObject.Find(cell).transform.FindChild("Label").GetComponent<UILabel>(); }

	// Loader, then the menu; tiers locked but Easy; the first-time panel; the material order kept on a second start.
	[Fact]
	public void StartShowsTheMenu()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "menutests-prefs.json");
		File.Delete(prefs);
		Fresh.Launch();
		PlayerPrefs.file = prefs;
		Fresh.Frames(3);
		Assert.Equal("MainLevel", EngineLoop.level);
		LevelManagerNgui lm = Menu();
		Assert.Equal(new[] { false, true, true }, System.Array.ConvertAll(lm.Mainlocking, l => l.activeSelf));
		Assert.True(Fresh.Find<UIButton>("Easy").enabled);
		Assert.False(Fresh.Find<UIButton>("Medium").enabled);
		Assert.False(Fresh.Find<UIButton>("Hard").enabled);
		Assert.True(lm.oneway.activeSelf);
		Assert.False(lm.twoway.activeSelf);
		string saved = ObscuredPrefs.GetString("Matirials");
		Assert.NotEqual("", saved);
		int[] order = GamePlay.NomMaterials;
		Assert.Equal(10, order.Length);

		// The game starts again on the same phone: the order is read back, not shuffled anew.
		Fresh.Launch();
		PlayerPrefs.file = prefs;
		Fresh.Frames(3);
		Assert.Equal(saved, ObscuredPrefs.GetString("Matirials"));
		Assert.Equal(order, GamePlay.NomMaterials);
		File.Delete(prefs);
	}

	// A locked tier can't be pressed; Easy shows its open and locked mazes; btnback returns.
	[Fact]
	public void TierOpensItsGrid()
	{
		Fresh.Launch();
		Fresh.Frames(3);
		LevelManagerNgui lm = Menu();
		// A locked tier's button is off: it can't be pressed.
		Assert.False(Game.Click("Medium"));
		Assert.DoesNotContain("button Medium", Game.Shown());
		Assert.Equal(ChooseLevel.Level, LevelManagerNgui.currentChoose);
		Assert.True(lm.MainMenu.transform.position == lm.MainPlace.transform.position);

		Game.Click("Easy");
		Game.Wait(1);
		Assert.Equal(ChooseLevel.SubLevel, LevelManagerNgui.currentChoose);
		Assert.True(lm.SubMenu.transform.position == lm.MainPlace.transform.position);
		Assert.Equal("6x9\nCells", CellLabel("btn00").text);
		Assert.Equal("8x12\nCells", CellLabel("btn01").text);
		Assert.Null(GameObject.Find("btn02"));
		Assert.Null(GameObject.Find("btn10"));
		Assert.False(GameObject.Find("btn00").transform.FindChild("Lock").gameObject.activeSelf);
		Assert.True(GameObject.Find("btn01").transform.FindChild("Lock").gameObject.activeSelf);
		Assert.True(Fresh.Find<BoxCollider>("btn00cld").enabled);
		Assert.False(Game.Click("btn01cld"));

		Assert.True(Game.Click("btnback"));
		Game.Wait(1);
		Assert.Equal(ChooseLevel.Level, LevelManagerNgui.currentChoose);
		Assert.True(lm.MainMenu.transform.position == lm.MainPlace.transform.position);
		Assert.True(lm.SubMenu.transform.position == lm.SubParking.transform.position);
	}

	// An open cell flies in ("loading") and its maze loads.
	[Fact]
	public void CellEntersItsMaze()
	{
		Fresh.Launch();
		Fresh.Frames(3);
		Game.Click("Easy");
		Game.Wait(1);
		Assert.True(Game.Click("btn00cld"));
		Assert.Equal("loading", GameObject.Find("btn00_").GetComponentInChildren<UILabel>().text);
		Game.Wait(0.9f);
		Assert.Equal("MainLevel", EngineLoop.level);
		Game.Wait(0.2f);
		Assert.Equal("Lab6x9", EngineLoop.level);
	}

	// With progress past Easy, entering a Medium maze asks for an interstitial; nothing answers,
	// so the maze loads once the ad has timed out (3 s).
	[Fact]
	public void MazeLoadsAfterTheAdTimesOut()
	{
		Fresh.MenuWith("2,1,0");
		Game.Click("Medium");
		Game.Wait(1);
		Game.Click("btn00cld");
		Game.Wait(3.5f);
		Assert.Equal(1, AndroidAds.instance.interstitialLoadRequests);
		Assert.Equal("MainLevel", EngineLoop.level);
		Game.Wait(1);
		Assert.Equal("Lab11x17", EngineLoop.level);
	}
}
