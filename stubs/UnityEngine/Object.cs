// Stands in for the Unity engine: objects, components and the scene they live in (see Host.cs for the frame loop).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;
		internal virtual bool alive { get { return !destroyed; } }

		public static implicit operator bool(Object o) { return (object)o != null && o.alive; }

		/// <summary>
		/// Copies only a GameObject and casts anything else, and it shallow-copies the components
		/// with MemberwiseClone. Unity clones any Object, children included, and the copy's
		/// Transform here still points at the prefab's GameObject.
		/// </summary>
		public static Object Instantiate(Object original) {
			var prefab = (GameObject)original;
			var copy = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag };
			copy.components.Clear();
			foreach (var c in prefab.components) copy.add((Component)c.MemberwiseClone());
			return copy;
		}

		// takes effect at the end of the frame, as in Unity
		public static void Destroy(Object o) { if (o) Host.doomed.Add(o); }

		/// <summary>
		/// Empty here. In Unity it keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { }
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Host.scene.Add(this);
		}

		internal override bool alive { get { return !destroyed && (transform.parent == null || transform.parent.gameObject.alive); } }
		public Transform transform { get { return GetComponent<Transform>(); } }

		public T AddComponent<T>() where T : Component, new() { return (T)add(new T()); }
		internal Component add(Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public static GameObject Find(string name) { return Host.objects.FirstOrDefault(g => g.name == name); }

		public void SendMessage(string methodName, object value) {
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.message(methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal override bool alive { get { return !destroyed && gameObject.alive; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public bool CompareTag(string tag) { return gameObject.tag == tag; }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T[] GetComponentsInChildren<T>() where T : Component {
			return Host.objects.Where(g => g.transform.IsChildOf(transform)).Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();
		}
	}

	public class MonoBehaviour : Component {
		public bool useGUILayout = true;
		internal bool started;

		// Unity's message methods (Start, Update, OnGUI, OnTriggerEnter, SendMessage's) are private and found by name.
		internal void message(string methodName, params object[] args) {
			var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(this, args);
		}
	}

	public class Transform : Component {
		Transform _parent;
		public Vector3 localPosition, localEulerAngles;

		// keeps the world position, as Unity does
		public Transform parent {
			get { return _parent; }
			set { var p = position; _parent = value; position = p; }
		}
		public Vector3 position {
			// Adds the parent's position only and ignores its rotation and scale, unlike Unity.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		public bool IsChildOf(Transform t) { return this == t || (_parent != null && _parent.IsChildOf(t)); }
	}
}
