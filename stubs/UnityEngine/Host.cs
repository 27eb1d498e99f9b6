// The host side of the engine stand-in: what Unity does around the scripts. It keeps the scene,
// calls the scripts' messages by name, runs coroutines, steps time, clones prefabs, loads scenes
// through builders the host registered, and holds prefabs and resources. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, Object[]> resources = new Dictionary<string, Object[]>();
		internal static Dictionary<string, int> layers = new Dictionary<string, int>();
		static List<Component> unborn = new List<Component>();
		static int building;
		static string pendingLevel;
		internal static AsyncOperation pendingAsync;

		/// <summary>Length of one step in seconds (unscaled).</summary>
		public static float StepLength = 0.02f;
		/// <summary>Errors the scripts threw from their messages; Unity logs them and goes on.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>The loaded level's name.</summary>
		public static string LoadedLevel = "";
		public static bool QuitAsked;
		/// <summary>Run by Reset, so each stand-in can clear its own state.</summary>
		public static event Action Resetting;
		/// <summary>Run once each step before FixedUpdate (EasyTouch's held buttons, Photon's ticks).</summary>
		public static event Action Stepping;

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) go.destroyed = true;
			objects.Clear(); routines.Clear(); doomed.Clear(); scenes.Clear(); resources.Clear(); layers.Clear(); unborn.Clear();
			Errors.Clear(); building = 0; pendingLevel = null; pendingAsync = null; LoadedLevel = ""; QuitAsked = false;
			// Screen size is set to a fixed 800 by 480 here, whereas Unity reports the real
			// display.
			Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); GUI.click = null; Screen.width = 800; Screen.height = 480;
			Application.platform = Application.Desktop(); Physics2D.contacts.Clear();
			Stepping = null;
			if (Resetting != null) Resetting();
		}

		// --- Building scenes, prefabs and resources ---

		/// <summary>Builds objects as a scene load would: their Awake and OnEnable run once all are built.</summary>
		public static void Build(Action builder)
		{
			building++;
			try { builder(); }
			finally { building--; }
			if (building == 0) Wake();
		}
		/// <summary>An object kept as an asset (a prefab): outside the scene, it gets no messages.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, true); }
		/// <summary>A child object under parent, made an asset with it when the parent is one.</summary>
		public static GameObject Child(Transform parent, string name, float x = 0, float y = 0)
		{
			GameObject go = new GameObject(name, parent.gameObject.isAsset);
			if (go.isAsset) Host.objects.Remove(go);
			go.transform.SetParentRaw(parent);
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}
		public static void Resource(string name, params Object[] assets) { resources[name] = assets; }
		public static void Layer(string name, int index) { layers[name] = index; }
		public static void Scene(string name, Action builder) { scenes[name] = builder; }

		internal static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			objects.Remove(go);
			foreach (Transform c in go.transform.children) MarkAsset(c.gameObject);
		}

		internal static List<GameObject> Live()
		{
			return objects.FindAll(g => !g.destroyed && g.activeInHierarchy);
		}

		// --- Loading levels ---

		internal static void RequestLoad(string level) { pendingLevel = level; }
		static void Load(string level)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep) DestroyNow(go);
			LoadedLevel = level;
			Action builder;
			// A level with no registered builder still clears the scene and becomes LoadedLevel,
			// leaving an empty scene; Unity logs an error for a scene not added to the build and
			// keeps the current one.
			if (scenes.TryGetValue(level, out builder)) Build(builder);
		}

		// --- The step loop ---

		/// <summary>Runs one frame: Start, FixedUpdate and physics, Update, coroutines, OnGUI, then destroys and loads.</summary>
		public static void Step()
		{
			Time.Advance(StepLength);
			if (Stepping != null) Stepping();
			StartAll();
			// FixedUpdate and the physics step run exactly once per step while time is not paused;
			// Unity runs FixedUpdate zero or more times a frame at its own fixed timestep.
			if (Time.timeScale > 0f)
			{
				Call("FixedUpdate");
				Physics2D.Step(Time.deltaTime);
			}
			StartAll();
			Call("Update");
			foreach (Routine r in routines.ToArray()) r.Tick();
			routines.RemoveAll(r => r.done);
			Call("LateUpdate");
			Call("OnGUI");
			GUI.click = null;
			EndStep();
		}
		/// <summary>Steps for the given number of (unscaled) seconds.</summary>
		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / StepLength - 1e-4);
			for (int i = 0; i < n; i++) Step();
		}
		/// <summary>Steps until the condition holds, for at most the given seconds; returns whether it held.</summary>
		public static bool RunUntil(Func<bool> condition, float seconds)
		{
			for (float t = 0; t < seconds; t += StepLength)
			{
				if (condition()) return true;
				Step();
			}
			return condition();
		}

		static void EndStep()
		{
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
			{
				if (d.Value > Time.time) continue;
				doomed.Remove(d);
				DestroyNow(d.Key);
			}
			// An async load reaches 0.9 progress after one step and, once activation is allowed,
			// loads at the next step's end whatever the scene holds; Unity's progress climbs as
			// the loading actually proceeds.
			if (pendingAsync != null && pendingAsync.progress < 0.9f) pendingAsync.progress = 0.9f;
			else if (pendingAsync != null && pendingAsync.allowSceneActivation && pendingLevel == null)
			{
				AsyncOperation op = pendingAsync;
				pendingAsync = null;
				Load(op.level);
				op.progress = 1f;
				op.isDone = true;
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour m = c as MonoBehaviour;
					if (m != null && !m.destroyed && m.enabled && m.awoken) yield return m;
				}
			}
		}
		static void StartAll()
		{
			foreach (MonoBehaviour m in Behaviours())
				if (!m.started)
				{
					m.started = true;
					Invoke(m, "Start");
				}
		}
		static void Call(string message)
		{
			foreach (MonoBehaviour m in Behaviours())
				if (m.started && !m.destroyed && m.enabled && m.gameObject.activeInHierarchy) Invoke(m, message);
		}

		// --- Messages by name ---

		static Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static MethodInfo Find(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name) { m = mi; break; }
			methods[key] = m;
			return m;
		}
		/// <summary>Calls the named method on the behaviour, as Unity calls a message; returns whether it had one.</summary>
		public static bool Invoke(MonoBehaviour target, string message, params object[] args)
		{
			MethodInfo m = Find(target.GetType(), message);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
				if (r is IEnumerator) StartRoutine(target, (IEnumerator)r);
			}
			catch (TargetInvocationException e)
			{
				Errors.Add(e.InnerException);
				Console.Error.WriteLine(message + " in " + target.GetType().Name + ": " + e.InnerException);
			}
			return true;
		}
		/// <summary>Sends a message to every script on the object (as the input system sends OnMouseDown).</summary>
		public static void Send(GameObject target, string message, params object[] args)
		{
			foreach (Component c in target.components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && !m.destroyed && m.awoken) Invoke(m, message, args);
			}
		}
		/// <summary>Sends a message to every live script in the scene (as PUN sends its callbacks).</summary>
		public static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour m in Behaviours()) Invoke(m, message, args);
		}

		// --- Coming alive and going away ---

		internal static void Added(Component c)
		{
			if (c is Transform) return;
			unborn.Add(c);
			if (building == 0) Wake();
		}
		static void Wake()
		{
			foreach (Component c in unborn.ToArray())
			{
				if (c.destroyed || c.go.isAsset) { unborn.Remove(c); continue; }
				if (!c.go.activeInHierarchy) continue;
				unborn.Remove(c);
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null || m.awoken) continue;
				m.awoken = true;
				Invoke(m, "Awake");
				if (m.enabled && !m.destroyed) Invoke(m, "OnEnable");
			}
		}
		internal static void EnabledChanged(Behaviour b, bool on)
		{
			MonoBehaviour m = b as MonoBehaviour;
			if (m != null && m.awoken && m.go.activeInHierarchy) Invoke(m, on ? "OnEnable" : "OnDisable");
		}
		internal static void ActiveChanged(GameObject go, bool on)
		{
			if (on) { Wake(); return; }
			foreach (Component c in go.components)
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && m.awoken && m.enabled) Invoke(m, "OnDisable");
			}
			routines.RemoveAll(r => r.owner.go == go);
		}

		internal static void DestroyLater(Object obj, float t)
		{
			doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = obj as Component;
				if (c != null) Gone(c);
				obj.destroyed = true;
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray()) Gone(c);
			go.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
		}
		static void Gone(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null && m.awoken && !m.destroyed)
			{
				if (m.enabled && m.go.activeInHierarchy) Invoke(m, "OnDisable");
				Invoke(m, "OnDestroy");
			}
			routines.RemoveAll(r => r.owner == c);
			c.destroyed = true;
			if (!(c is Transform)) c.go.components.Remove(c);
		}

		// --- Instantiate ---

		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			Component comp = original as Component;
			GameObject source = comp != null ? comp.gameObject : original as GameObject;
			if (source == null) throw new ArgumentException("Instantiate: not a GameObject or Component: " + original);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			building++;
			GameObject copy;
			try
			{
				copy = CopyTree(source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> p in map)
					if (p.Key is Component) CopyFields((Component)p.Key, (Component)p.Value, map);
				if (position.HasValue) { copy.transform.localPosition = position.Value; copy.transform.localRotation = rotation; }
			}
			finally { building--; }
			if (building == 0) Wake();
			return comp != null ? map[comp] : copy;
		}
		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag; go.layer = src.layer;
			if (!src.activeSelf) go.SetActive(false);
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.SetParentRaw(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
			foreach (Component c in go.components) Added(c);
			return go;
		}
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool stub = from.GetType().Assembly == typeof(Host).Assembly;
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
			{
				bool own = stub || t.Assembly == typeof(Host).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!own && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			to.Cloned();
		}
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null) { Object n; return map.TryGetValue(o, out n) ? n : o; }
			Array a = value as Array;
			if (a != null)
			{
				Array c = (Array)a.Clone();
				for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), map), i);
				return c;
			}
			IList l = value as IList;
			if (l != null && value.GetType().IsGenericType)
			{
				IList c = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in l) c.Add(Remap(e, map));
				return c;
			}
			// A plain serializable class or a dictionary in a field is handed back as is, so the
			// clone shares the original's instance; Unity deep-copies serializable classes and
			// does not serialize dictionaries, so its clone keeps its own.
			return value;
		}

		// --- Coroutines ---

		class Routine
		{
			internal MonoBehaviour owner;
			internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
			internal Coroutine handle = new Coroutine();
			internal bool done;
			object wait;
			float until;

			internal void Tick()
			{
				if (done) return;
				if (owner.destroyed || !owner.go.activeInHierarchy) { Finish(); return; }
				if (wait is WaitForSeconds && Time.time < until - 1e-5f) return;
				if (wait is WWW && !((WWW)wait).isDone) return;
				if (wait is AsyncOperation && !((AsyncOperation)wait).isDone) return;
				if (wait is Coroutine && !((Coroutine)wait).done) return;
				Advance();
			}
			internal void Advance()
			{
				wait = null;
				while (stack.Count > 0)
				{
					IEnumerator top = stack.Peek();
					bool more;
					try { more = top.MoveNext(); }
					catch (Exception e)
					{
						Errors.Add(e);
						Console.Error.WriteLine("coroutine in " + owner.GetType().Name + ": " + e);
						Finish();
						return;
					}
					if (!more) { stack.Pop(); continue; }
					object cur = top.Current;
					if (cur is IEnumerator) { stack.Push((IEnumerator)cur); continue; }
					wait = cur;
					if (cur is WaitForSeconds) until = Time.time + ((WaitForSeconds)cur).seconds;
					return;
				}
				Finish();
			}
			void Finish() { done = true; handle.done = true; }
		}
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
		{
			Routine r = new Routine();
			r.owner = owner;
			r.stack.Push(e);
			routines.Add(r);
			r.Advance();
			return r.handle;
		}
	}
}
