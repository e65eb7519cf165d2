// Part of the plain Unity engine stand-in written for this project: the object model
// (Object, GameObject, Component, Behaviour, MonoBehaviour). No rendering, no asset pipeline.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int nextId = 1;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] int instanceId = nextId++;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }
		/// <summary>
		/// The type part holds only the short class name, so a GameObject named Cube prints as
		/// "Cube (GameObject)", unlike Unity, which gives engine types their namespace, as in "Cube
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		internal static bool Alive (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }
		public static implicit operator bool (Object o) { return Alive (o); }
		public static bool operator == (Object a, Object b)
		{
			if (ReferenceEquals (b, null)) return !Alive (a);
			if (ReferenceEquals (a, null)) return !Alive (b);
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : (o == null && !Alive (this)); }
		public override int GetHashCode () { return instanceId; }

		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t) { if (Alive (obj)) Engine.QueueDestroy (obj, t); }
		public static void DontDestroyOnLoad (Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate (Object original) { return Cloner.Clone (original, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone (original, null, position, rotation); }
		public static T Instantiate<T> (T original) where T : Object { return (T)Cloner.Clone (original, null); }

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof(T)); }
		public static Object FindObjectOfType (Type type) { Object[] all = FindObjectsOfType (type); return all.Length > 0 ? all [0] : null; }
		public static T[] FindObjectsOfType<T> () where T : Object { return Array.ConvertAll (FindObjectsOfType (typeof(T)), o => (T)o); }
		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> found = new List<Object> ();
			foreach (GameObject go in Engine.SceneObjects ()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom (typeof(GameObject))) found.Add (go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType (c) && (!(c is Behaviour) || ((Behaviour)c).enabled)) found.Add (c);
			}
			return found.ToArray ();
		}
		public static Object[] FindSceneObjectsOfType (Type type) { return FindObjectsOfType (type); }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component> ();
		[NonSerialized] internal bool keepOnLoad, isAsset;
		bool selfActive = true;
		/// <summary>
		/// Any int is accepted here, unlike Unity, whose layer property reports an error for a
		/// value outside 0 to 31.
		/// </summary>
		public int layer;
		string tagName = "Untagged";

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			bool rect = Array.IndexOf (types, typeof(RectTransform)) >= 0;
			Component t = rect ? new RectTransform () : new Transform ();
			t.gameObject = this;
			components.Add (t);
			Engine.Register (this);
			foreach (Type type in types)
				if (!typeof(Transform).IsAssignableFrom (type)) AddComponent (type);
		}

		public Transform transform { get { return (Transform)components [0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string can be set or compared, and CompareTag just gives false on a mismatch, unlike
		/// Unity, which reports a tag that is not defined in the project's tag list.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public bool CompareTag (string t) { return tagName == t; }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy {
			get {
				if (!selfActive || destroyed) return false;
				Transform p = transform.parent;
				return p == null ? !isAsset : p.gameObject.activeInHierarchy;
			}
		}
		public void SetActive (bool value)
		{
			if (value == selfActive) return;
			bool was = activeInHierarchy;
			selfActive = value;
			bool now = activeInHierarchy;
			if (!was && now) Engine.Activate (this);
			else if (was && !now) Engine.Deactivate (this);
		}
		internal void SetActiveFlag (bool value) { selfActive = value; }

		public Component AddComponent (Type type)
		{
			if (type == typeof(RectTransform) && transform is RectTransform) return transform;
			if (type == typeof(RectTransform)) {
				RectTransform r = new RectTransform ();
				r.CopyLinks (transform);
				components [0] = r;
				return r;
			}
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			if (activeInHierarchy) Engine.Wake (c);
			return c;
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public Component GetComponent (Type type) { foreach (Component c in components) if (type.IsInstanceOfType (c)) return c; return null; }
		public T GetComponent<T> () { return (T)(object)GetComponent (typeof(T)); }
		public T[] GetComponents<T> () { return Collect<T> (this, false, false, true); }
		public T GetComponentInChildren<T> () { T[] all = Collect<T> (this, true, false, false); return all.Length > 0 ? all [0] : default(T); }
		public T[] GetComponentsInChildren<T> () { return Collect<T> (this, true, false, false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return Collect<T> (this, true, includeInactive, includeInactive); }
		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy) { T c = t.gameObject.GetComponent<T> (); if (c != null) return c; }
			return default(T);
		}

		static T[] Collect<T> (GameObject root, bool children, bool includeInactive, bool rootAlways)
		{
			List<T> list = new List<T> ();
			Walk (root, children, includeInactive || rootAlways, includeInactive, list);
			return list.ToArray ();
		}
		static void Walk<T> (GameObject go, bool children, bool takeThis, bool includeInactive, List<T> list)
		{
			if (!takeThis && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (c is T) list.Add ((T)(object)c);
			if (children) foreach (Transform child in go.transform.children.ToArray ()) Walk (child.gameObject, true, includeInactive, includeInactive, list);
		}

		public void SendMessage (string methodName) { SendMessage (methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value) { SendMessage (methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage (methodName, null, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray ())
				if (c is MonoBehaviour && Alive (c)) received |= Engine.Call (c, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find (string name)
		{
			foreach (GameObject go in Engine.SceneObjects ()) {
				if (!go.activeInHierarchy) continue;
				if (name.IndexOf ('/') < 0) { if (go.name == name) return go; continue; }
				string path = name.TrimStart ('/');
				int slash = path.IndexOf ('/');
				if (go.transform.parent == null && go.name == path.Substring (0, slash)) {
					Transform t = go.transform.Find (path.Substring (slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}
		public static GameObject FindWithTag (string tag) { GameObject[] all = FindGameObjectsWithTag (tag); return all.Length > 0 ? all [0] : null; }
		public static GameObject FindGameObjectWithTag (string tag) { return FindWithTag (tag); }
		/// <summary>
		/// A tag that matches no object gives an empty array here, unlike Unity, which reports a
		/// tag that is not defined in the project's tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			List<GameObject> found = new List<GameObject> ();
			foreach (GameObject go in Engine.SceneObjects ()) if (go.activeInHierarchy && go.tag == tag) found.Add (go);
			return found.ToArray ();
		}

		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool CompareTag (string t) { return owner.CompareTag (t); }

		public T GetComponent<T> () { return owner.GetComponent<T> (); }
		public T[] GetComponents<T> () { return owner.GetComponents<T> (); }
		public T GetComponentInChildren<T> () { return owner.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () { return owner.GetComponentsInChildren<T> (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return owner.GetComponentsInChildren<T> (includeInactive); }
		public T GetComponentInParent<T> () { return owner.GetComponentInParent<T> (); }
		public void SendMessage (string methodName) { owner.SendMessage (methodName); }
		public void SendMessage (string methodName, object value) { owner.SendMessage (methodName, value); }

		public Renderer renderer { get { return owner.renderer; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public AudioSource audio { get { return owner.audio; } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (value == isEnabled) return;
				isEnabled = value;
				if (owner != null && owner.activeInHierarchy && this is MonoBehaviour && ((MonoBehaviour)this).awoken)
					Engine.Call (this, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && owner.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine> ();
		[NonSerialized] internal List<Engine.Invocation> invokes = new List<Engine.Invocation> ();

		public static void print (object message) { Debug.Log (message); }

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine, null); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }
		public Coroutine StartCoroutine (string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod (GetType (), methodName);
			if (m == null) { Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object[] args = m.GetParameters ().Length == 0 ? new object[0] : new object[] { value };
			return Engine.StartCoroutine (this, (IEnumerator)m.Invoke (this, args), methodName);
		}
		public void StopCoroutine (string methodName) { foreach (Coroutine c in coroutines.ToArray ()) if (c.methodName == methodName) c.Stop (); }
		public void StopCoroutine (IEnumerator routine) { foreach (Coroutine c in coroutines.ToArray ()) if (c.routine == routine) c.Stop (); }
		public void StopAllCoroutines () { foreach (Coroutine c in coroutines.ToArray ()) c.Stop (); }

		public void Invoke (string methodName, float time) { invokes.Add (new Engine.Invocation (methodName, Time.time + time, -1f)); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { invokes.Add (new Engine.Invocation (methodName, Time.time + time, repeatRate)); }
		public void CancelInvoke (string methodName) { invokes.RemoveAll (i => i.method == methodName); }
	}
}
