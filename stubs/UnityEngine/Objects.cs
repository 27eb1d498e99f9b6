// Stand-in for Unity 4's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Objects live in the host's scene (see Host.cs); written from the
// scripts' calls, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		string objName = "";
		public virtual string name { get { return objName; } set { objName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		/// <summary>
		/// Plain reference equality here, so a destroyed object's Equals(null) is false; Unity's
		/// Equals applies the same destroyed-counts-as-null check as ==, which gives true.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Host.Clone(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Host.DestroyLater(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			Component c = target as Component;
			GameObject go = c != null ? c.gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool isAsset, keep;
		bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			AddComponent<Transform>();
			if (!asset) Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Host.ActiveChanged(this, value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Host.Added(c);
			return c;
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component
		{
			return components.FindAll(c => !c.destroyed && c is T).ConvertAll(c => (T)c).ToArray();
		}
		/// <summary>
		/// Searches inactive children too, whereas Unity returns a component only when it sits on
		/// an active GameObject.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			T c = GetComponent<T>();
			if (c != null) return c;
			foreach (Transform t in transform)
			{
				c = t.gameObject.GetComponentInChildren<T>();
				if (c != null) return c;
			}
			return null;
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		/// <summary>
		/// Matches the whole name only, whereas Unity walks a name that contains '/' as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Host.Live().Find(g => g.name == name); }
		/// <summary>
		/// This search and the next accept any tag string, giving null or an empty array when
		/// nothing matches, whereas Unity throws for a tag that is not defined in its tag manager.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Host.Live().Find(g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.Live().FindAll(g => g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public Rigidbody2D rigidbody2D { get { return go.rigidbody2D; } }
		public Collider2D collider2D { get { return go.collider2D; } }
		public Renderer renderer { get { return go.renderer; } }
		public AudioSource audio { get { return go.audio; } }
		public GUIText guiText { get { return go.guiText; } }
		public Camera camera { get { return go.camera; } }
		// Called on a stand-in component after Instantiate copied its fields.
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set { if (on != value) { on = value; Host.EnabledChanged(this, value); } }
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal bool done; }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine); }
	}

	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentT; }
			set
			{
				// World position and rotation survive the reparent, but localScale is left as it
				// is, so lossyScale changes with the new parent's scale; Unity keeps the world
				// scale as well, as far as it can.
				Vector3 p = position; Quaternion r = rotation;
				SetParentRaw(value);
				position = p; rotation = r;
			}
		}
		internal void SetParentRaw(Transform value)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = value;
			if (value != null)
			{
				value.children.Add(this);
				if (value.gameObject.isAsset) Host.MarkAsset(gameObject);
			}
		}
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Compares the names of direct children only, whereas Unity's FindChild also accepts a '/'
		/// path.
		/// </summary>
		public Transform FindChild(string name) { return children.Find(c => c.name == name); }
		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.parent = null; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = parentT == null ? Vector3.one : parentT.lossyScale;
				return Vector3.Scale(s, localScale);
			}
		}
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentT == null ? local : parentT.TransformPoint(local);
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			Vector3 q = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
