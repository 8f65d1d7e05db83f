// A plain stand-in for the Unity engine, written for this project from the scripts' calls.
// Host is the handle a host program uses to do Unity's part: register and load scenes, make
// prefabs, and step frames. It runs Awake/OnEnable, Start, FixedUpdate, triggers, Update,
// coroutines, clip events, OnGUI, OnPostRender, then destroys and scene loads, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> live = new List<GameObject>();
		internal static List<(Object obj, float t)> destroys = new List<(Object, float)>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int prefabdepth, builddepth;
		internal static string currentscene;
		static List<Component> pending = new List<Component>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<string> buildorder = new List<string>();
		internal static readonly List<string> loaded = new List<string>();
		static readonly List<(string name, LoadSceneMode mode)> loads = new List<(string, LoadSceneMode)>();
		static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Frames stepped since the last Reset.</summary>
		public static int frame;
		/// <summary>What a player would hear and see: sounds, animations, scene loads, script faults.</summary>
		public static event Action<string> Said;
		/// <summary>Exceptions thrown by scripts; like Unity, the frame goes on after each.</summary>
		public static readonly List<string> Errors = new List<string>();

		public static void Tell(string what) { Said?.Invoke(what); }
		/// <summary>The scenes loaded now, the first being the active one.</summary>
		public static IReadOnlyList<string> Loaded { get { return loaded; } }

		/// <summary>Forgets every object, scene, key and timer, as a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject g in live) { g.destroyed = true; }
			live.Clear(); destroys.Clear(); coroutines.Clear(); pending.Clear(); loaded.Clear(); loads.Clear();
			touching.Clear(); Errors.Clear();
			prefabdepth = builddepth = frame = 0;
			currentscene = null;
			Time.Reset(); Input.Reset(); Screen.Reset(); Random.InitState(0);
			Cursor.lockState = CursorLockMode.None;
			Graphics.lastsource = Graphics.lastdest = null;
		}

		/// <summary>Registers what builds a scene; its build index is the order of registration.</summary>
		public static void Register(string scene, Action build)
		{
			if (!builders.ContainsKey(scene)) { buildorder.Add(scene); }
			builders[scene] = build;
		}

		internal static void QueueLoad(string scene, LoadSceneMode mode) { loads.Add((scene, mode)); }
		internal static string SceneAt(int index) { return index >= 0 && index < buildorder.Count ? buildorder[index] : "#" + index; }

		/// <summary>Loads a scene at once, as the player does with its first scene.</summary>
		public static void Load(string scene, LoadSceneMode mode = LoadSceneMode.Single)
		{
			loads.Add((scene, mode));
			EndOfFrame();
		}

		/// <summary>Runs build with Awake held back until it is done, as a scene load does, so fields
		/// set after AddComponent are in place when Awake runs.</summary>
		public static void Build(Action build)
		{
			builddepth++;
			try { build(); }
			finally { builddepth--; }
			if (builddepth == 0)
			{
				List<Component> now = pending;
				pending = new List<Component>();
				Wake(now);
			}
		}

		/// <summary>Makes a prefab: a GameObject kept outside the scene, which Instantiate copies.</summary>
		public static GameObject Prefab(string name, Action<GameObject> fill)
		{
			prefabdepth++;
			try
			{
				GameObject g = new GameObject(name);
				fill?.Invoke(g);
				return g;
			}
			finally { prefabdepth--; }
		}

		// ---------------------------------------------------------------- messages

		internal static MethodInfo FindMessage(Type type, string name)
		{
			if (messages.TryGetValue((type, name), out MethodInfo found)) { return found; }
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				if (found != null) { break; }
			}
			messages[(type, name)] = found;
			return found;
		}

		internal static void Send(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = FindMessage(mb.GetType(), name);
			if (m == null) { return; }
			try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Fault(mb, name, e.InnerException); }
		}

		static void Fault(MonoBehaviour mb, string where, Exception e)
		{
			string frameinfo = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			string text = mb.GetType().Name + "." + where + " on " + mb.name + ": " + e.GetType().Name + ": " + e.Message + " " + frameinfo;
			Errors.Add(text);
			Tell("error " + text);
		}

		/// <summary>Awake then OnEnable for each new component on an active object; held back while
		/// a scene is being built.</summary>
		internal static void Wake(List<Component> comps)
		{
			if (builddepth > 0) { pending.AddRange(comps); return; }
			foreach (Component c in comps)
			{
				if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed && !mb.gameObject.prefab && mb.gameObject.activeInHierarchy)
				{
					mb.awoken = true;
					Send(mb, "Awake");
					if (mb.enabled && !mb.destroyed) { Send(mb, "OnEnable"); }
				}
			}
		}

		/// <summary>An object that became active: Awake what never woke, OnEnable the rest.</summary>
		internal static void Wake(GameObject g)
		{
			List<Component> fresh = new List<Component>();
			foreach (Component c in Subtree(g).Where(o => o.activeInHierarchy).SelectMany(o => o.comps))
			{
				if (c is MonoBehaviour mb && mb.awoken && mb.enabled) { Send(mb, "OnEnable"); }
				else { fresh.Add(c); }
			}
			Wake(fresh);
		}

		static IEnumerable<GameObject> Subtree(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform.children.ToArray())
			{
				foreach (GameObject d in Subtree(c.gameObject)) { yield return d; }
			}
		}

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in live.ToArray())
			{
				if (!g.activeInHierarchy) { continue; }
				foreach (Component c in g.comps.ToArray())
				{
					if (c is MonoBehaviour mb && mb.enabled && mb.awoken) { list.Add(mb); }
				}
			}
			return list;
		}

		static void Call(string name)
		{
			foreach (MonoBehaviour mb in Running())
			{
				if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) { continue; }
				if (!mb.started) { mb.started = true; Send(mb, "Start"); }
				if (name != null) { Send(mb, name); }
			}
		}

		// ---------------------------------------------------------------- the frame

		/// <summary>One frame with these keys (Unity key names, or FireN pad buttons) held.</summary>
		public static void Step(params string[] held)
		{
			Input.BeginFrame(held);
			Time.Advance();
			Call(null);
			if (Time.timeScale > 0f)
			{
				Call("FixedUpdate");
				Physics.Step();
				Triggers();
			}
			Call("Update");
			foreach (Coroutine c in coroutines.ToArray()) { Resume(c); }
			foreach (Animator a in Enabled<Animator>()) { a.Advance(); }
			Call("OnGUI");
			foreach (Camera cam in Enabled<Camera>())
			{
				foreach (MonoBehaviour mb in cam.gameObject.comps.OfType<MonoBehaviour>().Where(m => m.enabled && m.awoken)) { Send(mb, "OnPostRender"); }
			}
			EndOfFrame();
			frame++;
		}

		static T[] Enabled<T>() where T : Behaviour
		{
			return live.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().Where(c => c.enabled).ToArray();
		}

		internal static void Resume(Coroutine c)
		{
			MonoBehaviour mb = c.owner;
			if (mb.destroyed || !mb.gameObject.activeInHierarchy) { coroutines.Remove(c); return; }
			if (Time.time < c.resumeat) { return; }
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Fault(mb, "coroutine", e); more = false; }
			if (!more) { coroutines.Remove(c); return; }
			c.resumeat = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
		}

		/// <summary>Overlapping enabled colliders of active objects: enter on the first physics step,
		/// stay while they overlap. 3D colliders meet in space, 2D ones in x-y.</summary>
		static void Triggers()
		{
			List<Component> cols = live.Where(g => g.activeInHierarchy).SelectMany(g => g.comps)
				.Where(c => (c is Collider c3 && c3.enabled) || (c is Collider2D c2 && c2.enabled)).ToList();
			HashSet<(Component, Component)> now = new HashSet<(Component, Component)>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					Component a = cols[i], b = cols[j];
					bool flat = a is Collider2D;
					if (flat != b is Collider2D || Related(a.transform, b.transform)) { continue; }
					Vector3 d = a.transform.position - b.transform.position;
					if (flat) { d.z = 0f; }
					if (d.magnitude >= Radius(a) + Radius(b)) { continue; }
					now.Add((a, b));
					string msg = (touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter") + (flat ? "2D" : "");
					foreach (MonoBehaviour mb in a.gameObject.comps.OfType<MonoBehaviour>().ToArray()) { if (mb.awoken) { Send(mb, msg, b); } }
					foreach (MonoBehaviour mb in b.gameObject.comps.OfType<MonoBehaviour>().ToArray()) { if (mb.awoken) { Send(mb, msg, a); } }
				}
			}
			touching = now;
		}

		static float Radius(Component c) { return c is Collider c3 ? c3.radius : ((Collider2D)c).radius; }

		static bool Related(Transform a, Transform b)
		{
			for (Transform t = a; t != null; t = t.parent) { if (t == b) { return true; } }
			for (Transform t = b; t != null; t = t.parent) { if (t == a) { return true; } }
			return false;
		}

		/// <summary>Timed destroys count down once a frame; due ones go, then scene loads run, and
		/// whatever those destroy at once goes before the next frame.</summary>
		static void EndOfFrame()
		{
			List<(Object obj, float t)> keep = new List<(Object, float)>();
			foreach ((Object obj, float t) in Drain())
			{
				float left = t - Time.deltaTime;
				if (t > 0f && left > 0f) { keep.Add((obj, left)); } else { Kill(obj); }
			}
			while (loads.Count > 0)
			{
				List<(string name, LoadSceneMode mode)> todo = loads.ToList();
				loads.Clear();
				foreach ((string name, LoadSceneMode mode) in todo) { LoadNow(name, mode); }
				foreach ((Object obj, float t) in Drain()) { if (t > 0f) { keep.Add((obj, t)); } else { Kill(obj); } }
			}
			destroys.AddRange(keep);
		}

		static List<(Object obj, float t)> Drain()
		{
			List<(Object obj, float t)> due = destroys;
			destroys = new List<(Object, float)>();
			return due;
		}

		static void Kill(Object obj)
		{
			if (obj.destroyed) { return; }
			if (obj is GameObject g)
			{
				foreach (GameObject o in Subtree(g).ToList())
				{
					o.destroyed = true;
					foreach (Component c in o.comps) { c.destroyed = true; }
					live.Remove(o);
				}
				if (g.tr.parent != null) { g.tr.parent.children.Remove(g.tr); }
			}
			else if (obj is Component c && !(c is Transform))
			{
				c.destroyed = true;
				c.gameObject.comps.Remove(c);
			}
		}

		static void LoadNow(string name, LoadSceneMode mode)
		{
			if (!builders.TryGetValue(name, out Action build))
			{
				Errors.Add("no scene named " + name);
				Tell("error no scene named " + name);
				return;
			}
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject g in live.ToArray()) { if (!g.tr.root.gameObject.kept) { Kill(g); } }
				loaded.Clear();
			}
			loaded.Add(name);
			Tell("load " + name);
			string before = currentscene;
			currentscene = name;
			try { Build(build); }
			finally { currentscene = mode == LoadSceneMode.Single ? name : before; }
		}

		// ---------------------------------------------------------------- Instantiate

		internal static T Clone<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, map);
			Tell("spawn " + source.name);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component from && !(from is Transform)) { CopyFields(from, pair.Value, from.GetType(), map); }
			}
			Wake(Subtree(copy).Where(o => o.activeInHierarchy).SelectMany(o => o.comps).ToList());
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name, false);
			g.tag = source.tag; g.layer = source.layer; g.selfactive = source.selfactive;
			map[source] = g; map[source.transform] = g.transform;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			foreach (Component c in source.comps)
			{
				if (c is Transform) { continue; }
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = g;
				g.comps.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject k = CopyTree(child.gameObject, map);
				k.transform.parent = g.transform;
				k.transform.localPosition = child.localPosition;
				k.transform.localRotation = child.localRotation;
				k.transform.localScale = child.localScale;
			}
			return g;
		}

		/// <summary>Engine parts copy their whole state; scripts copy what Unity serializes: public
		/// fields not marked NonSerialized. References into the copied hierarchy point at the copy.</summary>
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || (!engine && !f.IsPublic)) { continue; }
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) { return null; }
			if (v is Object o) { return map.TryGetValue(o, out Object m) ? m : o; }
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { n.SetValue(CopyValue(a.GetValue(i), map), i); }
				return n;
			}
			if (v is IList list && t.IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in list) { n.Add(CopyValue(e, map)); }
				return n;
			}
			if (t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System")))
			{
				object n = Activator.CreateInstance(t, true);
				CopyFields(v, n, t, map);
				return n;
			}
			return v;
		}
	}

	public static class Time
	{
		static float scaled;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 1f / 60f;
		public static float unscaledDeltaTime { get { return 1f / 60f; } }
		public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
		public static float time { get { return scaled; } }
		internal static void Advance() { scaled += deltaTime; }
		internal static void Reset() { scaled = 0f; timeScale = 1f; fixedDeltaTime = 1f / 60f; }
	}

	public static class Application
	{
		/// <summary>The folder the host sets for the game's data.</summary>
		public static string dataPath { get; set; } = ".";
	}

	public static class Debug
	{
		/// <summary>Where log lines go; nowhere unless the host listens.</summary>
		public static event Action<object> Logged;
		public static void Log(object message) { Logged?.Invoke(message); }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool fullScreen { get; set; }
		public static void SetResolution(int w, int h, bool full, int preferredRefreshRate = 0)
		{
			width = w; height = h; fullScreen = full;
		}
		internal static void Reset() { width = 1280; height = 720; fullScreen = false; }
	}

	public enum CursorLockMode { None, Locked, Confined }
	public static class Cursor
	{
		public static CursorLockMode lockState { get; set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public bool isLoaded { get { return Host.loaded.Contains(name); } }
	}

	/// <summary>Loads happen at the end of the frame, through what the host registered.</summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Host.QueueLoad(sceneName, mode); }
		public static void LoadScene(int sceneBuildIndex) { Host.QueueLoad(Host.SceneAt(sceneBuildIndex), LoadSceneMode.Single); }
		public static Scene GetSceneByName(string name) { return new Scene { name = name }; }
	}
}
