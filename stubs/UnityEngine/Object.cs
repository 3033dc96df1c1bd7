// Stand-in for the Unity engine: objects, game objects, components, scripts and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string n = "";
		public virtual string name { get => n; set => n = value; }
		public HideFlags hideFlags;

		static bool Alive(Object o) => o is not null && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => a is null ? !Alive(b) : b is null ? !a : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => (o is null || o is Object) && this == (Object)o;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object => Clone(original, position, rotation, parent, false);

		/// <summary>
		/// Outside RunFrames this destroys at once; Unity always delays Destroy until after the
		/// current update loop.
		/// </summary>
		public static void Destroy(Object o) { if (Host.inFrame) Host.doomed.Add(o); else DestroyImmediate(o); }
		public static void DestroyImmediate(Object o)
		{
			if (o is GameObject g) g.Kill();
			else if (o is Component c) c.Kill();
			else if (o is not null) o.destroyed = true;
		}
		public static T[] FindObjectsOfType<T>() where T : Object => Host.Live<T>().ToArray();

		static readonly HashSet<Type> core = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

		static T Clone<T>(T orig, Vector3? pos, Quaternion rot, Transform parent, bool world) where T : Object
		{
			if (orig is null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (orig is not GameObject && orig is not Component)
			{
				var a = (Object)orig.MemberwiseClone();
				a.name += "(Clone)";
				return (T)a;
			}
			var src = orig is Component oc ? oc.gameObject : (GameObject)(Object)orig;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = Copy(src, map, null);
			foreach (var p in map.ToArray())
				if (p.Key is Component k && k is not Transform) Fields(k, p.Value, map);
			root.name = src.name + "(Clone)";
			var rt = root.transform;
			if (parent is null && pos == null || world) { pos = src.transform.position; rot = src.transform.rotation; }
			if (parent is not null) { rt.p = parent; parent.kids.Add(rt); }
			if (pos != null) { rt.position = pos.Value; rt.rotation = rot; }
			root.Refresh();
			return (T)map[orig];
		}

		static GameObject Copy(GameObject g, Dictionary<object, object> map, Transform parent)
		{
			var n = new GameObject(g.name) { tag = g.tag, layer = g.layer, self = g.self };
			Transform s = g.transform, t = n.transform;
			map[g] = n;
			map[s] = t;
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			if (parent is not null) { t.p = parent; parent.kids.Add(t); }
			foreach (var c in g.comps)
				if (c is not Transform)
				{
					var d = (Component)Activator.CreateInstance(c.GetType(), true);
					if (c is Behaviour b) ((Behaviour)d).on = b.on;
					n.Attach(d);
					map[c] = d;
				}
			foreach (var k in s.kids) Copy(k.gameObject, map, t);
			return n;
		}

		static void Fields(object from, object to, Dictionary<object, object> map)
		{
			for (var t = from.GetType(); !core.Contains(t); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Copyable(f.FieldType)) f.SetValue(to, Dup(f.GetValue(from), map));
		}

		static bool Copyable(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| t.IsArray && t.GetArrayRank() == 1 && Copyable(t.GetElementType())
			|| t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Copyable(t.GetGenericArguments()[0])
			|| t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

		static object Dup(object v, Dictionary<object, object> map)
		{
			if (v is null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a)
			{
				var r = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < r.Length; i++) r.SetValue(Dup(a.GetValue(i), map), i);
				return r;
			}
			var c = Activator.CreateInstance(v.GetType(), true);
			if (v is IList l) foreach (var x in l) ((IList)c).Add(Dup(x, map));
			else Fields(v, c, map);
			return c;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool prefab, self = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			prefab = Host.prefabDepth > 0;
			Attach(transform = new Transform());
			Host.objects.Add(this);
			foreach (var t in components) AddComponent(t);
		}

		public GameObject gameObject => this;
		public bool activeSelf => self;
		public bool activeInHierarchy => self && (transform.p is null || transform.p.gameObject.activeInHierarchy);
		public void SetActive(bool v) { if (self != v) { self = v; Refresh(); } }

		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray();
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps).Where(t.IsInstanceOfType).ToArray();
		public T GetComponentInParent<T>() { for (var t = transform; t is not null; t = t.p) if (t.gameObject.GetComponent<T>() is T c) return c; return default; }
		IEnumerable<GameObject> Tree(bool all) => all || activeInHierarchy ? transform.kids.ToArray().SelectMany(k => k.gameObject.Tree(all)).Prepend(this) : Enumerable.Empty<GameObject>();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			Attach(c);
			(c as MonoBehaviour)?.Sync();
			return c;
		}
		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour m) Host.behaviours.Add(m);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Host.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			var s = name.Split('/');
			return Host.Live<Transform>().FirstOrDefault(t => Path(t, s, s.Length - 1))?.gameObject;
		}
		static bool Path(Transform t, string[] s, int i) => i < 0 || (s[i] == "" ? i == 0 && t is null : t is not null && t.name == s[i] && Path(t.p, s, i - 1));

		internal void Refresh()
		{
			if (prefab || destroyed) return;
			foreach (var c in comps.ToArray()) (c as MonoBehaviour)?.Sync();
			foreach (var k in transform.kids.ToArray()) k.gameObject.Refresh();
		}
		internal void Kill()
		{
			if (destroyed) return;
			foreach (var k in transform.kids.ToArray()) k.gameObject.Kill();
			foreach (var c in comps.ToArray()) c.Kill();
			destroyed = true;
			transform.p?.kids.Remove(transform);
			transform.p = null;
			Host.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag => go.tag;
		public bool CompareTag(string t) => go.tag == t;
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type t) => go.GetComponent(t);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => go.GetComponentsInChildren(t, includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		internal virtual void Kill() { destroyed = true; go.comps.Remove(this); }
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		public bool enabled { get => on; set { if (on != value) { on = value; (this as MonoBehaviour)?.Sync(); } } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;
		internal bool Runs => live && !destroyed;

		internal void Sync()
		{
			if (destroyed || go.prefab) return;
			if (!awoken && go.activeInHierarchy)
			{
				if (Host.building > 0) return;
				awoken = true;
				Host.Call(this, "Awake");
				if (destroyed) return;
			}
			bool a = go.activeInHierarchy, l = a && awoken && on;
			if (l == live) return;
			live = l;
			if (!a) StopAllCoroutines();
			Host.Call(this, l ? "OnEnable" : "OnDisable");
		}
		internal override void Kill()
		{
			if (destroyed) return;
			if (live) { live = false; Host.Call(this, "OnDisable"); }
			if (awoken) Host.Call(this, "OnDestroy");
			StopAllCoroutines();
			base.Kill();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
			var c = new Coroutine(this, routine);
			Host.routines.Add(c);
			c.Step();
			return c;
		}
		public void StopAllCoroutines() { foreach (var c in Host.routines) if (c.owner == (object)this) c.done = true; }

		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.invokes.Add(new Invocation { owner = this, method = methodName, next = Time.t + time, rate = repeatRate });
	}

	class Invocation
	{
		internal MonoBehaviour owner;
		internal string method;
		internal double next;
		internal float rate;
		internal bool done;

		internal void Run()
		{
			while (!done && next <= Time.t)
			{
				done = owner.destroyed || rate <= 0;
				next += rate;
				if (owner.Runs) Host.Call(owner, method);
			}
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		int frame;
		Coroutine wait;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
		/// <summary>
		/// A coroutine whose behaviour is disabled while its object stays active pauses here until
		/// it is re-enabled; Unity keeps running it and stops coroutines only on deactivation or
		/// destruction.
		/// </summary>
		internal bool Ready => !done && owner.Runs && frame < Host.frameCount && (wait == null || wait.done);

		internal void Step()
		{
			frame = Host.frameCount;
			wait = null;
			try
			{
				while (stack.Count > 0 && !done)
				{
					var e = stack.Peek();
					if (!e.MoveNext()) { stack.Pop(); continue; }
					if (e.Current is IEnumerator n) { stack.Push(n); continue; }
					wait = e.Current as Coroutine;
					return;
				}
			}
			catch (Exception x) { Debug.LogError(x.ToString()); }
			done = true;
		}
	}
}
