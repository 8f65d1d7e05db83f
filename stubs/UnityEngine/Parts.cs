// A plain stand-in for the Unity engine, written for this project from the scripts' calls.
// Cameras, colliders and the engine's parts with no physics, rendering or audio behind them: each
// keeps the state the scripts set, and the host reads it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A perspective camera (vertical field of view 60) looking along its +z.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				return Host.live.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		float tan { get { return MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float aspect { get { return (float)pixelWidth / pixelHeight; } }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(0.5f + 0.5f * l.x / (l.z * tan * aspect), 0.5f + 0.5f * l.y / (l.z * tan), l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 d = new Vector3((s.x / pixelWidth * 2f - 1f) * tan * aspect, (s.y / pixelHeight * 2f - 1f) * tan, 1f);
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	/// <summary>A sphere of the stand-in radius; overlaps send trigger messages (see Host).</summary>
	public class Collider : Behaviour
	{
		public float radius = 0.5f;
	}

	/// <summary>A circle in x-y of the stand-in radius.</summary>
	public class Collider2D : Behaviour
	{
		public float radius = 0.5f;
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	/// <summary>Moves its transform; the plane y = 0 is the ground.</summary>
	public class CharacterController : Collider
	{
		public CollisionFlags collisionFlags { get; private set; }

		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			collisionFlags = CollisionFlags.None;
			if (p.y < 0f)
			{
				p.y = 0f;
				collisionFlags = CollisionFlags.Below;
			}
			transform.position = p;
			return collisionFlags;
		}
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public static class Physics
	{
		/// <summary>There is no level geometry, so nothing is hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		/// <summary>The engine's physics step: rigidbodies and navigation agents move.</summary>
		internal static void Step()
		{
			foreach (Component c in Host.live.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).ToArray())
			{
				if (c is Rigidbody r) { r.transform.position += r.velocity * Time.fixedDeltaTime; }
				if (c is AI.NavMeshAgent a && a.enabled && a.going)
				{
					Vector3 to = a.destination - a.transform.position;
					to.y = 0f;
					float stepsize = a.speed * Time.fixedDeltaTime;
					a.transform.position += to.magnitude <= stepsize ? to : to.normalized * stepsize;
				}
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>A force applied over one physics step to a mass of 1.</summary>
		public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime; }
	}

	/// <summary>Records the state played and its bools, and tells the host of each play. A state's
	/// clip may hold events (time, method name, argument): as the state plays past an event's time,
	/// that method is called on the object's scripts, as Unity's clip events do. The state set
	/// before the first frame is the default one and plays from the start.</summary>
	public class Animator : Behaviour
	{
		public string state = string.Empty;
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public readonly Dictionary<string, List<(float time, string method, object arg)>> clips = new Dictionary<string, List<(float, string, object)>>();
		float statetime;

		public void Play(string stateName)
		{
			if (state == stateName) { return; }
			Play(stateName, 0, 0f);
		}
		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			statetime = 0f;
			Host.Tell("anim " + name + " " + stateName);
		}
		public void SetBool(string key, bool value)
		{
			if (GetBool(key) != value) { Host.Tell("anim " + name + " " + key + "=" + value); }
			bools[key] = value;
		}
		public bool GetBool(string key) { return bools.TryGetValue(key, out bool v) && v; }

		/// <summary>Plays the state on by a frame's time, calling the events it passes.</summary>
		internal void Advance()
		{
			float from = statetime;
			statetime += Time.deltaTime;
			if (!clips.TryGetValue(state, out List<(float time, string method, object arg)> events)) { return; }
			foreach ((float time, string method, object arg) in events.Where(e => e.time >= from && e.time < statetime).ToArray())
			{
				Host.Tell("event " + name + " " + method + " " + arg);
				foreach (MonoBehaviour mb in gameObject.comps.OfType<MonoBehaviour>().Where(m => m.awoken).ToArray()) { Host.Send(mb, method, arg); }
			}
		}
	}

	/// <summary>No sound is made: it plays until stopped, and tells the host.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; Host.Tell("sound " + name); }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public bool emitting = true;
		public EmissionModule emission { get { return new EmissionModule { system = this }; } }

		/// <summary>Writes through to its system, as Unity's module does.</summary>
		public struct EmissionModule
		{
			internal ParticleSystem system;
			public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
		}
	}

	public class Renderer : Behaviour
	{
		Material own;
		public Material material { get { return own ?? (own = new Material()); } set { own = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
	}

	/// <summary>Missing art: a named blank placeholder.</summary>
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public void SetTextureScale(string prop, Vector2 scale) { scales[prop] = scale; }
		public void SetTextureOffset(string prop, Vector2 offset) { offsets[prop] = offset; }
		public Vector2 GetTextureScale(string prop) { return scales.TryGetValue(prop, out Vector2 v) ? v : new Vector2(1f, 1f); }
		public Vector2 GetTextureOffset(string prop) { return offsets.TryGetValue(prop, out Vector2 v) ? v : Vector2.zero; }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class Texture : Object { }
	public class RenderTexture : Texture { }

	public static class Graphics
	{
		/// <summary>The last blit, null meaning the screen.</summary>
		public static Texture lastsource;
		public static RenderTexture lastdest;
		public static void Blit(Texture source, RenderTexture dest) { lastsource = source; lastdest = dest; }
	}
}

namespace UnityEngine.AI
{
	/// <summary>Walks straight toward its destination at speed, on the ground plane of its height.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 destination;
		internal bool going;
		public bool SetDestination(Vector3 target) { destination = target; going = true; return true; }
	}
}

namespace UnityEngine.UI
{
	/// <summary>The scripts import this namespace and use nothing from it.</summary>
	internal static class Nothing { }
}
