// Stand-in for Unity's engine (UnityEngine), not the engine itself: input, scene requests, settings, log, media
// records, the nav agent and immediate-mode GUI. The host gives input for the next frame and reads the records.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape }
	public enum RuntimePlatform { Android, WindowsEditor, OSXEditor }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static bool mouseButtonDown;
		public static KeyCode keyDown;

		public static Touch GetTouch (int index) => touches[index];
		/// <summary>
		/// Only button 0 can report a press here; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown (int button) => button == 0 && mouseButtonDown;
		public static bool GetKeyDown (KeyCode key) => keyDown == key;

		internal static void Clear () {
			touches = new Touch[0];
			mouseButtonDown = false;
			keyDown = KeyCode.None;
		}
	}

	// Scenes are not loaded: each level asked for is recorded, and so is each address opened.
	public static class Application {
		public static int loadedLevel;
		public static string loadedLevelName = "";
		public static RuntimePlatform platform;
		public static readonly List<string> loaded = new List<string>();
		public static readonly List<string> opened = new List<string>();

		public static void LoadLevel (int index) => loaded.Add(index.ToString());
		public static void LoadLevel (string name) => loaded.Add(name);
		public static void LoadLevelAsync (int index) => LoadLevel(index);
		public static void OpenURL (string url) => opened.Add(url);
	}

	public static class PlayerPrefs {
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		/// <summary>
		/// Values live only in memory and are cleared by Engine.Reset, while Unity's PlayerPrefs
		/// are stored on the device.
		/// </summary>
		public static int GetInt (string key) => ints.TryGetValue(key, out int value) ? value : 0;
		public static void SetInt (string key, int value) => ints[key] = value;
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine(message);
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public bool isPlaying;
		public readonly List<AudioClip> played = new List<AudioClip>();
		/// <summary>
		/// Only records the clip and leaves isPlaying unchanged; Unity plays the sound.
		/// </summary>
		public void PlayOneShot (AudioClip clip) => played.Add(clip);
	}

	public class Animation : Behaviour {
		public bool isPlaying;
	}

	public class Material {
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat (string name, float value) => floats[name] = value;
		public float GetFloat (string name) => floats.TryGetValue(name, out float value) ? value : 0;
	}

	public class Renderer : Component {
		Material own;
		public Material material => own ?? (own = new Material());
	}

	public class Animator : Behaviour {
		public readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public void SetTrigger (string name) => values[name] = true;
		public void SetBool (string name, bool value) => values[name] = value;
		public void SetFloat (string name, float value) => values[name] = value;
	}

	public class ParticleSystem : Component {
		public bool isPlaying;
		/// <summary>
		/// Nothing sets isPlaying back to false, unlike Unity, where a system that is not looping
		/// stops after its duration.
		/// </summary>
		public void Play () => isPlaying = true;
	}

	// Blank placeholder art: a size and nothing to draw.
	public class Texture2D : Object {
		public int width, height;
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}

	public class GUIStyleState {
		public Color textColor;
		public Texture2D background;
	}

	public class GUIStyle {
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	// Draws nothing: labels are recorded, and a button answers the frame's click (y counted from the top).
	public static class GUI {
		public static int depth;
		public static Color color;
		public static Matrix4x4 matrix;
		public static readonly List<(Rect position, string text)> labels = new List<(Rect, string)>();
		static bool clickTaken;

		internal static void Begin () {
			labels.Clear();
			clickTaken = false;
		}

		public static void Label (Rect position, string text, GUIStyle style) => labels.Add((position, text));

		public static bool Button (Rect position, string text, GUIStyle style = null) {
			float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
			if (clickTaken || !Input.GetMouseButtonDown(0) || x < position.xMin || x > position.xMax || y < position.yMin || y > position.yMax) return false;
			return clickTaken = true;
		}
	}
}

namespace UnityEngine.AI {

	// Walks its object straight to the destination at its speed while enabled, frame by frame.
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		public bool isOnOffMeshLink;
		Vector3? target;

		public Vector3 destination => target ?? transform.position;
		public float remainingDistance => (destination - transform.position).magnitude;
		public bool SetDestination (Vector3 point) { target = point; return true; }

		void Update () {
			Vector3 way = destination - transform.position;
			float step = speed * Time.deltaTime;
			transform.position = way.magnitude <= step ? destination : transform.position + way.normalized * step;
		}
	}
}
