// Stand-in for UnityEngine's object model: objects, components, behaviours, game objects and transforms.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		// Unity's null: a destroyed object compares equal to null.
		static bool dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return dead(a) || dead(b) ? dead(a) && dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original is Component ? ((Component)original).gameObject : (GameObject)original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = src.copy(null, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Value is Component && !(pair.Value is Transform)) ((Component)pair.Value).remap(map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			EngineLoop.entered(copy);
			return original is Component ? (Object)map[original] : copy;
		}

		/// <summary>
		/// Destroy and DestroyImmediate take the same path in this stub, while in Unity Destroy
		/// waits until after the current update loop and DestroyImmediate acts at once.
		/// </summary>
		public static void Destroy(Object o) { EngineLoop.destroy(o); }
		public static void DestroyImmediate(Object o) { EngineLoop.destroy(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component ? ((Component)o).gameObject : (GameObject)o;
			go.kept = true;
		}

		internal Object clone() { return (Object)MemberwiseClone(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string method, object arg) { go.SendMessage(method, arg); }

		// After a copy, fields that pointed inside the original tree point at the copies.
		internal void remap(Dictionary<object, object> map)
		{
			for (Type t = GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(this);
					if (v == null || f.Name == "go") continue;
					object to;
					if (map.TryGetValue(v, out to)) f.SetValue(this, to);
					else if (v is Object[])
					{
						var a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++)
							if (a.GetValue(i) != null && map.TryGetValue(a.GetValue(i), out to)) a.SetValue(to, i);
						f.SetValue(this, a);
					}
				}
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field in this stub, so setting it calls nothing, while Unity's enabled
		/// property runs OnEnable or OnDisable when it changes.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept;
		bool _active = true;
		Transform _transform;

		public string tag = "Untagged";
		public Transform transform { get { return _transform; } }

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.go = this;
			components.Add(_transform);
			EngineLoop.objects.Add(this);
		}

		public bool activeSelf { get { return _active; } }
		public bool active { get { return activeInHierarchy; } }
		public bool activeInHierarchy { get { return _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool on)
		{
			// Switching off here only clears the flag, while Unity also calls OnDisable on the
			// object's enabled behaviours.
			_active = on;
			if (on && activeInHierarchy) EngineLoop.entered(this);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.go = this;
			components.Add(c);
			if (activeInHierarchy) EngineLoop.awake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		// Inactive objects and their children are skipped, as Unity does.
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			collect(found);
			return found.ToArray();
		}

		void collect<T>(List<T> found)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components)
				if (c is T && !c.destroyed) found.Add((T)(object)c);
			foreach (Transform t in transform.children)
				t.gameObject.collect(found);
		}

		public void SendMessage(string method, object arg)
		{
			foreach (Component c in components.ToArray())
				EngineLoop.call(c, method, arg);
		}

		public static GameObject Find(string name)
		{
			// Names are matched whole in this stub, while Unity reads a name containing '/' as a
			// path down the hierarchy.
			foreach (GameObject go in EngineLoop.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		// A deep copy of this tree, recording each original against its copy.
		internal GameObject copy(Transform parent, Dictionary<object, object> map)
		{
			var c = new GameObject(name);
			map[this] = c;
			map[transform] = c.transform;
			c.tag = tag;
			c._active = _active;
			c.transform.setparent(parent);
			c.transform.localPosition = transform.localPosition;
			c.transform.localRotation = transform.localRotation;
			c.transform.localScale = transform.localScale;
			foreach (Component o in components)
			{
				if (o is Transform || o.destroyed) continue;
				// MemberwiseClone copies every field, private and unserialized ones too, while
				// Unity's Instantiate copies only serialized fields.
				var n = (Component)o.clone();
				n.go = c;
				n.awoken = n.started = false;
				c.components.Add(n);
				map[o] = n;
			}
			foreach (Transform t in transform.children)
				t.gameObject.copy(c.transform, map);
			return c;
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform _parent;

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				// As in Unity, the object keeps its place in the world.
				Vector3 p = position;
				Quaternion r = rotation;
				setparent(value);
				position = p;
				rotation = r;
			}
		}

		internal void setparent(Transform p)
		{
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int i) { return children[i]; }

		public Transform FindChild(string n)
		{
			foreach (Transform t in children)
				if (t.name == n) return t;
			return null;
		}

		public Vector3 TransformPoint(Vector3 v)
		{
			Vector3 p = localRotation * Vector3.Scale(localScale, v) + localPosition;
			return _parent == null ? p : _parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 p = (_parent == null ? w : _parent.InverseTransformPoint(w)) - localPosition;
			p = Quaternion.Inverse(localRotation) * p;
			return new Vector3(div(p.x, localScale.x), div(p.y, localScale.y), div(p.z, localScale.z));
		}

		static float div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}
	}
}
