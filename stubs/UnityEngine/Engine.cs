// Stand-in for what the Unity engine does around the scripts: the frame loop, messages, coroutines, invokes,
// cloning (Instantiate), destroying and level loading. The example host and the tests drive it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForEndOfFrame : YieldInstruction { }

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double waitUntil;
		internal int resumeFrame;
		internal Coroutine waitFor;
		internal bool done;
	}

	public static class Engine
	{
		internal class Invocation
		{
			public readonly MonoBehaviour owner;
			public readonly string method;
			public double next;
			public readonly float rate;
			public Invocation(MonoBehaviour owner, string method, double next, float rate) { this.owner = owner; this.method = method; this.next = next; this.rate = rate; }
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<(GameObject target, string message, double at)> timedMessages = new List<(GameObject, string, double)>();
		static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
		static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static int pendingLevel = -1;
		internal static bool running;
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		public static int Errors { get; private set; }
		public static void RegisterLevel(int index, Action build) { levels[index] = build; }
		public static IEnumerable<GameObject> Roots { get { return objects.Where(g => !g.destroyed && !g.prefab && g.transform.parent == null).ToArray(); } }

		public static GameObject Prefab(GameObject go) { MarkPrefab(go); return go; }
		internal static void MarkPrefab(GameObject go)
		{
			go.prefab = true;
			foreach (Transform child in go.transform.children) MarkPrefab(child.gameObject);
		}

		internal static void LogError(string message)
		{
			Errors++;
			Console.Error.WriteLine(message);
		}

		// ---- messages ----
		static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
			return methodCache[(type, name)] = list.ToArray();
		}

		static MethodInfo Pick(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo best = null;
			foreach (MethodInfo m in Methods(mb.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (best == null || !hasArg) best = m; }
				else if (arg == null ? !ps[0].ParameterType.IsValueType || !hasArg : ps[0].ParameterType.IsInstanceOfType(arg))
				{
					if (best == null || hasArg) best = m;
				}
			}
			return best;
		}

		// Calls a message method if the behaviour has it; an IEnumerator result runs as a coroutine (then returns its Coroutine).
		internal static object Call(MonoBehaviour mb, string name, object arg, bool hasArg = false)
		{
			MethodInfo m = Pick(mb, name, arg, hasArg);
			if (m == null) return null;
			object result = null;
			try
			{
				object[] args = m.GetParameters().Length == 0 ? null : new[] { arg ?? Default(m.GetParameters()[0].ParameterType) };
				result = m.Invoke(mb, args);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			return result is IEnumerator routine ? StartCoroutine(mb, routine) : result;
		}
		static object Default(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

		internal static bool Send(GameObject go, string name, object arg)
		{
			if (!go || !go.activeInHierarchy) return false;
			bool received = false;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (mb.destroyed || Pick(mb, name, arg, arg != null) == null) continue;
				received = true;
				Call(mb, name, arg, arg != null);
			}
			return received;
		}

		static void LogException(Exception e)
		{
			string where = (e.StackTrace ?? "").Split('\n').FirstOrDefault(l => !l.Contains("System.Reflection"))?.Trim();
			LogError(e.GetType().Name + ": " + e.Message + (where == null ? "" : "\n  " + where));
		}

		// ---- life cycle ----
		internal static void Added(MonoBehaviour mb) { behaviours.Add(mb); }

		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake", null);
			if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable", null);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (go.prefab) return;
			foreach (GameObject g in nowActive ? go.ActiveHierarchy().ToArray() : Hierarchy(go).Where(g => SelfActiveUpTo(g, go)).ToArray())
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
				{
					if (nowActive)
					{
						if (!mb.awoken) Wake(mb);
						else if (mb.enabled) Call(mb, "OnEnable", null);
					}
					else
					{
						coroutines.RemoveAll(c => c.owner == mb);
						if (mb.awoken && mb.enabled) Call(mb, "OnDisable", null);
					}
				}
			if (!nowActive)
				foreach (GameObject g in Hierarchy(go))
					foreach (Animator a in g.components.OfType<Animator>()) a.Rebind();
		}
		static IEnumerable<GameObject> Hierarchy(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				foreach (GameObject g in Hierarchy(child.gameObject)) yield return g;
		}
		static bool SelfActiveUpTo(GameObject g, GameObject top)
		{
			for (Transform t = g.transform; t.gameObject != top; t = t.parent)
				if (!t.gameObject.activeSelf) return false;
			return true;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e) { co.done = true; LogException(e); return; }
			object y = co.routine.Current;
			co.waitFor = y as Coroutine;
			// Whatever is yielded, the routine resumes no earlier than the next frame, so
			// WaitForEndOfFrame waits a whole frame here, unlike Unity, which resumes it at the
			// end of the same frame.
			co.waitUntil = y is WaitForSeconds w ? Time.timeD + w.seconds - 1e-9 : 0;
			co.resumeFrame = Time.frameCount + 1;
		}

		// ---- cloning ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			clone.transform.position = position ?? source.transform.position;
			clone.transform.rotation = rotation ?? source.transform.rotation;
			// Awake and OnEnable of a clone run at once only inside Frame; a clone made between
			// frames waits for the next Frame, unlike Unity, which calls them before Instantiate
			// returns.
			if (running && clone.activeInHierarchy)
				foreach (GameObject g in clone.ActiveHierarchy().ToArray())
					foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) Wake(mb);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, self = source.self };
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localEulerAngles = source.transform.localEulerAngles;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType());
				if (c is Behaviour b) ((Behaviour)copy).on = b.on;
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children.ToArray()) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		// Unity copies serialised fields: every field of its own components, public or [SerializeField] ones of scripts.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool builtIn = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every public or [SerializeField] instance field is copied whatever its type,
					// including readonly fields and types such as Dictionary, unlike Unity, which
					// skips fields it can't serialise and leaves them as the new instance's
					// initialisers set them.
					if (f.IsDefined(typeof(NonSerializedAttribute)) || !(builtIn || f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				if (typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			// A generic collection is copied but the Object references in it are not remapped,
			// unlike Unity, which points references inside the copied hierarchy at the clone's
			// objects in lists just as in single fields.
			if (value is ICollection && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
			// Other class instances are shared between the original and the clone, unlike Unity,
			// which gives the clone its own copy of a [Serializable] class field.
			return value;
		}

		// ---- destroying ----
		internal static void ScheduleDestroy(Object obj, float delay) { destroys.Add((obj, Time.timeD + delay)); }

		/// <summary>
		/// Destroying never sends OnDestroy, unlike Unity, which sends it to the scripts being
		/// destroyed.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) ActivationChanged(go, false);
				go.transform.parent?.children.Remove(go.transform);
				foreach (GameObject g in Hierarchy(go).ToArray())
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			Sweep();
		}

		static void Sweep()
		{
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			coroutines.RemoveAll(c => c.owner.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
		}

		// ---- the frame ----
		public static void Run(float seconds)
		{
			for (int i = 0, n = (int)Math.Round(seconds * 60); i < n; i++) Frame();
		}

		public static void Frame()
		{
			Time.Advance();
			running = true;
			try
			{
				Input.BeginFrame();
				foreach (MonoBehaviour mb in Active())
					if (!mb.awoken) Wake(mb);
				foreach (MonoBehaviour mb in Active())
					if (mb.awoken && mb.enabled && !mb.started && mb.gameObject.activeInHierarchy) { mb.started = true; Call(mb, "Start", null); }
				// FixedUpdate runs exactly once per frame and after Update, unlike Unity, which
				// runs it on its own fixed time step before Update, zero or several times per
				// frame.
				foreach (string phase in new[] { "Update", "FixedUpdate" })
					foreach (MonoBehaviour mb in Active())
						if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, phase, null);
				foreach (Coroutine co in coroutines.ToArray())
				{
					if (co.done || co.owner.destroyed) continue;
					if (Time.frameCount >= co.resumeFrame && Time.timeD >= co.waitUntil && (co.waitFor == null || co.waitFor.done)) Step(co);
				}
				coroutines.RemoveAll(c => c.done);
				foreach (Invocation inv in invokes.ToArray())
				{
					if (Time.timeD < inv.next || !invokes.Contains(inv) || !inv.owner.gameObject.activeInHierarchy) continue;
					if (inv.rate > 0) inv.next += inv.rate; else invokes.Remove(inv);
					if (Pick(inv.owner, inv.method, null, false) == null) LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
					else Call(inv.owner, inv.method, null);
				}
				foreach (var message in timedMessages.Where(m => Time.timeD >= m.at).ToArray())
				{
					timedMessages.Remove(message);
					if (message.target) message.target.SendMessage(message.message);
				}
				Physics.Step();
				foreach (var d in destroys.Where(d => Time.timeD >= d.at).ToArray())
				{
					destroys.Remove(d);
					DestroyNow(d.obj);
				}
				foreach (AsyncOperation op in loads.ToArray()) op.Advance();
			}
			finally { running = false; }
			if (pendingLevel >= 0) Load();
		}

		static IEnumerable<MonoBehaviour> Active()
		{
			return behaviours.Where(mb => !mb.destroyed && !mb.gameObject.prefab && mb.gameObject.activeInHierarchy).ToArray();
		}

		static void Load()
		{
			int level = pendingLevel;
			pendingLevel = -1;
			loads.Clear();
			foreach (GameObject root in Roots.Where(r => !r.kept)) DestroyNow(root);
			Application.loadedLevel = level;
			if (levels.TryGetValue(level, out Action build)) build();
			else LogError("Level '" + level + "' couldn't be loaded because it has not been added to the build settings.");
		}

		public static void Reset()
		{
			foreach (GameObject root in Roots) DestroyNow(root);
			objects.Clear();
			behaviours.Clear();
			colliders.Clear();
			coroutines.Clear();
			invokes.Clear();
			timedMessages.Clear();
			destroys.Clear();
			loads.Clear();
			pendingLevel = -1;
			PlayerPrefs.DeleteAll();
			Time.Restart();
			Input.Restart();
			AudioListener.volume = 1;
			Errors = 0;
		}
	}
}
