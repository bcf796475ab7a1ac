// Stand-in for Unity's engine (UnityEngine), not the engine itself: objects, components and messages, and the
// host's frames (Awake, Start, Update, coroutines, OnGUI). It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		// True while the object exists; a component lives as long as its game object.
		public static implicit operator bool (Object o) {
			return o != null && !o.destroyed && (!(o is Component c) || c.gameObject);
		}

		public static T Instantiate<T> (T original) where T : Object {
			var t = ((GameObject)(Object)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		/// <summary>
		/// Copies only the components on the original itself, not its child objects, and the copy
		/// is always active. Unity copies the whole hierarchy and keeps the copy of an inactive
		/// original inactive. Passing anything but a GameObject throws an InvalidCastException
		/// here, whereas Unity can also clone a component.
		/// </summary>
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			var prefab = (GameObject)(Object)original;
			var copy = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag, layer = prefab.layer };
			copy.transform.localScale = prefab.transform.localScale;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var c in prefab.components.Skip(1)) {
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				if (k is MonoBehaviour b) b.started = false;
				copy.components.Add(k);
			}
			foreach (var k in copy.components.ToArray()) Engine.Call(k, "Awake");
			return (T)(Object)copy;
		}

		/// <summary>
		/// Takes effect at once, so the object is gone for the rest of the frame; Unity's Destroy
		/// waits until the end of the current frame.
		/// </summary>
		public static void Destroy (Object obj) {
			if (!obj) return;
			obj.destroyed = true;
			if (obj is Component c) c.gameObject.components.Remove(c);
			if (obj is GameObject g) {
				Engine.objects.Remove(g);
				foreach (var child in Engine.objects.Where(o => o.transform.parent == g.transform).ToArray()) Destroy(child);
			}
		}

		public static T FindObjectOfType<T> () where T : Object {
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		bool activeSelf = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject (string name) {
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => this && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool value) => activeSelf = value;

		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		// Awake runs now on an active object; an inactive one is a prefab, whose copies run it.
		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			if (activeInHierarchy) Engine.Call(c, "Awake");
			return c;
		}

		public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();

		// What the rest of the engine sends: collisions, the UI's clicks, the animator's events.
		public void SendMessage (string methodName, object value = null) {
			// A component with no matching method is skipped silently, whereas Unity by default
			// logs an error when no component receives the message.
			foreach (var c in components.ToArray()) {
				var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		// Runs the routine at once up to its first yield.
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext())
				Engine.routines.Add((this, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), Engine.frame));
		}
	}

	public sealed class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public class SerializeField : Attribute { }

	public class SpaceAttribute : Attribute {
		public SpaceAttribute (float height) { }
	}

	// The host's part: the scene, and the frames that run it.
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator body, float wake, int frame)> routines = new List<(MonoBehaviour, IEnumerator, float, int)>();
		internal static int frame;

		public static void Reset () {
			objects.Clear();
			routines.Clear();
			Time.time = 0;
			Screen.width = 1000;
			Screen.height = 800;
			Screen.dpi = 0;
			Input.Clear();
			Application.loaded.Clear();
			Application.opened.Clear();
			Application.platform = RuntimePlatform.Android;
			PlayerPrefs.ints.Clear();
		}

		// One frame of the given length: Start for new behaviours, Update, coroutines, then OnGUI.
		public static void Frame (float seconds = 0.05f) {
			frame++;
			Time.deltaTime = seconds;
			Time.time += seconds;
			foreach (var b in Live().OfType<MonoBehaviour>().Where(b => !b.started)) {
				b.started = true;
				if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
			}
			foreach (var b in Live()) Call(b, "Update");
			foreach (var r in routines.ToArray().Where(r => r.frame < frame && Time.time + 1e-4f >= r.wake)) {
				routines.Remove(r);
				if (r.owner && r.owner.gameObject.activeInHierarchy) r.owner.StartCoroutine(r.body);
			}
			GUI.Begin();
			foreach (var b in Live()) Call(b, "OnGUI");
			Input.Clear();
		}

		public static void Run (float seconds) {
			for (float t = 0; t < seconds - 1e-4f; t += 0.05f) Frame();
		}

		static IEnumerable<Behaviour> Live () {
			return objects.ToArray().SelectMany(o => o.components.OfType<Behaviour>().ToArray()).Where(b => b && b.enabled && b.gameObject.activeInHierarchy);
		}

		internal static object Call (Component c, string method) {
			var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return m?.Invoke(c, null);
		}
	}
}
