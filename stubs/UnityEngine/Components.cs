// Stand-in for the Unity 4 engine API (UnityEngine): the built-in components and assets the game
// uses. Rendering, animation and sound play nothing; they keep what was asked so it can be read.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		/// <summary>The rigidbody this collider moves with: its own or an ancestor's.</summary>
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The world box: centre and size times the lossy scale, turned with the object.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
				Quaternion q = transform.rotation;
				Vector3 ax = q * new Vector3(half.x, 0, 0), ay = q * new Vector3(0, half.y, 0), az = q * new Vector3(0, 0, half.z);
				Vector3 ext = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
				return new Bounds(transform.TransformPoint(center), ext * 2);
			}
		}
	}

	/// <summary>No gravity and no solid collisions: it only lets triggers fire.</summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public void WakeUp() { }
	}

	public class Renderer : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		Material m_Material;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(0, 0); }
	}

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public string name;
		public float speed = 1;
	}

	/// <summary>Plays nothing; records the clip asked for.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string playing;
		public AnimationState this[string name] { get { if (!states.ContainsKey(name)) AddClip(null, name); return states[name]; } }
		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { name = newName }; }
		public bool Play() { playing = "Default"; return true; }
		public bool Play(string animation) { playing = animation; return true; }
	}

	public class Light : Behaviour
	{
		public float intensity = 0.5f;
	}

	/// <summary>The game's pixel-perfect camera: screen points map to world points one to one.</summary>
	public class Camera : Behaviour
	{
		static Camera main;
		public static Camera mainCamera { get { if (main == null) main = new GameObject("Main Camera").AddComponent<Camera>(); return main; } }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying = true;
		public void Stop() { isPlaying = false; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Texture2D : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public class AudioClip : Object { }

	/// <summary>Plays nothing; keeps every clip asked for, in order.</summary>
	public class AudioSource : Behaviour
	{
		public readonly List<AudioClip> played = new List<AudioClip>();
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Engine.Routine routine;
		internal Coroutine(Engine.Routine routine) { this.routine = routine; }
	}

	internal static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static void Reset() { touching.Clear(); }

		/// <summary>One fixed step: enabled colliders on live objects whose world boxes overlap, one
		/// of the two with a rigidbody, get OnTriggerEnter once, OnTriggerStay while they overlap and
		/// OnTriggerExit when they part.</summary>
		internal static void Step()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in Engine.Objects())
				if (go.isLive)
					foreach (Component c in go.m_Components)
						if (c is Collider col && col.m_Enabled && !col.m_Destroyed) all.Add(col);
			Bounds[] bounds = new Bounds[all.Count];
			Rigidbody[] bodies = new Rigidbody[all.Count];
			for (int i = 0; i < all.Count; i++) { bounds[i] = all[i].bounds; bodies[i] = all[i].attachedRigidbody; }
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider, string)> events = new List<(Collider, Collider, string)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					if ((bodies[i] == null && bodies[j] == null) || (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j]))) continue;
					if (!bounds[i].Intersects(bounds[j])) continue;
					(Collider, Collider) key = (all[i], all[j]);
					now.Add(key);
					events.Add((all[i], all[j], touching.Contains(key) || touching.Contains((all[j], all[i])) ? "OnTriggerStay" : "OnTriggerEnter"));
				}
			foreach ((Collider a, Collider b) in touching)
				if (!now.Contains((a, b)) && !now.Contains((b, a)) && Valid(a) && Valid(b)) events.Add((a, b, "OnTriggerExit"));
			touching = now;
			foreach ((Collider a, Collider b, string message) in events)
			{
				Deliver(a, b, message);
				Deliver(b, a, message);
			}
		}

		static bool Valid(Collider c) { return !c.m_Destroyed && c.m_Enabled && c.gameObject.isLive; }

		static void Deliver(Collider to, Collider other, string message)
		{
			if (to.m_Destroyed || !to.gameObject.isLive) return;
			foreach (Component c in to.gameObject.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.m_Awoken) Messages.Send(mb, message, other);
		}
	}
}
