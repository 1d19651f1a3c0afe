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
			case "loader": Make.Add<loader>(Make.Obj("loader")); return true;
			case "MainLevel": MainLevelScene.Build(); return true;
			case "Menu": Make.Add<Menu>(Make.Obj("Menu")); return true;
			}
			return false;
		}

		public static void Wait(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / EngineLoop.step) && !EngineLoop.quit; i++)
				EngineLoop.Frame();
		}

		// An NGUI button: active, its collider on; pressed, released and clicked. Else an IMGUI button of that caption.
		public static bool Click(string name)
		{
			EngineLoop.StartNew();
			GameObject go = GameObject.Find(name);
			Collider col = go == null ? null : go.GetComponent<Collider>();
			if (col != null && col.enabled)
			{
				var menu = go.GetComponent<MenuBtnClick>();
				var level = go.GetComponent<LevelBtnClick>();
				var wired = go.GetComponent<Wired>();
				if (menu != null) { menu.OnPressOnExt(); menu.OnPressOffExt(); menu.OnClickExt(); }
				else if (level != null) { level.OnPressOnExt(); level.OnPressOffExt(); level.OnClickExt(); }
				else if (wired != null) wired.onClick();
				else return false;
				EngineLoop.Frame();
				return true;
			}
			if (!GUI.buttons.Contains(name)) return false;
			GUI.click = name;
			EngineLoop.Frame();
			return true;
		}

		public static string Run(string line)
		{
			string[] w = line.Trim().Split(' ', 2);
			switch (w[0])
			{
			case "click": if (!Click(w.Length > 1 ? w[1] : "")) return "no button " + (w.Length > 1 ? w[1] : ""); break;
			case "tilt":
				string[] xy = w[1].Split(' ');
				Input.acceleration = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
				EngineLoop.Frame();
				break;
			case "wait": Wait(float.Parse(w[1])); break;
			case "quit": EngineLoop.quit = true; return "";
			case "": break;
			default: return "unknown command " + w[0];
			}
			return Shown();
		}

		// The screen: the level, the visible labels and the IMGUI buttons of the last frame.
		public static string Shown()
		{
			var s = new StringBuilder("level " + EngineLoop.level + "\n");
			foreach (GameObject go in EngineLoop.all)
			{
				if (!go.activeInHierarchy) continue;
				UILabel l = go.GetComponent<UILabel>();
				if (l != null && l.enabled && l.alpha > 0 && l.text != "") s.Append("label " + go.name + ": " + l.text.Replace("\n", "\\n") + "\n");
			}
			foreach (string l in GUI.labels) s.Append("text " + l + "\n");
			foreach (string b in GUI.buttons) s.Append("button " + b + "\n");
			if (AN_PoupsProxy.lastTitle != null) s.Append("popup " + AN_PoupsProxy.lastTitle + ": " + AN_PoupsProxy.lastMessage + "\n");
			return s.ToString();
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
