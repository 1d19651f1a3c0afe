// The host: does the engine's part for the game's scripts: settings, scene builders, the frame loop and a player's commands.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace MazeHost
{
	public static class Game
	{
		// Sets the phone, the plugin settings and the scenes; prefs names the file that keeps progress, or null.
		public static void Setup(string prefs)
		{
			Screen.width = 1280;
			Screen.height = 720;
			AndroidNativeSettings.InAppProducts = new List<string> { "adfree", "timelimitfree", "alllimitsfree" };
			PlayerPrefs.file = prefs;
			EngineLoop.sceneBuilder = Build;
		}

		public static bool Build(string name)
		{
			Match m = Regex.Match(name, @"^Lab(\d+)x(\d+)$");
			if (m.Success) { LabScene.Build(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), name); return true; }
			switch (name)
			{
			case "loader":
				Make.Add<loader>(Make.Obj("loader"));
				// The splash: its NGUI root, fitted to the logo (a blank placeholder of its size).
				GameObject root = Make.Obj("UI Root");
				Make.Add<UIRoot>(root);
				GameObject logo = Make.Obj("Logo", root);
				Make.Add<UISprite>(logo).SetDimensions(1024, 512);
				Make.Add<FullScreenReSizer>(logo).UIroot = root;
				return true;
			case "MainLevel": MainLevelScene.Build(); return true;
			case "Menu": Make.Add<Menu>(Make.Obj("Menu")); return true;
			case "MkTexture": LabScene.BuildTexture(); return true;
			case "DesignPhoto": LabScene.BuildDesignPhoto(); return true;
			}
			return false;
		}

		public static void Wait(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / EngineLoop.step) && !EngineLoop.quit; i++)
				EngineLoop.Frame();
		}

		// An NGUI button that can be pressed now: pressed, released and clicked. Else an IMGUI button of that caption.
		public static bool Click(string name)
		{
			EngineLoop.StartNew();
			foreach (GameObject go in EngineLoop.all)
			{
				if (go.name != name || !Pressable(go)) continue;
				var menu = go.GetComponent<MenuBtnClick>();
				var level = go.GetComponent<LevelBtnClick>();
				if (menu != null) { menu.OnPressOnExt(); menu.OnPressOffExt(); menu.OnClickExt(); }
				else if (level != null) { level.OnPressOnExt(); level.OnPressOffExt(); level.OnClickExt(); }
				else go.GetComponent<Wired>().onClick();
				EngineLoop.Frame();
				return true;
			}
			if (!GUI.buttons.Contains(name)) return false;
			GUI.click = name;
			EngineLoop.Frame();
			return true;
		}

		// Whether a widget stands on the screen in its NGUI root's space (one unit a pixel); outside any root it does.
		static bool OnScreen(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.GetComponent<UIRoot>() != null)
				{
					Vector3 p = t.InverseTransformPoint(go.transform.position);
					return Math.Abs(p.x) <= Screen.width / 2f && Math.Abs(p.y) <= Screen.height / 2f;
				}
			return true;
		}

		// An NGUI button: active, on the screen, its collider on (and its UIButton, where it has one), with a click handler.
		static bool Pressable(GameObject go)
		{
			Collider col = go.GetComponent<Collider>();
			UIButton button = go.GetComponent<UIButton>();
			return go.activeInHierarchy && col != null && col.enabled && (button == null || button.enabled) && OnScreen(go)
				&& (go.GetComponent<MenuBtnClick>() != null || go.GetComponent<LevelBtnClick>() != null || go.GetComponent<Wired>() != null);
		}

		public static string Run(string line)
		{
			string[] w = line.Trim().Split(' ', 2);
			switch (w[0])
			{
			case "click": if (!Click(w.Length > 1 ? w[1] : "")) return "no button " + (w.Length > 1 ? w[1] : "") + "\n"; break;
			case "tilt":
				string[] xy = w[1].Split(' ');
				Input.acceleration = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
				EngineLoop.Frame();
				break;
			case "wait": Wait(float.Parse(w[1])); break;
			case "look": return Look();
			case "quit": EngineLoop.quit = true; return "";
			case "": break;
			default: return "unknown command " + w[0] + "\n";
			}
			return Shown();
		}

		// The screen: the level, the labels on it, the buttons that can be pressed, the IMGUI texts and buttons of the last frame.
		public static string Shown()
		{
			// What the screen shows is drawn after the new scripts' Start.
			EngineLoop.StartNew();
			var s = new StringBuilder("level " + EngineLoop.level + "\n");
			foreach (GameObject go in EngineLoop.all)
			{
				if (!go.activeInHierarchy || !OnScreen(go)) continue;
				UILabel l = go.GetComponent<UILabel>();
				if (l != null && l.enabled && l.alpha > 0 && l.text != "") s.Append("label " + go.name + ": " + l.text.Replace("\n", "\\n") + "\n");
			}
			foreach (GameObject go in EngineLoop.all)
				if (Pressable(go)) s.Append("button " + go.name + "\n");
			foreach (string l in GUI.labels) s.Append("text " + l + "\n");
			foreach (string b in GUI.buttons) s.Append("button " + b + "\n");
			if (AN_PoupsProxy.lastTitle != null) s.Append("popup " + AN_PoupsProxy.lastTitle + ": " + AN_PoupsProxy.lastMessage + "\n");
			return s.ToString();
		}

		// The board from above, x to the right and z up: + posts, | and - the active walls of the cells, o the ball, * the goal.
		public static string Look()
		{
			var cells = new List<DesignPhotoCell>();
			GameObject ball = null, goal = null;
			foreach (GameObject go in EngineLoop.all)
			{
				if (!go.activeInHierarchy) continue;
				DesignPhotoCell cell = go.GetComponent<DesignPhotoCell>();
				if (cell != null) cells.Add(cell);
				if (go.GetComponent<Player>() != null) ball = go;
				if (go.tag == "Win") goal = go;
			}
			if (cells.Count == 0) return "no board\n";
			// The boards span x -8.5..8.5 and z -5.5..5.5; a cell's scale is its size.
			Vector3 size = cells[0].transform.lossyScale;
			int cols = (int)Math.Round(17 / Math.Abs(size.x)), rows = (int)Math.Round(11 / Math.Abs(size.z));
			var grid = new char[2 * rows + 1][];
			for (int r = 0; r < grid.Length; r++)
			{
				grid[r] = new string(' ', 2 * cols + 1).ToCharArray();
				for (int c = 0; r % 2 == 0 && c < grid[r].Length; c += 2) grid[r][c] = '+';
			}
			// A place in cells from the board's left and top edges; walls stand on cell sides, objects in cells.
			Func<Vector3, Vector2> at = p => new Vector2((p.x + 8.5f) / 17 * cols, (5.5f - p.z) / 11 * rows);
			Action<Vector3, char> wall = (p, ch) => { Vector2 a = at(p); put(grid, (int)Math.Round(a.y * 2), (int)Math.Round(a.x * 2), ch); };
			Action<GameObject, char> thing = (go, ch) =>
			{
				if (go == null) return;
				Vector2 a = at(go.transform.position);
				put(grid, (int)Math.Floor(a.y) * 2 + 1, (int)Math.Floor(a.x) * 2 + 1, ch);
			};
			foreach (DesignPhotoCell c in cells)
			{
				if (c.WoodL.activeInHierarchy) wall(c.WoodL.transform.position, '|');
				if (c.WoodT.activeInHierarchy) wall(c.WoodT.transform.position, '-');
			}
			thing(goal, '*');
			thing(ball, 'o');
			var s = new StringBuilder();
			foreach (char[] line in grid) s.Append(new string(line) + "\n");
			return s.ToString();
		}

		static void put(char[][] grid, int r, int c, char ch)
		{
			if (r >= 0 && r < grid.Length && c >= 0 && c < grid[r].Length) grid[r][c] = ch;
		}

		static void Main(string[] args)
		{
			Setup("playerprefs.json");
			EngineLoop.Load(args.Length > 0 ? args[0] : "loader");
			EngineLoop.Frame();
			Console.Write(Shown());
			string line;
			while (!EngineLoop.quit && (line = Console.ReadLine()) != null)
				Console.Write(Run(line));
		}
	}

	// A button's click event as the editor wires it.
	public class Wired : MonoBehaviour
	{
		public Action onClick;
	}

	// Small helpers for building scenes in code.
	public static class Make
	{
		public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

		public static UILabel Label(string name, GameObject parent, string text)
		{
			UILabel l = Add<UILabel>(Obj(name, parent));
			l.text = text;
			return l;
		}

		// An NGUI button: its collider and the script that forwards its clicks to the manager.
		public static GameObject Button(string name, GameObject parent, GameObject manager, float x = 0, float y = 0)
		{
			GameObject b = Obj(name, parent, x, y);
			Add<BoxCollider>(b);
			Add<UISprite>(b);
			if (manager.GetComponent<LevelManager>() != null) Add<LevelBtnClick>(b).Level_Manager = manager;
			else Add<MenuBtnClick>(b).Level_Manager = manager;
			return b;
		}
	}
}
