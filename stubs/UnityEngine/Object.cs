/*
 * Stand-in for Unity's engine (UnityEngine): objects, game objects, components and transforms.
 * A destroyed object compares equal to null and tests false, as in Unity. A new GameObject joins
 * the loaded level.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		internal virtual bool Alive { get { return !destroyed; } }

		public static implicit operator bool(Object o) {
			return (object)o != null && o.Alive;
		}

		public static bool operator ==(Object a, Object b) {
			bool aLive = a, bLive = b;
			return aLive && bLive ? ReferenceEquals(a, b) : aLive == bLive;
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object o) {
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// Copies the original's game object with its children and components into the level and
		/// calls Awake at once; for a component, returns the copy's matching component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// An original that is neither a GameObject nor a Component, such as a
			// ScriptableObject, fails this cast here, whereas Unity can clone any Object.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = source.Copy(source.name + "(Clone)");
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (MonoBehaviour behaviour in copy.Hierarchy().SelectMany(go => go.components).OfType<MonoBehaviour>().ToList()) {
				Engine.Send(behaviour, "Awake");
			}
			return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
		}

		/// <summary>
		/// Destroys the object at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			Engine.toDestroy.Add(obj);
		}
	}

	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject, new() {
			return new T();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			Add(transform);
			Engine.objects.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(go => go.name == name);
		}

		public bool CompareTag(string tag) {
			return this.tag == tag;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(string type) {
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)Add(new T());
		}

		/// <summary>
		/// Adds one of the engine's components by its class name.
		/// </summary>
		public Component AddComponent(string className) {
			return Add((Component)System.Activator.CreateInstance(System.Type.GetType("UnityEngine." + className)));
		}

		Component Add(Component component) {
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour) {
				Engine.Send((MonoBehaviour)component, "Awake");
			}
			return component;
		}

		internal IEnumerable<GameObject> Hierarchy() {
			return new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Hierarchy()));
		}

		internal GameObject Copy(string copyName) {
			GameObject copy = new GameObject(copyName);
			copy.tag = tag;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component component in components.Where(c => !(c is Transform))) {
				Component clone = component.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Copy(child.gameObject.name).transform.parent = copy.transform;
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		internal override bool Alive { get { return !destroyed && gameObject.Alive; } }

		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(string type) {
			return gameObject.GetComponent(type);
		}

		public T GetComponentInChildren<T>() where T : Component {
			return gameObject.Hierarchy().Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
		}

		internal Component Clone() {
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		/// <summary>
		/// Unlike Unity's, setting the parent keeps the local values, not the world ones.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			// Assigning null throws here, whereas Unity moves the transform to the root; a former
			// parent also keeps this transform in its children list.
			set {
				parentTransform = value;
				value.children.Add(this);
			}
		}

		/// <summary>
		/// Unlike Unity's, the world position here ignores localScale, so a child of a scaled
		/// parent lands at different world points than it would in Unity.
		/// </summary>
		public Vector3 position {
			get { return parentTransform ? parentTransform.position + parentTransform.rotation * localPosition : localPosition; }
			set { localPosition = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position) : value; }
		}

		public Quaternion rotation {
			get { return parentTransform ? parentTransform.rotation * localRotation : localRotation; }
			set { localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void LookAt(Transform target) {
			rotation = Quaternion.LookRotation(target.position - position);
		}

		public Transform Find(string name) {
			return children.FirstOrDefault(child => child.gameObject.name == name);
		}
	}

	public class AddComponentMenu : System.Attribute {
		/// <summary>
		/// The menu name is dropped here; Unity's attribute keeps it for the editor's Add Component
		/// menu.
		/// </summary>
		public AddComponentMenu(string menuName) {
		}
	}
}
