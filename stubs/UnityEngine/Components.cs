// Stands in for the Unity engine: the built-in components the game uses, with no rendering and plain physics (Host.cs).
namespace UnityEngine {
	public class Camera : Component {
		/// <summary>
		/// Returns the camera of the first live object that has one, with no tag check, unlike
		/// Unity, which looks for an enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { foreach (var g in Host.objects) if (g.GetComponent<Camera>() != null) return g.GetComponent<Camera>(); return null; } }
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		// mass 1, over one step
		public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);
		internal bool holds(Vector3 p) {
			var c = transform.position;
			return Mathf.Abs(p.x - c.x) <= size.x / 2 && Mathf.Abs(p.y - c.y) <= size.y / 2;
		}
	}

	public class MeshCollider : Collider {
		public Mesh sharedMesh;
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
	}

	public class MeshFilter : Component {
		public Mesh mesh = new Mesh();
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class AudioSource : MonoBehaviour {
		public float pitch = 1;
		public bool playOnAwake;
		public bool isPlaying { get; private set; }

		void Start() { if (playOnAwake) Play(); }

		public void Play() {
			isPlaying = true;
			Debug.Log("AudioSource " + name + ": Play");
		}
	}

	public class Texture : Object { }

	public class TextAsset : Object {
		public string text;
	}
}
