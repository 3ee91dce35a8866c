// Stand-in only, not Unity API: the frame loop that plays the engine's part. The example and the
// tests drive it (Step, Run, Reset, BeginScene/EndScene); nothing in src/ calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static bool deferring;
		static float fixedAccumulator;
		internal static int frame;
		public static int frameCount { get { return frame; } }
		internal static string pendingLevel;

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static IEnumerable<GameObject> Objects() { return objects.ToArray(); }
		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform c in list[i].transform.m_Children) list.Add(c.gameObject);
			return list;
		}

		/// <summary>Stand-in only: while a scene is built, Awake and OnEnable wait until EndScene,
		/// as a loaded Unity scene has its fields set before they run.</summary>
		public static void BeginScene() { deferring = true; }
		public static void EndScene()
		{
			deferring = false;
			foreach (GameObject go in Objects())
				if (go.isLive)
					foreach (Component c in go.m_Components.ToArray())
						if (c is Behaviour b && !b.m_Awoken && go.isLive) Activate(b);
		}

		internal static void Activate(Behaviour b)
		{
			if (deferring) return;
			MonoBehaviour mb = b as MonoBehaviour;
			if (!b.m_Awoken)
			{
				b.m_Awoken = true;
				if (mb != null) Messages.Send(mb, "Awake", null);
			}
			if (mb != null && b.m_Enabled && !b.m_Destroyed && b.gameObject.isLive) Messages.Send(mb, "OnEnable", null);
		}

		/// <summary>Runs a change of activity or parent, then sends OnEnable/OnDisable (and Awake the
		/// first time) to every object under it whose live state changed.</summary>
		internal static void ChangeLive(GameObject root, Action change)
		{
			List<GameObject> nodes = Subtree(root);
			bool[] was = nodes.Select(n => n.isLive).ToArray();
			change();
			for (int i = 0; i < nodes.Count; i++)
			{
				GameObject go = nodes[i];
				if (go.isLive == was[i]) continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (!(c is Behaviour b) || c.m_Destroyed) continue;
					if (go.isLive) Activate(b);
					else if (b.m_Awoken)
					{
						if (b.m_Enabled && b is MonoBehaviour mb) Messages.Send(mb, "OnDisable", null);
						StopRoutines(b as MonoBehaviour);
					}
				}
			}
		}

		// ---- destruction ----
		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !obj.m_Destroyed && !toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		static readonly List<KeyValuePair<Object, float>> destroyLater = new List<KeyValuePair<Object, float>>();
		internal static void DestroyLater(Object obj, float delay) { destroyLater.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> nodes = Subtree(go);
				foreach (GameObject n in nodes)
					foreach (Component c in n.m_Components.ToArray())
						if (c is Behaviour) DestroyComponent(c, n.isLive);
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				foreach (GameObject n in nodes)
				{
					n.m_Destroyed = true;
					foreach (Component c in n.m_Components) c.m_Destroyed = true;
					objects.Remove(n);
				}
			}
			else if (obj is Component c && !(c is Transform))
			{
				DestroyComponent(c, c.gameObject.isLive);
				c.gameObject.m_Components.Remove(c);
			}
		}

		static void DestroyComponent(Component c, bool live)
		{
			if (c.m_Destroyed) return;
			if (c is MonoBehaviour mb && mb.m_Awoken)
			{
				if (live && mb.m_Enabled) Messages.Send(mb, "OnDisable", null);
				Messages.Send(mb, "OnDestroy", null);
				StopRoutines(mb);
				invokes.RemoveAll(i => i.owner == mb);
			}
			c.m_Destroyed = true;
		}

		static void FlushDestroy()
		{
			foreach (KeyValuePair<Object, float> later in destroyLater.ToArray())
				if (later.Value <= Time.time) { destroyLater.Remove(later); Destroy(later.Key); }
			while (toDestroy.Count > 0)
			{
				Object[] batch = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		// ---- coroutines and invokes ----
		internal sealed class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public float until;
			public int frame;
			public bool done;
			public Coroutine handle;
		}
		sealed class Invocation { public MonoBehaviour owner; public string method; public float due; }

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
		{
			if (e == null) return null;
			if (!owner.gameObject.isLive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Routine r = new Routine { owner = owner };
			r.handle = new Coroutine(r);
			r.stack.Push(e);
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		internal static void StopRoutines(MonoBehaviour owner, IEnumerator only = null)
		{
			if (ReferenceEquals(owner, null)) return;
			foreach (Routine r in routines) if (r.owner == (object)owner && (only == null || r.stack.Contains(only))) r.done = true;
		}

		static void Advance(Routine r)
		{
			while (!r.done)
			{
				IEnumerator top = r.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Debug.LogError(ex.ToString()); r.done = true; return; }
				if (!moved)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) r.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
				r.wait = y;
				r.frame = frame;
				if (y is WaitForSeconds w) r.until = Time.time + w.seconds;
				return;
			}
		}

		enum Phase { Fixed, Update, EndOfFrame }

		static bool Ready(Routine r, Phase phase)
		{
			if (r.done || r.owner.m_Destroyed || !r.owner.gameObject.isLive) return false;
			switch (r.wait)
			{
				case WaitForFixedUpdate _: return phase == Phase.Fixed;
				case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
				case WaitForSeconds _: return phase == Phase.Update && frame > r.frame && Time.time >= r.until - 1e-5f;
				case Coroutine c: return phase == Phase.Update && c.routine.done;
				default: return phase == Phase.Update && frame > r.frame;
			}
		}

		static void Resume(Phase phase)
		{
			foreach (Routine r in routines.ToArray())
				if (Ready(r, phase)) Advance(r);
			routines.RemoveAll(r => r.done || r.owner.m_Destroyed);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + delay });
		}
		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}
		static void RunInvokes()
		{
			foreach (Invocation i in invokes.Where(i => i.due <= Time.time + 1e-5f).OrderBy(i => i.due).ToArray())
			{
				if (!invokes.Remove(i) || i.owner.m_Destroyed) continue;
				if (!Messages.Has(i.owner, i.method, 0))
				{
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
					continue;
				}
				Messages.Call(i.owner, i.method, null);
			}
		}

		// ---- the frame ----
		static IEnumerable<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				if (go.isLive)
					foreach (Component c in go.m_Components)
						if (c is MonoBehaviour mb && mb.m_Enabled && !mb.m_Destroyed) list.Add(mb);
			return list;
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Running())
				if (mb.m_Started && mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.isLive)
					Messages.Send(mb, message, null);
		}

		static void RunStarts()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour mb in Running())
				{
					if (mb.m_Started || !mb.m_Awoken || !mb.m_Enabled || mb.m_Destroyed || !mb.gameObject.isLive) continue;
					mb.m_Started = any = true;
					if (Messages.Call(mb, "Start", null) is IEnumerator e) mb.StartCoroutine(e);
				}
			}
		}

		/// <summary>Stand-in only: plays one frame of dt unscaled seconds.</summary>
		public static void Step(float dt = 1f / 60f)
		{
			frame++;
			Input.BeginFrame();
			Time.realtimeSinceStartup += dt;
			float scaled = dt * Time.timeScale;
			RunStarts();
			fixedAccumulator += scaled;
			// No cap like Unity's Time.maximumDeltaTime bounds this loop, so one long frame runs
			// every owed fixed step: with a fixedDeltaTime of 0.02, a dt of 1 runs 50 FixedUpdates
			// and physics steps.
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Step();
				Resume(Phase.Fixed);
			}
			Time.deltaTime = scaled;
			Time.time += scaled;
			RunStarts();
			Broadcast("Update");
			RunInvokes();
			Resume(Phase.Update);
			Broadcast("LateUpdate");
			// Nothing is rendered here, so WaitForEndOfFrame resumes right after LateUpdate,
			// whereas Unity resumes it only once the frame has been rendered.
			Resume(Phase.EndOfFrame);
			FlushDestroy();
			if (pendingLevel != null)
			{
				foreach (GameObject go in Objects())
					if (go.inWorld && go.transform.m_Parent == null && !go.m_KeepOnLoad) DestroyNow(go);
				Application.loadedLevelName = pendingLevel;
				pendingLevel = null;
			}
		}

		/// <summary>Stand-in only: the app goes to (true) or comes back from (false) the background.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in Running()) Messages.Send(mb, "OnApplicationPause", paused);
		}

		/// <summary>Stand-in only: runs frames for the given unscaled seconds, or until stop says so.</summary>
		public static void Run(float seconds, Func<bool> stop = null, float dt = 1f / 60f)
		{
			for (float t = 0; t < seconds - 1e-6f; t += dt)
			{
				Step(dt);
				if (stop != null && stop()) return;
			}
		}

		/// <summary>Stand-in only: destroys every object (OnDisable/OnDestroy sent) and resets the
		/// clocks, input, level and random seed, for a fresh world.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Objects())
				if (go.transform.m_Parent == null) DestroyNow(go);
			objects.Clear();
			toDestroy.Clear();
			destroyLater.Clear();
			routines.Clear();
			invokes.Clear();
			deferring = false;
			fixedAccumulator = 0;
			frame = 0;
			pendingLevel = null;
			Time.Reset();
			Physics.Reset();
			Input.Reset();
			Application.Reset();
			Random.rng = new System.Random(1);
		}
	}
}
