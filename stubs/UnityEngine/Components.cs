// Stand-in for UnityEngine's built-in components and assets: no rendering or sound, only their state; boxes for the plain physics.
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

		// Half the collider's box on each axis: its object's scale, or the box's size in it.
		internal Vector3 half()
		{
			Vector3 size = Vector3.Scale(transform.lossyScale, this is BoxCollider ? ((BoxCollider)this).size : Vector3.one);
			return new Vector3(System.Math.Abs(size.x), System.Math.Abs(size.y), System.Math.Abs(size.z)) * 0.5f;
		}

		// Whether a point lies in the collider's box.
		internal bool contains(Vector3 p)
		{
			Vector3 h = half();
			Vector3 d = p - transform.position;
			return System.Math.Abs(d.x) <= h.x && System.Math.Abs(d.y) <= h.y && System.Math.Abs(d.z) <= h.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		// How far a sphere reaches into this box, turned and scaled with its object, and the way out of it;
		// false when they are apart (a touch within a thousandth still counts).
		internal bool touch(Vector3 centre, float r, out Vector3 normal, out float depth)
		{
			Vector3 h = half();
			Quaternion rot = transform.rotation;
			Vector3 d = Quaternion.Inverse(rot) * (centre - transform.position);
			Vector3 q = new Vector3(System.Math.Clamp(d.x, -h.x, h.x), System.Math.Clamp(d.y, -h.y, h.y), System.Math.Clamp(d.z, -h.z, h.z));
			Vector3 off = d - q;
			float dist = off.magnitude;
			if (dist > 0)
			{
				normal = rot * (off * (1 / dist));
				depth = r - dist;
				return depth > -0.001f;
			}
			// The centre inside: out through the nearest face.
			Vector3 p = new Vector3(h.x - System.Math.Abs(d.x), h.y - System.Math.Abs(d.y), h.z - System.Math.Abs(d.z));
			if (p.x <= p.y && p.x <= p.z) { normal = new Vector3(Mathf.Sign(d.x), 0, 0); depth = p.x; }
			else if (p.y <= p.z) { normal = new Vector3(0, Mathf.Sign(d.y), 0); depth = p.y; }
			else { normal = new Vector3(0, 0, Mathf.Sign(d.z)); depth = p.z; }
			normal = rot * normal;
			depth += r;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public Vector3 velocity;

		// One physics step of 0.02 s on a unit mass.
		public void AddForce(Vector3 force) { velocity = velocity + force * 0.02f; }
	}

	// What the physics hands to OnCollisionEnter/Exit: the other object and the velocity at the contact.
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
