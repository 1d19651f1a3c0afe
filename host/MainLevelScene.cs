// The MainLevel scene: the NGUI menu of LevelManagerNgui, its tiers, maze grid, dialogs and stores.
using UnityEngine;

namespace MazeHost
{
	public static class MainLevelScene
	{
		public static void Build()
		{
			GameObject m = Make.Obj("LevelManagerNgui");
			LevelManagerNgui lm = Make.Add<LevelManagerNgui>(m);
			lm.AdMobGO = Make.Obj("AdMob");
			Make.Add<AdMobTrue>(lm.AdMobGO);
			Make.Add<AdMobPluginDebug>(lm.AdMobGO);

			// The NGUI root, scaled as UIRoot scales it: one UI unit is one screen pixel.
			GameObject root = lm.MainRoot = Make.Obj("UI Buttons");
			Make.Add<UIRoot>(root).manualHeight = Screen.height;
			root.transform.localScale = new Vector3(2f / Screen.height, 2f / Screen.height, 1);
			lm.MainBckGnd = Sprite("MainBckGnd", root);
			lm.SubBckGnd = Sprite("SubBckGnd", root);
			lm.SubBckGnd.SetActive(false);
			lm.MainPlace = Make.Obj("MainPlace", root);
			lm.MainParking = Make.Obj("MainParking", root, -3000);
			lm.SubParking = Make.Obj("SubParking", root, 3000);
			lm.LoadingPlace = Make.Obj("LoadingPlace", root);
			// The place of the maze's menu button, measured by Update for the maze's free zone.
			UISprite menu = Sprite("Menu", root).GetComponent<UISprite>();
			menu.width = menu.height = 128;

			// Tiers: button, caption, background ("fone") and lock.
			GameObject main = lm.MainMenu = Make.Obj("MainMenu", root);
			string[] tiers = { "Easy", "Medium", "Hard" };
			var fones = new GameObject[3];
			lm.Mainlocking = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject t = Make.Button(tiers[i], main, m, (i - 1) * 320, 100);
				Make.Add<UIButton>(t);
				Make.Label("Label", t, tiers[i]);
				fones[i] = Sprite("fone", t);
				lm.Mainlocking[i] = Sprite("Lock", t);
			}
			lm.EasyFone = fones[0];
			lm.MediumFone = fones[1];
			lm.HardFone = fones[2];
			// The first-time panel has one exit; the other has new game and exit.
			lm.NewExit = Make.Obj("NewExit", main);
			lm.oneway = Make.Obj("oneway", lm.NewExit);
			lm.MainExitOne = Make.Button("btnexitmainone", lm.oneway, m, 0, -200);
			lm.twoway = Make.Obj("twoway", lm.NewExit);
			lm.MainNewGame = Make.Button("btnnewgame", lm.twoway, m, -200, -200);
			lm.MainExit = Make.Button("btnexitmain", lm.twoway, m, 200, -200);

			// The maze grid, parked to the right until a tier is chosen.
			GameObject sub = lm.SubMenu = Make.Obj("SubMenu", root, 3000);
			Make.Button("btnback", sub, m, -500, 280);
			lm.btn_container = Make.Obj("btn_container", sub);
			Make.Add<UIWidget>(lm.btn_container);
			for (int r = 0; r < 2; r++)
				for (int c = 0; c < 3; c++)
					Cell(lm.btn_container, m, r, c);

			// Replay, new game and exit dialogs, closed.
			lm.Dialog = Closed("Dialog", root);
			lm.DialogYes = Make.Button("btnyes", lm.Dialog, m, -150);
			lm.DialogNo = Make.Button("btnno", lm.Dialog, m, 150);
			lm.dialogStore = Make.Button("btndialogstore", lm.Dialog, m, 0, -150);
			lm.NewGameDialog = Closed("NewGameDialog", root);
			lm.NewGameYes = Make.Button("btnnewgameyes", lm.NewGameDialog, m, -150);
			lm.NewGameNo = Make.Button("btnnewgameno", lm.NewGameDialog, m, 150);
			lm.NewGameStore = Make.Button("btnnewgamestore", lm.NewGameDialog, m, 0, -150);
			lm.ExitDialog = Closed("ExitDialog", root);
			lm.ExitYes = Make.Button("btnexityes", lm.ExitDialog, m, -150);
			lm.ExitNo = Make.Button("btnexitno", lm.ExitDialog, m, 150);
			lm.MainExitStore = Make.Button("btnexitstore", lm.ExitDialog, m, 0, -150);

			// Store dialogs: Android's and iPhone's (restore is always taken from the iPhone set).
			GameObject[] a = Store("StoreDialog_and", root, m);
			lm.StoreDialog_and = a[0]; lm.StoreAd_and = a[1]; lm.StoreTm_and = a[2]; lm.StoreAll_and = a[3]; lm.StoreClose_and = a[5];
			GameObject[] s = Store("StoreDialog_ios", root, m);
			lm.StoreDialog_ios = s[0]; lm.StoreAd_ios = s[1]; lm.StoreTm_ios = s[2]; lm.StoreAll_ios = s[3];
			lm.StoreRestore_ios = s[4]; lm.StoreClose_ios = s[5];
		}

		static GameObject Sprite(string name, GameObject parent, float x = 0, float y = 0)
		{
			GameObject go = Make.Obj(name, parent, x, y);
			Make.Add<UISprite>(go);
			return go;
		}

		static GameObject Closed(string name, GameObject parent)
		{
			GameObject go = Make.Obj(name, parent);
			go.SetActive(false);
			return go;
		}

		// A grid cell btnRC as LoadSubLevel and GoToLevel walk it: the clickable btnRCcld, its label,
		// the material background fonRC, the lock, and the copy btnRC_ (with fonRC_ and a label) that flies in.
		static void Cell(GameObject container, GameObject m, int r, int c)
		{
			string rc = r.ToString() + c;
			GameObject cell = Sprite("btn" + rc, container, (c - 1) * 240, (0.5f - r) * 240);
			UISprite size = cell.GetComponent<UISprite>();
			size.width = size.height = 200;
			// The clickable child takes the cell sprite's size for its collider.
			GameObject click = Make.Button("btn" + rc + "cld", cell, m);
			Make.Add<UIButton>(click);
			Make.Add<ColBoxResize>(click);
			Make.Label("Label", cell, "Cells");
			Sprite("fon" + rc, cell);
			Sprite("Lock", cell);
			GameObject copy = Sprite("btn" + rc + "_", cell);
			Tween<TweenAlpha>(copy).to = 0.4f;
			Sprite("fon" + rc + "_", copy);
			Make.Label("Label", copy, "").enabled = false;
		}

		// A tween that the code turns on and off by type: off, back and forth.
		static T Tween<T>(GameObject go) where T : UITweener
		{
			T t = Make.Add<T>(go);
			t.enabled = false;
			t.style = UITweener.Style.PingPong;
			return t;
		}

		// A closed store dialog: its title, then ad free, no time, all, restore and close, each a label button.
		static GameObject[] Store(string name, GameObject parent, GameObject m)
		{
			var g = new GameObject[6];
			g[0] = Closed(name, parent);
			Make.Label("Title", g[0], "maze store");
			string[] items = { "btnstoread", "btnstoretm", "btnstoreall", "btnstorerestore", "btnstoreclose" };
			for (int i = 0; i < items.Length; i++)
			{
				GameObject b = g[i + 1] = Make.Obj(items[i], g[0], 0, 150 - i * 80);
				Make.Add<BoxCollider>(b);
				Make.Add<UILabel>(b);
				Make.Add<MenuBtnClick>(b).Level_Manager = m;
				if (i < 4)
				{
					Tween<TweenAlpha>(b).to = 0.3f;
					Tween<TweenColor>(b).to = new Color(0f, 1f, 0f, 1f);
				}
			}
			return g;
		}
	}
}
