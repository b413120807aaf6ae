// Stand-in of the Unity engine (not the engine): objects, components and transforms, with only
// the members that the scripts in src/ and the example host call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>Clones a GameObject with its scripts and children into the scene.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// This clone ignores the rotation and only takes a GameObject. Unity applies the
			// rotation and also accepts a component, cloning its object.
			GameObject clone = ((GameObject)original).Clone(null);
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			return clone;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf = true;
		public List<Component> components = new List<Component>();

		/// <summary>A new object goes into the scene, as in the engine; a RectTransform type gives it one.</summary>
		public GameObject(string name, params Type[] types) {
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transform);
			Engine.Roots.Add(this);
			foreach (Type type in types.Where(t => t != typeof(RectTransform))) AddComponent(type);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only the flag changes here. Unity also calls OnEnable or OnDisable on the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public Component AddComponent(Type type) { return Attach((Component)Activator.CreateInstance(type)); }

		public T AddComponent<T>() where T : Component, new() { return (T)Attach(new T()); }

		Component Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public static GameObject Find(string name) { return Engine.Active().FirstOrDefault(o => o.name == name); }

		public static GameObject FindWithTag(string tag) { return Engine.Active().FirstOrDefault(o => o.tag == tag); }

		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, new object[0], options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, new[] { value }, options); }

		/// <summary>Calls the method on each script of an active object, private ones too.</summary>
		void Send(string methodName, object[] args, SendMessageOptions options) {
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) received |= Engine.Call(script, methodName, args);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal GameObject Clone(Transform parent) {
			GameObject clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			clone.transform.parent = parent;
			clone.transform.localPosition = transform.localPosition;
			clone.transform.localScale = transform.localScale;
			clone.transform.localEulerAngles = transform.localEulerAngles;
			foreach (Component component in components.Where(c => c != transform)) clone.Attach(component.Copy());
			foreach (Transform child in transform.children.ToList()) child.gameObject.Clone(clone.transform);
			return clone;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }

		internal virtual Component Copy() {
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = null;
			return copy;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	/// <summary>The scripts' base: the frames call their Awake, Start and Update by name.</summary>
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		internal override Component Copy() {
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class Transform : Component {
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localEulerAngles = Vector3.zero;

		/// <summary>A child leaves the scene's roots; a root is in the scene.</summary>
		public Transform parent {
			get { return _parent; }
			set {
				// The local position is kept, so the world position shifts with the new parent.
				// Unity's parent setter keeps the world position instead.
				if (_parent != null) _parent.children.Remove(this);
				else Engine.Roots.Remove(gameObject);
				_parent = value;
				if (value != null) value.children.Add(this);
				else Engine.Roots.Add(gameObject);
			}
		}

		public Vector3 position {
			// World position is the sum of the local positions up the chain, ignoring the parents'
			// rotation and scale, which Unity applies.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Vector3 forward {
			get {
				// Only this transform's own angles count here, not its parents' rotation as in
				// Unity.
				float pitch = localEulerAngles.x * (float)Math.PI / 180, yaw = localEulerAngles.y * (float)Math.PI / 180;
				return new Vector3((float)(Math.Sin(yaw) * Math.Cos(pitch)), (float)-Math.Sin(pitch), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
			}
		}

		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
	}

	public class RectTransform : Transform {
		public enum Axis { Horizontal, Vertical }
		public Vector2 sizeDelta = new Vector2(100, 30);

		public Rect rect { get { return new Rect { size = sizeDelta }; } }

		public void SetSizeWithCurrentAnchors(Axis axis, float size) {
			if (axis == Axis.Horizontal) sizeDelta.x = size;
			else sizeDelta.y = size;
		}
	}
}
