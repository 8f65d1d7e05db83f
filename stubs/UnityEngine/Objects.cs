// A plain stand-in for the Unity engine, written for this project from the scripts' calls.
// Objects, game objects, components and transforms; the frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Game objects, their components and transforms keep their state here, while creation,
	/// destruction, waking and coroutines are handed to Host, which runs the frame loop.
	/// </summary>
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string ownname;

		public virtual string name { get { return ownname; } set { ownname = value; } }

		static bool gone(Object o) { return (object)o == null || o.destroyed; }

		// Like Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			if (gone(a) || gone(b)) { return gone(a) && gone(b); }
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !gone(o); }

		public static void Destroy(Object obj, float t = 0f) { if (!gone(obj)) { Host.destroys.Add((obj, t)); } }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			if (g != null) { g.transform.root.gameObject.kept = true; }
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Host.Clone(original, position, rotation);
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (GameObject g in Host.live)
			{
				if (!g.activeInHierarchy) { continue; }
				foreach (Component c in g.comps) { if (type.IsInstanceOfType(c)) { found.Add(c); } }
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) { a.SetValue(found[i], i); }
			return (Object[])a;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal bool selfactive = true, prefab, kept;
		[NonSerialized] internal string scene;
		/// <summary>
		/// This stub takes any string as a tag, unlike Unity, which throws when a tag that is not
		/// defined is set.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		[NonSerialized] internal readonly Transform tr;
		// Like Unity, a destroyed object's transform can no longer be read.
		public Transform transform { get { if (destroyed) { throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it."); } return tr; } }

		/// <summary>
		/// With no name given, this stub names the object "GameObject", unlike Unity, which names
		/// it "New Game Object".
		/// </summary>
		public GameObject(string name = "GameObject") : this(name, Host.prefabdepth > 0) { }
		internal GameObject(string name, bool asprefab)
		{
			this.name = name;
			tr = new Transform();
			tr.gameObject = this;
			comps.Add(tr);
			prefab = asprefab;
			if (!prefab) { scene = Host.currentscene; Host.live.Add(this); }
		}

		public bool activeSelf { get { return selfactive; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && selfactive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			// Deactivating only tells the host "hide" here and calls no OnDisable, unlike Unity,
			// which calls OnDisable on the object's enabled scripts.
			if (selfactive == value) { return; }
			bool was = activeInHierarchy;
			selfactive = value;
			if (!prefab && Host.builddepth == 0) { Host.Tell((value ? "show " : "hide ") + name); }
			if (!was && activeInHierarchy && !prefab) { Host.Wake(this); }
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			comps.Add(c);
			if (!prefab && activeInHierarchy) { Host.Wake(new List<Component> { c }); }
			return c;
		}
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) { if (type.IsInstanceOfType(c) && !c.destroyed) { return c; } }
			return null;
		}

		/// <summary>Active objects only, as in Unity.</summary>
		public static GameObject Find(string name)
		{
			// This stub matches the whole name only, so a '/' path finds nothing unless an object
			// bears that literal name, unlike Unity, which also takes a path of names.
			foreach (GameObject g in Host.live) { if (g.name == name && g.activeInHierarchy) { return g; } }
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.live.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }

	public class Component : Object
	{
		[NonSerialized] GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set
			{
				// Setting enabled to false calls no OnDisable in this stub, unlike Unity, which
				// calls it on an active script.
				if (on == value) { return; }
				on = value;
				if (value && this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy) { Host.Send(mb, "OnEnable"); }
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(string methodName)
		{
			var m = Host.FindMessage(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add(c);
			Host.Resume(c);
			return c;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeat;
	}

	public enum Space { World = 0, Self = 1 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	/// <summary>
	/// Position, rotation and scale relative to the parent; the world pose is computed through the
	/// parent chain.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] Transform up;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return up; }
			set
			{
				Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
				if (up != null) { up.children.Remove(this); }
				up = value;
				if (up != null) { up.children.Add(this); }
				position = p; rotation = r;
				Vector3 ps = up == null ? Vector3.one : up.lossyScale;
				localScale = new Vector3(div(s.x, ps.x), div(s.y, ps.y), div(s.z, ps.z));
			}
		}
		static float div(float a, float b) { return b == 0f ? a : a / b; }

		public Transform root { get { return up == null ? this : up.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.GetEnumerator(); }

		/// <summary>Finds a child by name, or a path of names split by '/', inactive ones too.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.Find(c => !c.destroyed && c.name == part);
				if (t == null) { return null; }
			}
			return t;
		}

		public Vector3 lossyScale
		{
			get { return up == null ? localScale : Vector3.Scale(up.lossyScale, localScale); }
		}
		public Vector3 position
		{
			get { return up == null ? localPosition : up.TransformPoint(localPosition); }
			set { localPosition = up == null ? value : up.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return up == null ? localRotation : up.rotation * localRotation; }
			set { localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(div(l.x, s.x), div(l.y, s.y), div(l.z, s.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 TransformVector(Vector3 v) { return rotation * Vector3.Scale(lossyScale, v); }

		public void Translate(Vector3 v, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.World ? v : TransformDirection(v);
		}
		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) { localRotation = localRotation * Quaternion.Euler(eulers); }
			else { rotation = Quaternion.Euler(eulers) * rotation; }
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}
}
