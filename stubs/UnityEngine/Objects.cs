// Stand-in of the game engine (UnityEngine): objects, components and the scene they live in, only
// the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		public static Object Instantiate(Object original) {
			return Instantiate(original, ((GameObject)original).transform.position, Quaternion.identity);
		}

		/// <summary>
		/// The rotation argument is ignored in this stub, unlike the engine, which sets it on the
		/// copy. Only a GameObject can be copied here; any other object throws on the cast.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = GameObject.Copy((GameObject)original, null);
			copy.transform.position = position;
			Engine.Enter(copy);
			return copy;
		}

		/// <summary>The object and its children leave the scene at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			// Destroying a component does nothing in this stub, unlike the engine, which removes
			// that component.
			if (obj is GameObject gameObject)
				Engine.doomed.Add(gameObject);
		}

		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).kept = true;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool activeSelf = true;

		public int layer;

		public GameObject(string name) : this(name, true) { }

		/// <summary>An object outside the scene is a prefab: only Instantiate brings copies of it in.</summary>
		internal GameObject(string name, bool inScene) {
			this.name = name;
			Attach(new Transform());
			if (inScene)
				Engine.Enter(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool active { get { return activeSelf; } set { activeSelf = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		/// <summary>Active itself and through all its parents.</summary>
		internal bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActiveRecursively(bool state) {
			activeSelf = state;
			foreach (Transform child in transform.children)
				child.gameObject.SetActiveRecursively(state);
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component component in components)
				if (component is T found)
					return found;
			return null;
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			Attach(component);
			if (Engine.objects.Contains(this))
				Engine.Register(component);
			return component;
		}

		void Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
		}

		/// <summary>Finds an active scene object by name, or by a path from a root object: "figure1/BlopShadow".</summary>
		public static GameObject Find(string name) {
			string[] path = name.Split('/');
			foreach (GameObject root in Engine.objects) {
				if (root.name != path[0] || (path.Length > 1 && root.transform.parent != null))
					continue;
				Transform found = root.transform;
				for (int i = 1; i < path.Length && found != null; i++)
					found = found.children.Find(child => child.name == path[i]);
				if (found != null && found.gameObject.activeInHierarchy)
					return found.gameObject;
			}
			return null;
		}

		/// <summary>Copies an object, its children and components, outside the scene; each behaviour
		/// keeps its fields and each renderer gets its own material.</summary>
		internal static GameObject Copy(GameObject original, Transform parent) {
			GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name, false);
			copy.layer = original.layer;
			copy.activeSelf = original.activeSelf;
			copy.components.Clear();
			foreach (Component component in original.components)
				copy.Attach(component.Copy());
			copy.transform.parent = parent;
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, copy.transform);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public Collider collider { get { return gameObject.collider; } }
		public Camera camera { get { return gameObject.camera; } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Copy() {
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal bool started;

		public void Invoke(string methodName, float time) {
			Engine.invokes.Add((this, methodName, Engine.time + time));
		}

		public void CancelInvoke() {
			Engine.invokes.RemoveAll(call => call.target == this);
		}

		/// <summary>Calls the behaviour's method of that name, private or public, if it has one.</summary>
		internal void Send(string method, params object[] args) {
			(Type, string) key = (GetType(), method);
			if (!methods.TryGetValue(key, out MethodInfo info))
				methods[key] = info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				info?.Invoke(this, args);
			}
			catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal override Component Copy() {
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.started = false;
			return copy;
		}
	}

	/// <summary>Position is kept relative to the parent; rotation is kept as euler angles in 0..360.</summary>
	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 angles;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position {
			// Only the parent's position is added in this stub, and the parent's rotation and
			// scale are ignored, unlike the engine.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 eulerAngles {
			get { return angles; }
			set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public void Rotate(Vector3 eulers) {
			// In this stub the angles are simply added, unlike the engine, which composes the
			// rotations.
			eulerAngles += eulers;
		}

		public void Rotate(Vector3 axis, float angle) {
			eulerAngles += axis * angle;
		}

		static float Wrap(float angle) {
			return (angle % 360 + 360) % 360;
		}

		internal override Component Copy() {
			Transform copy = (Transform)base.Copy();
			copy.children = new List<Transform>();
			copy.parentTransform = null;
			return copy;
		}
	}
}
