// Stand-in for the Unity engine (not the real engine): Host, the frame loop and object registry (host only, not in Unity).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), starts = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
		internal static string[] layers = Builtin();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), (MethodInfo m, Type arg)[]> cache = new Dictionary<(Type, string), (MethodInfo, Type)[]>();
		static float fixedTime;
		static bool inFrame;

		static string[] Builtin()
		{
			var l = new string[32];
			l[0] = "Default"; l[1] = "TransparentFX"; l[2] = "Ignore Raycast"; l[4] = "Water";
			return l;
		}

		public static void SetLayerName(int layer, string name) => layers[layer] = name;

		// The scene that Application.LoadLevelAdditive(name) loads: a builder that makes its objects.
		public static void AddScene(string name, Action build) => scenes[name] = build;

		// One frame: Start, fixed steps with physics, Update, coroutines, LateUpdate, end-of-frame coroutines, destruction.
		public static void Frame(float deltaTime)
		{
			inFrame = true;
			float dt = Math.Min(deltaTime, Time.maximumDeltaTime) * Time.timeScale;
			Time.realtimeSinceStartup += deltaTime;
			Time.deltaTime = dt;
			Time.time += dt;
			Time.frameCount++;
			for (int i = 0; i < starts.Count; i++)
			{
				MonoBehaviour m = starts[i];
				if (!m.live || m.started) continue;
				m.started = true;
				Call(m, "Start");
			}
			starts.Clear();
			if (Time.timeScale > 0f)
			{
				fixedTime += dt;
				while (fixedTime >= Time.fixedDeltaTime)
				{
					fixedTime -= Time.fixedDeltaTime;
					Time.deltaTime = Time.fixedDeltaTime;
					Each("FixedUpdate");
					Physics.Simulate(Time.fixedDeltaTime);
				}
				Time.deltaTime = dt;
			}
			Each("Update");
			Resume(false);
			Each("LateUpdate");
			inFrame = false;
			Resume(true);
			// Queued destruction runs after the end-of-frame coroutines, whereas Unity destroys
			// objects before rendering, so here WaitForEndOfFrame code still finds objects due
			// this frame.
			for (int i = 0; i < doomed.Count; i++)
			{
				if (doomed[i].due > Time.time) continue;
				Object o = doomed[i].obj;
				doomed.RemoveAt(i--);
				Kill(o);
			}
			Input.EndFrame();
		}

		// Forgets every object and scene and resets Time, Input, Screen and layers, for a new scene.
		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.dead = true;
				foreach (Component c in g.comps) c.dead = true;
			}
			objects.Clear(); behaviours.Clear(); starts.Clear(); routines.Clear(); doomed.Clear(); scenes.Clear();
			layers = Builtin();
			fixedTime = 0f;
			Time.deltaTime = Time.time = Time.realtimeSinceStartup = 0f;
			Time.frameCount = 0;
			Time.fixedDeltaTime = 0.02f;
			Time.timeScale = 1f;
			Time.maximumDeltaTime = 0.3333333f;
			Input.Reset();
			Screen.SetResolution(1280, 720, false);
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (m.live && m.started) Call(m, message);
		}

		internal static void SyncTree(GameObject g)
		{
			foreach (Component c in g.comps.ToArray()) (c as MonoBehaviour)?.Sync();
			foreach (Transform k in g.transform.kids.ToArray()) SyncTree(k.gameObject);
		}

		internal static void Kill(Object o)
		{
			if (o.dead) return;
			if (o is GameObject g)
			{
				foreach (Transform k in g.transform.kids.ToArray()) Kill(k.gameObject);
				foreach (Component c in g.comps.ToArray()) if (!(c is Transform)) Kill(c);
				g.transform.parent?.kids.Remove(g.transform);
				g.transform.dead = true;
				objects.Remove(g);
			}
			else if (o is Component c)
			{
				if (c is Transform) return;
				if (c is MonoBehaviour m)
				{
					m.dying = true;
					m.Sync();
					if (m.awoken) Call(m, "OnDestroy");
					behaviours.Remove(m);
				}
				c.gameObject.comps.Remove(c);
			}
			o.dead = true;
		}

		// Runs a coroutine to its next yield and files it under what it waits for.
		internal static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Fail(e, c.owner, "coroutine"); more = false; }
			if (!more || c.stopped)
			{
				routines.Remove(c);
				return;
			}
			object y = c.routine.Current;
			c.endOfFrame = y is WaitForEndOfFrame;
			// Any yielded value other than WaitForEndOfFrame resumes on the next frame, so
			// WaitForSeconds or a yielded coroutine does not wait as it does in Unity.
			c.frame = Time.frameCount + (c.endOfFrame && inFrame ? 0 : 1);
			if (!routines.Contains(c)) routines.Add(c);
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray())
				if (!c.stopped && c.endOfFrame == endOfFrame && Time.frameCount >= c.frame) Step(c);
		}

		// Calls a message by name (private ones too): with arg, a one-parameter method that takes it is preferred.
		internal static bool Call(Component target, string name, object arg = null)
		{
			Type type = target.GetType();
			if (!cache.TryGetValue((type, name), out var ms))
			{
				var l = new List<(MethodInfo, Type)>();
				for (Type t = type; t != null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						ParameterInfo[] ps = mi.GetParameters();
						if (mi.Name == name && ps.Length < 2 && !mi.ContainsGenericParameters) l.Add((mi, ps.Length == 1 ? ps[0].ParameterType : null));
					}
				cache[(type, name)] = ms = l.ToArray();
			}
			MethodInfo m0 = null, m1 = null;
			foreach (var (m, a) in ms)
				if (a == null) m0 = m0 ?? m;
				else if (arg == null ? !a.IsValueType : a.IsInstanceOfType(arg)) m1 = m1 ?? m;
			MethodInfo pick = arg != null ? m1 ?? m0 : m0 ?? m1;
			if (pick == null) return false;
			try { pick.Invoke(target, pick == m1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Fail(e.InnerException, target, name); }
			return true;
		}

		// As the engine does, an exception is logged and the frame goes on.
		static void Fail(Exception e, Component where, string what)
		{
			string at = e.StackTrace?.Split('\n')[0].Trim();
			Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + where.GetType().Name + "." + what + ") " + at);
		}
	}
}
