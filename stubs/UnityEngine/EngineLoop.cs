// Stand-in for Unity's player loop: the scene's objects, the messages sent to scripts, frames, level loads and plain physics.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<GameObject> building;
		static HashSet<Collider> touching = new HashSet<Collider>();
		// Each body's collider with the boxes that it touches.
		static HashSet<KeyValuePair<Collider, BoxCollider>> contacts = new HashSet<KeyValuePair<Collider, BoxCollider>>();
		internal static string pending;

		// Set by the host: builds the scene of that name and answers false when it has none.
		public static Func<string, bool> sceneBuilder;
		// Length of one frame in seconds.
		public static float step = 1f / 30f;
		public static bool quit;
		public static string level = "";
		// Exceptions that scripts threw, as Unity logs and survives them.
		public static List<Exception> errors = new List<Exception>();

		public static IEnumerable<GameObject> all { get { return objects.ToArray(); } }

		// Loads a level at once, as the first scene is loaded.
		public static bool Load(string name)
		{
			if (sceneBuilder == null) return false;
			// The old scene goes only once the new one is there: an unknown name changes nothing.
			var old = new List<GameObject>();
			foreach (GameObject go in objects)
				if (go.transform.parent == null && !go.kept) old.Add(go);
			var made = building = new List<GameObject>();
			bool ok;
			try { ok = sceneBuilder(name); }
			finally { building = null; }
			if (!ok)
			{
				Debug.Log("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return false;
			}
			foreach (GameObject go in old) destroy(go);
			level = name;
			Time.timeSinceLevelLoad = 0;
			foreach (GameObject go in made)
				if (go.activeInHierarchy && objects.Contains(go))
					foreach (Component c in go.components.ToArray()) awake(c);
			return true;
		}

		// Takes a tree out of the scene, as a prefab that is only instantiated.
		public static GameObject Prefab(GameObject root)
		{
			foreach (Transform t in root.transform.children) Prefab(t.gameObject);
			objects.Remove(root);
			return root;
		}

		public static void Frame()
		{
			Time.deltaTime = Time.smoothDeltaTime = step;
			Time.realtimeSinceStartup += step;
			Time.timeSinceLevelLoad += step;
			StartNew();
			physics();
			foreach (Component c in live())
				if (c.started) call(c, "Update", null);
			GUI.begin();
			foreach (Component c in live())
				if (c.started) call(c, "OnGUI", null);
			GUI.end();
			if (pending != null)
			{
				string name = pending;
				pending = null;
				Load(name);
			}
		}

		// Start for the scripts that have not had it: before their first Update, and before input reaches them.
		public static void StartNew()
		{
			foreach (Component c in live())
				if (!c.started)
				{
					c.started = true;
					call(c, "Start", null);
				}
		}

		// Scripts of active objects that are enabled.
		static List<Component> live()
		{
			var list = new List<Component>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (!c.destroyed && c is MonoBehaviour && ((Behaviour)c).enabled) list.Add(c);
			return list;
		}

		// An object has come into the scene: Awake its scripts, now or when the scene is built.
		internal static void entered(GameObject go)
		{
			if (building != null)
			{
				if (!building.Contains(go)) building.Add(go);
				return;
			}
			if (!go.activeInHierarchy || !objects.Contains(go)) return;
			foreach (Component c in go.components.ToArray()) awake(c);
			foreach (Transform t in go.transform.children.ToArray()) entered(t.gameObject);
		}

		internal static void awake(Component c)
		{
			if (building != null)
			{
				if (!building.Contains(c.gameObject)) building.Add(c.gameObject);
				return;
			}
			if (c.awoken) return;
			c.awoken = true;
			call(c, "Awake", null);
		}

		internal static void destroy(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			var go = o as GameObject;
			if (go == null)
			{
				o.destroyed = true;
				call((Component)o, "OnDestroy", null);
				return;
			}
			foreach (Transform t in go.transform.children.ToArray()) destroy(t.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				if (c.awoken) call(c, "OnDestroy", null);
				c.destroyed = true;
			}
			go.transform.setparent(null);
			objects.Remove(go);
		}

		// Calls a message by name, whatever its access and on whichever class of the script it is declared.
		internal static void call(Component c, string name, object arg)
		{
			int n = arg == null ? 0 : 1;
			string key = c.GetType().FullName + ":" + name + n;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length <= 1 && (n == 1 || mi.GetParameters().Length == 0)) { m = mi; break; }
				methods[key] = m;
			}
			if (m == null) return;
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
			catch (TargetInvocationException e)
			{
				errors.Add(e.InnerException);
				Debug.Log(e.InnerException.ToString());
			}
		}

		// Plain physics: bodies move by their velocity and stop at the solid boxes; triggers are boxes of the root objects.
		static void physics()
		{
			var boxes = new List<BoxCollider>();
			foreach (GameObject go in objects)
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box != null && box.enabled && !box.isTrigger && go.activeInHierarchy) boxes.Add(box);
			}
			var met = new HashSet<KeyValuePair<Collider, BoxCollider>>();
			var now = new HashSet<Collider>();
			foreach (GameObject go in objects.ToArray())
			{
				var body = go.GetComponent<Rigidbody>();
				if (body == null || !go.activeInHierarchy) continue;
				Collider mine = go.GetComponent<Collider>();
				move(body, mine, boxes, met);
				foreach (GameObject other in objects.ToArray())
				{
					Collider trig = other.GetComponent<Collider>();
					if (other == go || other.transform.parent != null || trig == null || !trig.isTrigger || !trig.enabled || !other.activeInHierarchy) continue;
					if (!trig.contains(go.transform.position)) continue;
					now.Add(trig);
					string msg = touching.Contains(trig) ? "OnTriggerStay" : "OnTriggerEnter";
					go.SendMessage(msg, trig);
					if (mine != null) other.SendMessage(msg, mine);
				}
			}
			foreach (Collider c in touching)
				if (!now.Contains(c) && c != null)
					foreach (GameObject go in objects.ToArray())
						if (go.GetComponent<Rigidbody>() != null) go.SendMessage("OnTriggerExit", c);
			touching = now;
			// A contact that ended this frame.
			foreach (var c in contacts)
				if (!met.Contains(c) && c.Key != null && c.Value != null)
				{
					var v = c.Key.GetComponent<Rigidbody>().velocity;
					c.Key.SendMessage("OnCollisionExit", new Collision(c.Value.gameObject, v));
					c.Value.SendMessage("OnCollisionExit", new Collision(c.Key.gameObject, v));
				}
			contacts = met;
		}

		// A body's collider is a sphere half its world x scale across. It moves in steps of at most a quarter of
		// its width, so it can't pass a wall; from each box that it enters it is pushed out along the contact
		// normal and loses the velocity that goes into the box. A new contact sends OnCollisionEnter to both.
		static void move(Rigidbody body, Collider mine, List<BoxCollider> boxes, HashSet<KeyValuePair<Collider, BoxCollider>> met)
		{
			Transform t = body.transform;
			float r = Math.Abs(t.lossyScale.x) / 2;
			bool solid = mine != null && mine.enabled && !mine.isTrigger && r > 0;
			int n = solid ? Math.Max(1, (int)Math.Ceiling(body.velocity.magnitude * step / (r / 2))) : 1;
			for (int i = 0; i < n; i++)
			{
				t.position = t.position + body.velocity * (step / n);
				if (!solid) continue;
				foreach (BoxCollider box in boxes)
				{
					Vector3 normal;
					float depth;
					if (box.gameObject == body.gameObject || !box.touch(t.position, r, out normal, out depth)) continue;
					var key = new KeyValuePair<Collider, BoxCollider>(mine, box);
					Vector3 v = body.velocity;
					if (depth > 0)
					{
						t.position = t.position + normal * depth;
						float into = v.x * normal.x + v.y * normal.y + v.z * normal.z;
						if (into < 0) body.velocity = v - normal * into;
					}
					if (met.Add(key) && !contacts.Contains(key))
					{
						body.SendMessage("OnCollisionEnter", new Collision(box.gameObject, v));
						box.SendMessage("OnCollisionEnter", new Collision(body.gameObject, v));
					}
				}
			}
		}
	}

	public static class Time
	{
		public static float realtimeSinceStartup { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Application
	{
		// The free edition's identifier: never the full one.
		public static string bundleIdentifier = "com.example.maze.free";
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get { return EngineLoop.level; } }
		public static void LoadLevel(string name) { EngineLoop.pending = name; }
		public static void Quit() { EngineLoop.quit = true; }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum ScreenOrientation { Portrait, LandscapeLeft }
	public enum RuntimePlatform { Android, IPhonePlayer }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public static class Input
	{
		public static Vector3 acceleration;
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static float GetAxis(string name)
		{
			float v;
			return axes.TryGetValue(name, out v) ? v : 0;
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Android phone";
	}

	public static class Debug
	{
		// Where log lines go; null keeps them only in lines.
		public static System.IO.TextWriter output = Console.Error;
		public static List<string> lines = new List<string>();

		public static void Log(object message)
		{
			string s = message == null ? "Null" : message.ToString();
			lines.Add(s);
			if (output != null) output.WriteLine(s);
		}
	}

	public static class GUI
	{
		public static GUISkin skin;
		// The caption the host clicks; it answers once, in the next OnGUI.
		public static string click;
		public static List<string> buttons = new List<string>();
		public static List<string> labels = new List<string>();
		static List<string> drawn, written;

		internal static void begin() { drawn = new List<string>(); written = new List<string>(); }
		internal static void end() { buttons = drawn; labels = written; }

		public static bool Button(Rect r, string caption)
		{
			(drawn ?? buttons).Add(caption);
			if (click != caption) return false;
			click = null;
			return true;
		}

		public static void Label(Rect r, string text) { (written ?? labels).Add(text); }
	}

	public static class PlayerPrefs
	{
		// When the host names a file, values are kept there too, so they survive a restart.
		public static string file;
		static Dictionary<string, string> values;

		static Dictionary<string, string> all()
		{
			if (values == null)
			{
				values = new Dictionary<string, string>();
				if (file != null && System.IO.File.Exists(file))
					values = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(file));
			}
			return values;
		}

		public static bool HasKey(string key) { return all().ContainsKey(key); }

		public static string GetString(string key)
		{
			string v;
			return all().TryGetValue(key, out v) ? v : "";
		}

		public static void SetString(string key, string value)
		{
			all()[key] = value;
			if (file != null) System.IO.File.WriteAllText(file, System.Text.Json.JsonSerializer.Serialize(values));
		}
	}
}
