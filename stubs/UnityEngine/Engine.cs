/*
 * Stand-in for Unity's engine (UnityEngine): the loaded level, the frame loop, time, input, the
 * screen and the application. Engine is what Unity's player does between the scripts; the example
 * and the tests drive it through Load and Run, and set the input fields.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		/// <summary>
		/// Builds the objects of a level into the emptied level; set by the host.
		/// </summary>
		public static System.Action<int> levelBuilder;
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static int pendingLevel = -1;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		static int frameCount;

		class Coroutine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public int frame;
			public float resumeTime;
		}

		public static void Load(int level) {
			foreach (GameObject go in objects) {
				go.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			pendingLevel = -1;
			Application.loadedLevel = level;
			levelBuilder(level);
		}

		/// <summary>
		/// Takes an object and its children out of the level, to be copied by Instantiate.
		/// </summary>
		public static void Prefab(GameObject go) {
			foreach (GameObject part in go.Hierarchy()) {
				objects.Remove(part);
			}
		}

		public static void Run(int frames) {
			for (int i = 0; i < frames; i++) {
				RunFrame();
			}
		}

		static void RunFrame() {
			frameCount++;
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = Components<MonoBehaviour>().Where(b => b.enabled).ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started)) {
				behaviour.started = true;
				IEnumerator routine = Send(behaviour, "Start") as IEnumerator;
				if (routine != null) {
					Step(new Coroutine { owner = behaviour, routine = routine });
				}
			}
			MovePhysics();
			Broadcast(behaviours, "Update");
			foreach (Coroutine c in coroutines.ToList()) {
				if (c.owner && frameCount > c.frame && Time.time >= c.resumeTime) {
					coroutines.Remove(c);
					Step(c);
				}
			}
			Broadcast(behaviours, "LateUpdate");
			GUI.drawn.Clear();
			Event.current = new Event { type = Input.click ? EventType.mouseDown : EventType.Repaint };
			Broadcast(behaviours, "OnGUI");
			Input.keysDown.Clear();
			Input.click = false;
			foreach (Object obj in toDestroy.ToList()) {
				if (obj is GameObject) {
					GameObject go = (GameObject)obj;
					foreach (GameObject part in go.Hierarchy().ToList()) {
						part.destroyed = true;
						objects.Remove(part);
					}
					if (go.transform.parent) {
						go.transform.parent.children.Remove(go.transform);
					}
				} else {
					Component component = (Component)obj;
					component.destroyed = true;
					component.gameObject.components.Remove(component);
				}
			}
			toDestroy.Clear();
			if (pendingLevel >= 0) {
				Load(pendingLevel);
			}
		}

		static IEnumerable<T> Components<T>() where T : Component {
			return objects.ToList().SelectMany(go => go.components.OfType<T>());
		}

		static void Broadcast(List<MonoBehaviour> behaviours, string message) {
			foreach (MonoBehaviour behaviour in behaviours) {
				if (behaviour) {
					Send(behaviour, message);
				}
			}
		}

		/// <summary>
		/// Runs a coroutine up to its next yield and keeps it to be resumed on a later frame.
		/// </summary>
		static void Step(Coroutine c) {
			try {
				if (!c.routine.MoveNext()) {
					return;
				}
			} catch (System.Exception e) {
				Debug.Log(e);
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.frame = frameCount;
			c.resumeTime = wait != null ? Time.time + wait.seconds : 0;
			coroutines.Add(c);
		}

		/// <summary>
		/// Calls a script's message if it has one; an exception is logged and the frame goes on.
		/// </summary>
		internal static object Send(MonoBehaviour behaviour, string message, params object[] args) {
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) {
				return null;
			}
			try {
				return method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
				return null;
			}
		}

		/// <summary>
		/// Each body falls with gravity; the first box its path enters this frame is its collision.
		/// </summary>
		static void MovePhysics() {
			float dt = Time.deltaTime;
			if (dt <= 0) {
				return;
			}
			List<BoxCollider> boxes = Components<BoxCollider>().ToList();
			foreach (Rigidbody body in Components<Rigidbody>().ToList()) {
				Vector3 from = body.transform.position;
				body.velocity += gravity * dt;
				Vector3 to = from + body.velocity * dt;
				body.transform.position = to;
				BoxCollider hit = null;
				float first = 2;
				foreach (BoxCollider box in boxes) {
					float entry = box.gameObject == body.gameObject ? 2 : box.Entry(from, to);
					if (entry < first) {
						first = entry;
						hit = box;
					}
				}
				if (hit) {
					Collision collision = new Collision { gameObject = hit.gameObject };
					foreach (MonoBehaviour behaviour in body.gameObject.components.OfType<MonoBehaviour>().ToList()) {
						Send(behaviour, "OnCollisionEnter", collision);
					}
				}
			}
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow, Escape }

	public enum TouchPhase { Stationary, Ended, Canceled }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum ScreenOrientation { Unknown, LandscapeLeft, AutoRotation }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>
	/// The device input of the current frame, as the host sets it.
	/// </summary>
	public static class Input {
		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		public static DeviceOrientation deviceOrientation;
		public static Touch[] touches = new Touch[0];
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<string> buttons = new HashSet<string>();
		/// <summary>
		/// Keys pressed and a left click for the next frame only.
		/// </summary>
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static bool click;

		public static float GetAxis(string axisName) {
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static bool GetButton(string buttonName) {
			return buttons.Contains(buttonName);
		}

		public static bool GetKeyDown(KeyCode key) {
			return keysDown.Contains(key);
		}
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
		public static bool showCursor = true;
		public static bool lockCursor;
		public static ScreenOrientation orientation;
	}

	public enum EventType { mouseDown, Repaint }

	public class Event {
		public static Event current;
		public EventType type;
		public int button;
	}

	public static class Debug {
		public static void Log(object message) {
			System.Console.Error.WriteLine(message);
		}
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		/// <summary>
		/// Replaces the level at the end of the frame.
		/// </summary>
		public static void LoadLevel(int index) {
			Engine.pendingLevel = index;
		}

		public static void Quit() {
			Debug.Log("Application.Quit");
		}
	}
}
