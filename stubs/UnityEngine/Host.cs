// Stands in for the Unity engine's player: the scene, the prefabs and levels the host hands in, and one frame at a time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Host {
		const float gravity = 9.81f;

		public static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		public static Action<string> levelBuilder = _ => { };
		public static Vector2? click;
		public static bool quitting;
		public static readonly List<string> drawn = new List<string>();
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();

		public static IEnumerable<GameObject> objects { get { return scene.Where(g => g.alive); } }

		// a prefab is kept out of the scene; Resources.Load finds it and Instantiate copies it in
		public static GameObject Prefab(string name) {
			var prefab = new GameObject(name);
			scene.Remove(prefab);
			prefabs[name] = prefab;
			return prefab;
		}

		public static void Clear() {
			scene.Clear();
			prefabs.Clear();
			Input.held.Clear();
			click = null;
			quitting = false;
		}

		// Start once on each new behaviour, Update on all, one physics step, OnGUI on all, then the frame's destroys
		public static void Frame() {
			drawn.Clear();
			var behaviours = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in behaviours.Where(b => !b.started)) {
				b.started = true;
				b.message("Start");
			}
			foreach (var b in behaviours) b.message("Update");
			step();
			foreach (var b in behaviours) b.message("OnGUI");
			foreach (var o in doomed) {
				o.destroyed = true;
				var c = o as Component;
				if (c != null) c.gameObject.components.Remove(c);
			}
			doomed.Clear();
			scene.RemoveAll(g => !g.alive);
			Input.before = new HashSet<KeyCode>(Input.held);
			click = null;
		}

		// a body moves by its velocity, falls unless it rests on top of a solid box, and enters trigger boxes
		static void step() {
			var boxes = objects.Select(g => g.GetComponent<BoxCollider>()).Where(b => b != null).ToList();
			foreach (var body in objects.Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null).ToList()) {
				var from = body.transform.position;
				var tops = boxes.Where(b => !b.isTrigger && Mathf.Abs(from.x - b.transform.position.x) <= b.size.x / 2)
					.Select(b => b.transform.position.y + b.size.y / 2).Where(top => top <= from.y + 0.01f).ToList();
				body.velocity.y -= gravity * Time.deltaTime;
				var to = from + body.velocity * Time.deltaTime;
				if (tops.Any() && to.y < tops.Max()) {
					to.y = tops.Max();
					body.velocity.y = 0;
				}
				body.transform.position = to;
				foreach (var box in boxes.Where(b => b.isTrigger && !b.holds(from) && b.holds(to)))
					body.gameObject.SendMessage("OnTriggerEnter", box);
			}
		}
	}
}
