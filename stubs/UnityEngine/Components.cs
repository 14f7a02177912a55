/*
 * Stand-in for Unity's engine (UnityEngine): cameras, rendering, sound, physics bodies and the
 * immediate-mode GUI. Nothing is rendered or heard: the GUI keeps what the last frame drew and
 * AudioSource keeps what was played, for the host to print.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine {

	public class Camera : Behaviour {
		public float depth;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>
		/// The camera tagged MainCamera in the level.
		/// </summary>
		public static Camera main {
			get { return Engine.objects.Where(go => go.CompareTag("MainCamera")).Select(go => go.GetComponent<Camera>()).FirstOrDefault(); }
		}
	}

	public class Material : Object {
	}

	public class Texture : Object {
		public int width;
		public int height;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public static class RenderSettings {
		public static Material skybox;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		/// <summary>
		/// The names of the clips played, in order, until the host clears it.
		/// </summary>
		public static readonly List<string> played = new List<string>();

		public void PlayOneShot(AudioClip clip) {
			played.Add(clip.name);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) {
			PlayOneShot(clip);
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public bool freezeRotation;

		/// <summary>
		/// A force over one 0.02 s physics step, Unity's default force mode.
		/// </summary>
		public void AddForce(Vector3 force) {
			velocity += force / mass * 0.02f;
		}
	}

	/// <summary>
	/// The box is the object's position plus or minus half its scale.
	/// </summary>
	public class BoxCollider : Component {
		/// <summary>
		/// Where, as a fraction of the path from a point outside to another, the path first enters
		/// the box; 2 when it does not.
		/// </summary>
		internal float Entry(Vector3 from, Vector3 to) {
			float[] start = { from.x, from.y, from.z }, end = { to.x, to.y, to.z };
			Vector3 p = transform.position, s = transform.localScale;
			float[] centre = { p.x, p.y, p.z }, half = { s.x / 2, s.y / 2, s.z / 2 };
			float enter = 0, leave = 1;
			bool inside = true;
			for (int i = 0; i < 3; i++) {
				float min = centre[i] - half[i], max = centre[i] + half[i], d = end[i] - start[i];
				inside &= start[i] > min && start[i] < max;
				if (d == 0) {
					if (start[i] < min || start[i] > max) {
						return 2;
					}
					continue;
				}
				float t1 = (min - start[i]) / d, t2 = (max - start[i]) / d;
				enter = System.Math.Max(enter, System.Math.Min(t1, t2));
				leave = System.Math.Min(leave, System.Math.Max(t1, t2));
			}
			return inside || enter > leave ? 2 : enter;
		}
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class TextMesh : Component {
		public string text;
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point) {
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}

	public enum ScaleMode { StretchToFill }

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>
	/// Keeps what the last frame drew, one line an item, with rects in screen coordinates.
	/// </summary>
	public static class GUI {
		public static Color color = new Color(1, 1, 1);
		public static readonly List<string> drawn = new List<string>();
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;

		public static void DrawTexture(Rect position, Texture image) {
			drawn.Add("texture " + image.name + " " + Shift(position));
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) {
			DrawTexture(position, image);
		}

		public static void Label(Rect position, string text, GUIStyle style) {
			drawn.Add("label " + text + " " + Shift(position) + " " + style.normal.textColor);
		}

		public static void BeginGroup(Rect position) {
			position = Shift(position);
			drawn.Add("group " + position);
			groups.Push(offset);
			offset = new Vector2(position.x, position.y);
		}

		public static void EndGroup() {
			offset = groups.Pop();
		}

		static Rect Shift(Rect r) {
			return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
		}
	}
}
