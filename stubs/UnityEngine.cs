// Stand-in for the Unity engine: only the members that src/, stubs/ and the host call.
// Engine.Frame runs one frame: Start once, then Update, on each enabled MonoBehaviour of an
// active object, then the coroutines (Invoke among them), all on scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {

		public static List<GameObject> objects = new List<GameObject> ();
		internal static List<IEnumerator> routines = new List<IEnumerator> ();

		public static void Frame (float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			foreach (GameObject go in objects.ToArray ())
				foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour> ().ToArray ())
					if (go.activeSelf && behaviour.enabled) {
						if (!behaviour.started) {
							behaviour.started = true;
							Call (behaviour, "Start");
						}
						Call (behaviour, "Update");
					}
			// A routine waiting on WaitForSeconds resumes once that much scaled time has passed.
			foreach (IEnumerator routine in routines.ToArray ())
				if (!(routine.Current is WaitForSeconds wait && (wait.seconds -= Time.deltaTime) > 0) && !routine.MoveNext ())
					routines.Remove (routine);
		}

		internal static void Call (object target, string methodName) {
			target.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (target, null);
		}
	}

	public class Object {

		public string name;

		public static GameObject Instantiate (GameObject original) {
			GameObject clone = new GameObject (original.name + "(Clone)");
			// The clone's components are memberwise copies and none of them gets Awake, whereas
			// Unity calls Awake on the components of an active clone.
			clone.components = original.components.Select (component => component.CopyTo (clone)).ToList ();
			clone.transform = clone.GetComponent<Transform> ();
			clone.SetActive (original.activeSelf);
			return clone;
		}
	}

	public class GameObject : Object {

		internal List<Component> components = new List<Component> ();
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		public GameObject gameObject => this;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (go => go.activeSelf && go.name == name);

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			// Awake runs here even on an inactive object, unlike Unity, which waits until the
			// object is first activated.
			Engine.Call (component, "Awake");
			return component;
		}

		public void SendMessage (string methodName) {
			// A method name that no component defines is skipped in silence, while Unity's
			// SendMessage by default logs an error that the message has no receiver.
			foreach (Component component in components.ToArray ())
				Engine.Call (component, methodName);
		}
	}

	public class Component : Object {

		public GameObject gameObject;
		public Transform transform => gameObject.transform;

		internal Component CopyTo (GameObject go) {
			Component copy = (Component)MemberwiseClone ();
			copy.gameObject = go;
			if (copy is MonoBehaviour behaviour)
				behaviour.started = false;
			return copy;
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {

		internal bool started;

		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ())
				Engine.routines.Add (routine);
		}

		public void Invoke (string methodName, float time) {
			StartCoroutine (Delay (methodName, time));
		}

		IEnumerator Delay (string methodName, float time) {
			yield return new WaitForSeconds (time);
			Engine.Call (this, methodName);
		}
	}

	public class WaitForSeconds {
		// Counts down as scaled time passes.
		internal float seconds;
		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public float this [int index] {
			get => index == 0 ? x : index == 1 ? y : z;
			set {
				if (index == 0) x = value; else if (index == 1) y = value; else z = value;
			}
		}
		public override string ToString () => "(" + x + ", " + y + ", " + z + ")";
	}

	public struct Quaternion {
	}

	public class Sprite : Object {
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public class GUIText : Behaviour {
	}

	// No sound is made here: Play counts the times it was asked.
	public class AudioSource : Behaviour {
		public int played;
		public void Play () {
			played++;
		}
	}

	public static class Time {
		public static float timeScale = 1, deltaTime;
	}

	public static class Random {
		static System.Random random = new System.Random ();
		public static int Range (int min, int max) => random.Next (min, max);
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int> ();
		public static int GetInt (string key) => ints.TryGetValue (key, out int value) ? value : 0;
		public static void SetInt (string key, int value) {
			ints [key] = value;
		}
	}
}

namespace UnityEngine.UI {

	public class Image : Behaviour {
		public Sprite sprite;
	}

	public class Text : Behaviour {
		public string text = "";
	}

	// onClick holds the listener that the scene wires in; a click on a button that is not
	// interactable is ignored, as in Unity.
	public class Button : Behaviour {
		public bool interactable = true;
		public Action onClick;
		public void Click () {
			if (interactable)
				onClick ();
		}
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {

		// The scene last loaded, kept for the host, which builds it.
		public static string loadedScene;

		public static void LoadScene (string sceneName) {
			// Objects go at once and nothing new is built, unlike Unity, which loads the scene
			// file on the next frame.
			Engine.objects.Clear ();
			Engine.routines.Clear ();
			loadedScene = sceneName;
		}
	}
}
