// Part of the plain Unity engine stand-in written for this project: the engine's built-in
// components and assets (renderers, colliders and raycasts, rigidbody, camera, audio, animator,
// particles) as plain state holders. No rendering and no physics simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture { }
	public class Sprite : Object { }
	public class AudioClip : Object { public float length = 1f; }

	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset (string text) { content = text; }
		public string text { get { return content; } }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material () { }
		public Material (Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		// As in Unity, the first read of material gives this renderer its own copy of the shared one.
		[NonSerialized] Material own;
		public Material material {
			get { if (sharedMaterial != null && !ReferenceEquals (own, sharedMaterial)) own = sharedMaterial = new Material (sharedMaterial); return sharedMaterial; }
			set { sharedMaterial = own = value; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { }

	// --- physics --------------------------------------------------------------------------
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Vector3 LocalSize { get { return Vector3.one; } }
		public virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale, l = LocalSize;
				Vector3 size = new Vector3 (Math.Abs (s.x * l.x), Math.Abs (s.y * l.y), Math.Abs (s.z * l.z));
				return new Bounds (transform.TransformPoint (LocalCenter), size);
			}
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Vector3 LocalSize { get { return size; } }
		public override Vector3 LocalCenter { get { return center; } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Vector3 LocalSize { get { return Vector3.one * radius * 2f; } }
		public override Vector3 LocalCenter { get { return center; } }
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public override Vector3 LocalSize { get { return new Vector3 (radius * 2f, height, radius * 2f); } }
		public override Vector3 LocalCenter { get { return center; } }
	}
	public class MeshCollider : Collider { }

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public void AddForce (Vector3 force) { AddForce (force, ForceMode.Force); }
		public void AddForce (Vector3 force, ForceMode mode)
		{
			switch (mode) {
			case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
			case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
			case ForceMode.Impulse: velocity += force / mass; break;
			default: velocity += force; break;
			}
		}
	}

	public class Collision
	{
		public Collider collider;
		public Collision (Collider collider) { this.collider = collider; }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast (Ray ray, out RaycastHit hit) { return Raycast (ray.origin, ray.direction, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance) { return Raycast (ray.origin, ray.direction, out hit, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast (origin, direction, out h, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast (origin, direction, out hit, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit ();
			Ray ray = new Ray (origin, direction);
			float best = maxDistance;
			bool found = false;
			foreach (GameObject go in Engine.SceneObjects ()) {
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components) {
					Collider col = c as Collider;
					float d;
					// As in Unity, a ray that starts inside a collider does not hit that collider.
					if (col == null || !col.enabled || !col.bounds.IntersectRay (ray, out d) || d < 0f || d > best) continue;
					best = d;
					found = true;
					hit = new RaycastHit { collider = col };
				}
			}
			return found;
		}
	}

	// --- camera ---------------------------------------------------------------------------
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f;
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag ("MainCamera")) {
					Camera c = go.GetComponent<Camera> ();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		float Aspect { get { return (float)Screen.width / Screen.height; } }
		float HalfHeightAt (float depth) { return orthographic ? orthographicSize : depth * (float)Math.Tan (fieldOfView * Math.PI / 360.0); }

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			float h = HalfHeightAt (p.z);
			float x = (p.x / Screen.width * 2f - 1f) * h * Aspect, y = (p.y / Screen.height * 2f - 1f) * h;
			return transform.position + transform.rotation * new Vector3 (x, y, p.z);
		}
		public Vector3 WorldToScreenPoint (Vector3 w)
		{
			Vector3 l = Quaternion.Inverse (transform.rotation) * (w - transform.position);
			float h = HalfHeightAt (l.z);
			return new Vector3 ((l.x / (h * Aspect) + 1f) * 0.5f * Screen.width, (l.y / h + 1f) * 0.5f * Screen.height, l.z);
		}
		public Vector3 WorldToViewportPoint (Vector3 w)
		{
			Vector3 s = WorldToScreenPoint (w);
			return new Vector3 (s.x / Screen.width, s.y / Screen.height, s.z);
		}
		public Ray ScreenPointToRay (Vector3 p)
		{
			if (orthographic) return new Ray (ScreenToWorldPoint (new Vector3 (p.x, p.y, nearClipPlane)), transform.forward);
			Vector3 far = ScreenToWorldPoint (new Vector3 (p.x, p.y, 1f));
			return new Ray (transform.position, far - transform.position);
		}
	}

	// --- audio ----------------------------------------------------------------------------
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool playing;
		float startedAt, left;
		/// <summary>A clip that does not loop ends after its length (audio runs in unscaled time).</summary>
		public bool isPlaying { get { return playing && (loop || Time.unscaledTime - startedAt < left); } }
		public bool isPaused { get; private set; }
		/// <summary>After a pause, Play goes on with the rest of the clip.</summary>
		public void Play () { if (!isPaused) left = clip != null ? clip.length : 0f; playing = clip != null; isPaused = false; startedAt = Time.unscaledTime; }
		public void Stop () { playing = false; isPaused = false; }
		public void Pause () { if (isPlaying) { left -= Time.unscaledTime - startedAt; playing = false; isPaused = true; } }
	}

	// --- animation ------------------------------------------------------------------------
	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime { get; internal set; }
		public bool IsName (string name) { return string.Equals (state, name, StringComparison.OrdinalIgnoreCase); }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object> ();
		string state = "idle";
		float stateStart;
		bool triggered;

		/// <summary>The trigger is used up at once: its state starts, and the parameter reads false.</summary>
		public void SetTrigger (string name) { parameters.Remove (name); Play (name.ToLowerInvariant ()); triggered = true; }
		public void SetBool (string name, bool value) { parameters [name] = value; }
		public bool GetBool (string name) { object v; return parameters.TryGetValue (name, out v) && v is bool && (bool)v; }
		public void SetFloat (string name, float value) { parameters [name] = value; }
		public void Play (string stateName) { state = stateName; stateStart = Time.time; triggered = false; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer)
		{
			// A state that a trigger started goes back to the default state when it has played through.
			if (triggered && (Time.time - stateStart) * speed >= 1f) Play ("idle");
			return new AnimatorStateInfo { state = state, normalizedTime = Math.Min (1f, (Time.time - stateStart) * speed) };
		}
	}

	// --- particles ------------------------------------------------------------------------
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool loop;
		bool playing;
		float startedAt;
		public bool isPlaying { get { return playing && (loop || Time.time - startedAt < duration); } }
		public void Play () { playing = true; startedAt = Time.time; }
		public bool IsAlive (bool withChildren) { return isPlaying; }
	}
}
