// Stand-in for the Unity engine: the host's side (scenes, resources, the frame loop), Time and Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static int building, prefabDepth;
		internal static bool inFrame;
		internal static string level, data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "farm-game", "data");
		public static bool quit;
		public static int frameCount;

		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static void RegisterResource(string path, Object asset) => resources[path] = asset;
		public static IEnumerable<GameObject> SceneObjects => objects.Where(g => !g.prefab).ToArray();

		public static GameObject Prefab(Func<GameObject> build)
		{
			prefabDepth++;
			try { return build(); }
			finally { prefabDepth--; }
		}

		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0)
				foreach (var g in objects.ToArray()) if (g.transform.p is null) g.Refresh();
		}

		public static void Reset(string dataFolder)
		{
			foreach (var g in objects.ToArray()) if (g.transform.p is null) g.Kill();
			objects.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); resources.Clear(); scenes.Clear();
			building = prefabDepth = frameCount = 0;
			inFrame = quit = false;
			level = null;
			Time.t = 0; Time.deltaTime = 0; Time.realtimeSinceStartup = 0; Time.timeScale = 1;
			Input.Reset();
			data = Path.Combine(dataFolder, "data");
			PlayerPrefs.Use(Path.Combine(dataFolder, "prefs"));
		}

		public static bool Send(GameObject go, string message, object arg)
		{
			bool any = false;
			foreach (var c in go.comps.ToArray()) any |= Call(c, message, arg);
			return any;
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n && !quit; i++)
			{
				inFrame = true;
				frameCount++;
				// Every frame lasts a fixed sixtieth of a second, scaled by timeScale, in this
				// stub; Unity measures the real time between frames.
				Time.deltaTime = Time.timeScale / 60f;
				Time.t += Time.deltaTime;
				// This advances by a sixtieth of a second per frame whatever the wall clock does,
				// unlike Unity, where it follows real elapsed time.
				Time.realtimeSinceStartup += 1 / 60f;
				Input.Begin();
				foreach (var b in behaviours.ToArray()) if (b.Runs && !b.started) { b.started = true; Call(b, "Start"); }
				// FixedUpdate runs exactly once per frame here, whatever fixedDeltaTime holds;
				// Unity runs it as many times as fixed steps fit into the elapsed time, possibly
				// none.
				Each("FixedUpdate");
				Physics.Step();
				Each("Update");
				foreach (var c in Enumerable.Reverse(routines.ToArray())) if (c.Ready) c.Step();
				routines.RemoveAll(c => c.done || c.owner.destroyed);
				foreach (var v in invokes.ToArray()) v.Run();
				invokes.RemoveAll(v => v.done);
				Each("LateUpdate");
				inFrame = false;
				foreach (var o in doomed.ToArray()) Object.DestroyImmediate(o);
				doomed.Clear();
				behaviours.RemoveAll(b => b.destroyed);
				Input.End();
				if (level != null) { var l = level; level = null; Load(l); }
			}
		}

		static void Each(string m) { foreach (var b in behaviours.ToArray()) if (b.Runs && b.started) Call(b, m); }

		internal static void Load(string name)
		{
			foreach (var g in objects.ToArray()) if (!g.prefab && g.transform.p is null) g.Kill();
			if (scenes.TryGetValue(name, out var build)) Build(build);
			else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		internal static IEnumerable<T> Live<T>() => objects.ToArray().Where(g => !g.prefab && g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>());

		internal static bool Call(Component c, string m, object arg = null)
		{
			var t = c.GetType();
			if (!methods.TryGetValue((t, m), out var f))
			{
				for (var x = t; x != null && f == null; x = x.BaseType)
					f = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(i => i.Name == m && i.GetParameters().Length < 2);
				methods[(t, m)] = f;
			}
			if (f == null) return false;
			var p = f.GetParameters();
			try
			{
				var a = p.Length == 0 ? null : new[] { Arg(arg, p[0].ParameterType) };
				if (f.Invoke(c, a) is IEnumerator e && c is MonoBehaviour b) b.StartCoroutine(e);
			}
			catch (Exception x) { Debug.LogError((x is TargetInvocationException ? x.InnerException : x).ToString()); }
			return true;
		}

		static object Arg(object a, Type t) => a is null ? (t.IsValueType ? Activator.CreateInstance(t) : null)
			: t.IsInstanceOfType(a) || !(a is IConvertible) ? a : Convert.ChangeType(a, t, CultureInfo.InvariantCulture);
	}

	public static class Time
	{
		internal static double t;
		public static float time => (float)t;
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1, fixedDeltaTime = 0.02f;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> next = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly bool[] held = new bool[3], was = new bool[3];
		static readonly int[] first = new int[3];
		static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }

		public static void PressKey(KeyCode k) => next.Add(k);
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static void SetMouseButton(int button, bool isHeld) => held[button] = isHeld;
		public static bool GetMouseButton(int button) => held[button];
		public static bool GetMouseButtonDown(int button) => held[button] && first[button] == Host.frameCount;
		public static void SetTouches(params Touch[] t) => touches = t;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];

		internal static void Begin()
		{
			down.UnionWith(next);
			next.Clear();
			for (int b = 0; b < 3; b++)
			{
				if (held[b] && !was[b]) first[b] = Host.frameCount;
				was[b] = held[b];
			}
		}
		internal static void End() => down.Clear();
		internal static void Reset()
		{
			next.Clear(); down.Clear();
			Array.Clear(held); Array.Clear(was); Array.Clear(first);
			touches = new Touch[0];
			mousePosition = acceleration = Vector3.zero;
		}
	}

	public enum TouchPhase { Began, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { Escape = 27 }
}
