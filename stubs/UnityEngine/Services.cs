// Stand-in for Unity 4's engine services (UnityEngine): time, input, PlayerPrefs, Resources,
// Application and scene loading, Screen, Camera, GUI, audio, animator, renderers and GUIText.
// They keep the state the scripts set and read; nothing is drawn or heard. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class RPC : Attribute { }

	public static class Time
	{
		static float scaled, unscaled, dt;
		public static float timeScale = 1f;
		public static float deltaTime { get { return dt; } }
		public static float time { get { return scaled; } }
		public static float realtimeSinceStartup { get { return unscaled; } }
		internal static void Advance(float step) { dt = step * timeScale; scaled += dt; unscaled += step; }
		internal static void Reset() { scaled = unscaled = dt = 0; timeScale = 1f; }
	}

	public enum KeyCode { None = 0, J = 106, K = 107, L = 108, U = 117 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 deltaPosition { get; set; }
	}

	/// <summary>Input the host sets: axes and held mouse buttons stay until changed; no key or touch is pressed.</summary>
	public static class Input
	{
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<int> buttons = new HashSet<int>();
		static readonly Touch[] touchList = new Touch[0];
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		/// <summary>
		/// Always false here, so code waiting on J, K, L or U never sees a press; Unity reports
		/// keys pressed this frame.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return buttons.Contains(button); }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return touchList; } }

		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetMouseButton(int button, bool held) { if (held) buttons.Add(button); else buttons.Remove(button); }
		internal static void Reset() { axes.Clear(); buttons.Clear(); }
	}

	/// <summary>Saved values, kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object[] found;
			if (!Host.resources.TryGetValue(path, out found)) return null;
			return Array.Find(found, o => systemTypeInstance.IsInstanceOfType(o));
		}
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object
		{
			Object[] found;
			if (!Host.resources.TryGetValue(path, out found)) return new T[0];
			return Array.ConvertAll(Array.FindAll(found, o => o is T), o => (T)o);
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		/// <summary>
		/// A writable field here, set from the machine running the tests; in Unity platform is a
		/// read-only property.
		/// </summary>
		public static RuntimePlatform platform = Desktop();
		// This machine's desktop platform, unless the host sets another.
		internal static RuntimePlatform Desktop()
		{
			return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		}
		public static string loadedLevelName { get { return Host.LoadedLevel; } }
		public static void LoadLevel(string name) { Host.RequestLoad(name); }
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			op.level = levelName;
			Host.pendingAsync = op;
			return op;
		}
		public static void Quit() { Host.QuitAsked = true; }
	}

	/// <summary>A level loading in the background: progress stops at 0.9 until allowSceneActivation.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal string level;
		public bool allowSceneActivation = true;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
	public sealed class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen
	{
		/// <summary>
		/// Fixed 800 × 480 and writable here; Unity reports the real window size and does not let
		/// scripts set it.
		/// </summary>
		public static int width = 800, height = 480;
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; }
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		float fixedAspect;
		public float aspect
		{
			get { return fixedAspect > 0 ? fixedAspect : Screen.width / (float)Screen.height; }
			set { fixedAspect = value; }
		}
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
				c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, c.z + p.z);
		}
	}

	public class Texture : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Material : Object { public Color color = Color.white; }

	/// <summary>Immediate-mode GUI: buttons answer the click the host placed this step.</summary>
	public class GUI
	{
		internal static Vector2? click;
		static Vector2 origin;
		public delegate void WindowFunction(int id);
		/// <summary>Host side: a click at (x, y), in GUI coordinates, seen by the next OnGUI pass.</summary>
		public static void Click(float x, float y) { click = new Vector2(x, y); }
		static bool Hit(Rect r)
		{
			if (!click.HasValue || !new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height).Contains(click.Value)) return false;
			click = null;
			return true;
		}
		/// <summary>
		/// True only when the host's click, offset by an enclosing Window, falls inside the rect,
		/// and that click is then used up; nothing is drawn, unlike Unity.
		/// </summary>
		public static bool Button(Rect position, string text) { return Hit(position); }
		public static bool Button(Rect position, Texture image) { return Hit(position); }
		public static void DrawTexture(Rect position, Texture image) { }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image) { return Window(id, clientRect, func); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func); }
		static Rect Window(int id, Rect clientRect, WindowFunction func)
		{
			Vector2 old = origin;
			origin = new Vector2(clientRect.x, clientRect.y);
			try { func(id); }
			finally { origin = old; }
			return clientRect;
		}
	}

	public sealed class Gizmos { public static void DrawLine(Vector3 from, Vector3 to) { } }
	public sealed class Debug { public static void Log(object message) { Console.WriteLine(message); } }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float time;
		[NonSerialized] bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; time = 0f; }
		public void Pause() { playing = false; }
		/// <summary>
		/// Does nothing here; Unity makes a temporary object that plays the clip and then removes
		/// itself.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public sealed class Animator : Behaviour
	{
		public float speed = 1f;
		Dictionary<string, int> ints = new Dictionary<string, int>();
		/// <summary>Triggers set and not yet used, for the host to read.</summary>
		public readonly HashSet<string> triggers = new HashSet<string>();
		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
		public void SetTrigger(string name) { triggers.Add(name); }
		internal override void Cloned() { ints = new Dictionary<string, int>(ints); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
		internal override void Cloned() { if (mat != null) mat = new Material { color = mat.color }; }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
		public Color color = Color.white;
	}
}
namespace UnityEngine.UI { class Placeholder { } }
