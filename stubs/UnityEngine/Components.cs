// Stand-in for UnityEngine's built-in components and assets: no rendering, sound or physics engine, only their state.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Material : Object { }
	public class GUISkin : Object { }
	public class AudioClip : Object { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// Whether a point lies in the collider's box: its object's scale, or the box's size in it.
		internal bool contains(Vector3 p)
		{
			Vector3 size = Vector3.Scale(transform.lossyScale, this is BoxCollider ? ((BoxCollider)this).size : Vector3.one);
			Vector3 d = p - transform.position;
			return System.Math.Abs(d.x) <= System.Math.Abs(size.x) / 2 && System.Math.Abs(d.y) <= System.Math.Abs(size.y) / 2
				&& System.Math.Abs(d.z) <= System.Math.Abs(size.z) / 2;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public Vector3 velocity;

		// One physics step of 0.02 s on a unit mass.
		public void AddForce(Vector3 force) { velocity = velocity + force * 0.02f; }
	}

	// What the physics engine hands to OnCollisionEnter/Exit; tests send it as the physics would.
	public class Collision
	{
		public GameObject gameObject;
		public Vector3 relativeVelocity;

		public Collision(GameObject other, Vector3 relativeVelocity)
		{
			gameObject = other;
			this.relativeVelocity = relativeVelocity;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public List<AudioClip> played = new List<AudioClip>();

		public void Play() { played.Add(clip); }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
	}
}
