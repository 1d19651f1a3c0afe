// The maze scenes Lab{X}x{Y}: the camera, Control with its prefabs and baker, the level manager with its NGUI timer, dialogs and buttons;
// and the picture boards MkTexture and DesignPhoto, with the same prefabs.
using System;
using UnityEngine;

namespace MazeHost
{
	public static class LabScene
	{
		// The menu's grid of mazes by tier and place, as LevelManagerNgui maps them to scenes.
		static string[][] grid = {
			new[] { "Lab6x9", "Lab8x12" },
			new[] { "Lab11x17", "Lab14x21", "Lab17x26" },
			new[] { "Lab20x30", "Lab22x33", "Lab24x36", "Lab26x39", "Lab28x42" } };

		// One builder for every maze: the older Menu's mazes off the grid count as tier 0, place 0.
		public static void Build(int x, int y, string name)
		{
			int tier = 0, place = 0, index = 0;
			for (int t = 0; t < grid.Length; t++)
				for (int p = 0; p < grid[t].Length; p++)
					if (grid[t][p] == name) { tier = t; place = p; }
			for (int t = 0; t < tier; t++) index += LevelManagerNgui.maxSubLevels[t];
			int time = LevelManagerNgui.LevelTime[index + place];
			int flash = Math.Max(5, time / 50 * 10);

			Make.Add<Camera>(Make.Obj("Main Camera"));
			// Control first, so the timer's Update follows the Newgame that starts it.
			GameObject cgo = Make.Obj("Control");
			Control control = Make.Add<Control>(cgo);
			Make.Add<GamePlay>(cgo);
			GameObject lmGo = Make.Obj("LevelManager");
			LevelManager lm = Make.Add<LevelManager>(lmGo);

			// The NGUI root: the menu button, the timer, the win label, the dialogs and the banner placeholder.
			// It stands apart from the board, as in the UI camera's space, so no button's collider meets the ball.
			GameObject root = Make.Obj("UI Root", null, 0, 1000);
			Make.Add<UIRoot>(root);
			lm.Buttons = root;
			lm.Menu = Wire("Menu", root, lm.MenuDialog);
			// The background carousel's buttons.
			Wire("ForceLeft", root, lm.ForceLeft, 400, -300);
			Wire("ForceRight", root, lm.ForceRight, 500, -300);
			Wire("ForceDown", root, lm.ForceDown, 600, -300);

			GameObject loose = lm.LooseDialog = Make.Obj("LooseDialog", root);
			lm.ButtonRetry = Button("retry", loose, lmGo, "Retry");
			lm.ButtonMenu = Button("menu", loose, lmGo, "Menu");
			lm.ButtonContinue = Button("continue", loose, lmGo, "Continue");
			lm.ButtonStore = Button("store", loose, lmGo, "Store");

			GameObject[] a = Store("StoreDialog_a", root, lmGo, false);
			lm.StoreDialog_a = a[0]; lm.StoreAd_a = a[1]; lm.StoreTm_a = a[2]; lm.StoreAll_a = a[3]; lm.StoreClose_a = a[4];
			GameObject[] i = Store("StoreDialog_i", root, lmGo, true);
			lm.StoreDialog_i = i[0]; lm.StoreAd_i = i[1]; lm.StoreTm_i = i[2]; lm.StoreAll_i = i[3]; lm.StoreClose_i = i[4]; lm.StoreRestore_i = i[5];
			// The set of the other platform stays hidden (Newgame hides only the chosen one).
			(AdMobClass.GetPlatform() == "IPHONE" ? a[0] : i[0]).SetActive(false);

			GameObject timer = Make.Obj("Timer", root);
			TimerNgui tn = Make.Add<TimerNgui>(timer);
			tn.Label = Make.Label("Time", timer, "").gameObject;
			Tween<TweenAlpha>(tn.Label, UITweener.Style.PingPong, 0.5f).to = 0.2f;
			tn.LabelWinLoose = Make.Label("WinLoose", timer, "").gameObject;
			Tween<TweenTransform>(tn.LabelWinLoose, UITweener.Style.Once, 2f);
			Tween<TweenAlpha>(tn.LabelWinLoose, UITweener.Style.Once, 2f).to = 0.2f;
			tn.LabelWinLooseTo = Make.Obj("WinLooseTo", root);
			tn.LooseDialog = loose;
			tn.Buttoms = root;

			UILabel won = Make.Label("WinLabel", root, "YOU WIN!");
			won.enabled = false;
			lm.WiningLabel = won.gameObject;
			TweenScale grow = Tween<TweenScale>(won.gameObject, UITweener.Style.Once, 0.5f);
			grow.from = new Vector3(0.1f, 0.1f, 1);
			grow.AddOnFinished(lm.callbackWiningLabel);
			TweenAlpha fade = Tween<TweenAlpha>(won.gameObject, UITweener.Style.Once, 0.5f);
			fade.to = 0.2f;
			fade.AddOnFinished(lm.callbackWiningLabelAlpha);
			Make.Add<UISprite>(Make.Obj("Sprite", root));

			GameObject ad = Make.Obj("AdMob");
			Make.Add<AdMobTrue>(ad).darkBackground = new Texture();
			GameObject bg = Make.Obj("bckgrnd");
			Make.Add<recycle>(bg);
			foreach (string s in new[] { "BackGround", "BackGround1" })
				Make.Add<UISprite>(Make.Obj(s, bg));

			lm.Timer = control.Timer = timer;
			lm.AdMobGO = control.AdMobGO = ad;
			lm.AdEnable = control.AdEnable = true;
			lm.timeAll = control.timeAll = time;
			lm.timeFlash = control.timeFlash = flash;
			control.xd = x;
			control.yd = y;
			control.level = name;
			control.Mainlevel = tier;
			control.Sublevel = place;

			// The baker stays in the scene: Control bakes into it, never instantiates it.
			control.Baker = Make.Obj("Baker");
			GameObject mb = Make.Obj("MBaker", control.Baker);
			Make.Add<MBaker>(mb).materials = Mats("wall");
			Make.Add<MeshFilter>(mb);
			Make.Add<Renderer>(mb);

			// The prefabs that Control instantiates.
			control.Base = Cell<Cell>();
			control.Floor = Floor();
			control.Ball = Ball();
			control.Win = Goal("Win");
			control.Winold = Goal("Winold");
		}

		// The texture board: MkTextureControl with the maze's cell, floor and ball, and its floor texture.
		public static void BuildTexture()
		{
			MkTextureControl t = Make.Add<MkTextureControl>(Make.Obj("MkTexture"));
			t.Base = Cell<Cell>();
			t.Floor = Floor();
			t.Ball = Ball();
			t.mat = new Material { name = "texture" };
		}

		// The design photo board: DesignPhotoControl with a cell that is a DesignPhotoCell, and the maze's other prefabs.
		public static void BuildDesignPhoto()
		{
			DesignPhotoControl d = Make.Add<DesignPhotoControl>(Make.Obj("DesignPhoto"));
			d.Base = Cell<DesignPhotoCell>();
			d.Floor = Floor();
			d.Ball = Ball();
			d.Win = Goal("Win");
			d.Winold = Goal("Winold");
		}

		// A cell prefab: its plane and the two walls.
		static GameObject Cell<T>() where T : DesignPhotoCell
		{
			Mesh quad = Quad();
			GameObject cell = Make.Obj("Cell");
			T c = Make.Add<T>(cell);
			c.plane = Make.Obj("plane", cell);
			c.plane.SetActive(false);
			// Cells stand turned by 180 degrees: WoodL closes the cell's side of higher x, WoodT its side of lower z.
			c.WoodL = Wall("WoodL", cell, -0.5f, 0, quad);
			c.WoodT = Wall("WoodT", cell, 0, 0.5f, quad);
			return EngineLoop.Prefab(cell);
		}

		static GameObject Floor()
		{
			GameObject floor = Make.Obj("Floor");
			Floor f = Make.Add<Floor>(floor);
			f.plane = Make.Obj("plane", floor);
			Make.Add<Renderer>(f.plane);
			f.materials = Mats("floor");
			return EngineLoop.Prefab(floor);
		}

		static GameObject Ball()
		{
			GameObject ball = Make.Obj("Ball");
			ball.tag = "Player";
			Player pl = Make.Add<Player>(ball);
			Make.Add<Rigidbody>(ball);
			Make.Add<Collider>(ball);
			Make.Add<AudioSource>(ball);
			Make.Add<Renderer>(ball);
			pl.materials = Mats("ball");
			// Any speed: the boards scale it to the ball's size.
			pl.speed = 1000;
			pl.mesh = Make.Obj("mesh", ball);
			Make.Add<Renderer>(pl.mesh);
			pl.audioHitHole = new AudioClip { name = "hole" };
			pl.audioHitWall = new AudioClip { name = "wall" };
			return EngineLoop.Prefab(ball);
		}

		// A button of the scene, its click event wired in the editor.
		static GameObject Wire(string name, GameObject parent, Action onClick, float x = 0, float y = 0)
		{
			GameObject b = Make.Obj(name, parent, x, y);
			Make.Add<BoxCollider>(b);
			Make.Add<UISprite>(b);
			Make.Add<Wired>(b).onClick = onClick;
			return b;
		}

		// A button of the level manager with its caption.
		static GameObject Button(string name, GameObject parent, GameObject lm, string text)
		{
			GameObject b = Make.Button(name, parent, lm);
			Make.Add<UILabel>(b).text = text;
			return b;
		}

		// A store dialog: the dialog, then storead, storetm, storeall, storeclose and, in the iPhone set, storerestore.
		static GameObject[] Store(string name, GameObject parent, GameObject lm, bool restore)
		{
			GameObject d = Make.Obj(name, parent);
			Make.Label("StoreTitle", d, "maze store");
			string[] names = restore ? new[] { "storead", "storetm", "storeall", "storeclose", "storerestore" } : new[] { "storead", "storetm", "storeall", "storeclose" };
			var r = new GameObject[names.Length + 1];
			r[0] = d;
			for (int k = 0; k < names.Length; k++)
			{
				r[k + 1] = Button(names[k], d, lm, "");
				// Items pulse while bought; the first one also blinks while the store connects.
				if (names[k] != "storeclose") Tween<TweenColor>(r[k + 1], UITweener.Style.PingPong, 0.5f).to = new Color(0, 1, 0, 1);
				if (k == 0) Tween<TweenAlpha>(r[k + 1], UITweener.Style.PingPong, 0.5f).to = 0.3f;
			}
			return r;
		}

		// A tween that waits, off, until the code plays it.
		static T Tween<T>(GameObject go, UITweener.Style style, float duration) where T : UITweener
		{
			T t = Make.Add<T>(go);
			t.style = style;
			t.duration = duration;
			t.enabled = false;
			return t;
		}

		// A wall of a cell: its Wood and the plane that is drawn (and baked).
		static GameObject Wall(string name, GameObject cell, float x, float z, Mesh quad)
		{
			GameObject w = Make.Obj(name, cell, x, 0, z);
			BoxCollider box = Make.Add<BoxCollider>(w);
			Wood wood = Make.Add<Wood>(w);
			wood.left = name == "WoodL";
			// A thin slab along the side that it closes, as tall as the goal's box.
			box.size = wood.left ? new Vector3(0.1f, 3, 1) : new Vector3(1, 3, 0.1f);
			wood.materials = Mats("wall");
			wood.plane = Make.Obj("Plane", w);
			if (wood.left) wood.plane.transform.localRotation = Quaternion.Euler(0, 90, 0);
			Make.Add<MeshFilter>(wood.plane).mesh = quad;
			Make.Add<Renderer>(wood.plane);
			return w;
		}

		static GameObject Goal(string name)
		{
			GameObject g = Make.Obj(name);
			g.tag = "Win";
			BoxCollider box = Make.Add<BoxCollider>(g);
			box.isTrigger = true;
			// Tall enough to hold a ball put back at y 1 off the edge: no gravity here brings it down.
			box.size = new Vector3(1, 3, 1);
			return EngineLoop.Prefab(g);
		}

		// The eight material sets that the menu shuffles, blank.
		static Material[] Mats(string name)
		{
			var m = new Material[8];
			for (int k = 0; k < m.Length; k++) m[k] = new Material { name = name + k };
			return m;
		}

		// A unit quad standing in its x-y plane, as Unity's.
		static Mesh Quad()
		{
			var m = new Mesh();
			m.vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
			m.triangles = new[] { 0, 3, 1, 3, 0, 2 };
			return m;
		}
	}
}
