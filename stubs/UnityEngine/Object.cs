// Stand-in for the game engine (4.x API): scene objects, components, behaviours and transforms.
// Nothing is drawn; see Host.cs for the frames that drive them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		private string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// A plain copy, for assets (materials, textures, clips).
		internal virtual Object Copy() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original) { return Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Clone(original, position, rotation);
		}

		static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			if (go == null) return original.Copy();
			GameObject clone = go.CloneHierarchy(null);
			clone.name = go.name + "(Clone)";
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			// Host.Add calls Awake on every behaviour of the copy, inactive ones included. Unity
			// waits until an inactive object becomes active before calling Awake.
			Host.Add(clone);
			return clone;
		}

		public static void Destroy(Object obj) {
			// Destruction here is immediate, so the object compares equal to null at once. Unity
			// delays actual destruction until after the current Update loop.
			if (!IsNull(obj)) obj.OnDestroyed();
		}

		internal virtual void OnDestroyed() { destroyed = true; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		private bool active = true;
		public int layer;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene) {
			this.name = name;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			if (inScene) Host.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			// This stub calls no OnEnable or OnDisable, unlike Unity. Deactivating only ends the
			// coroutines of objects that are now inactive.
			active = value;
			if (!value) Host.StopInactiveCoroutines();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (inScene) Host.Awake(c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components)
				if (c is T && !c.destroyed) return (T)c;
			return null;
		}

		public static GameObject Find(string name) {
			foreach (GameObject go in Host.objects)
				if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				System.Reflection.MethodInfo m = Host.FindReceiver(c.GetType(), methodName, value);
				if (m == null) continue;
				received = true;
				Host.Call(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		internal GameObject CloneHierarchy(Transform parent) {
			GameObject clone = new GameObject(name, false);
			clone.active = active;
			clone.layer = layer;
			Transform t = clone.transform, source = transform;
			t.localPosition = source.localPosition;
			t.localRotation = source.localRotation;
			t.localScale = source.localScale;
			if (parent != null) t.Attach(parent);
			for (int i = 1; i < components.Count; i++)
				if (!components[i].destroyed) clone.components.Add(components[i].CloneTo(clone));
			foreach (Transform child in source.children) child.gameObject.CloneHierarchy(t);
			return clone;
		}

		internal override void OnDestroyed() {
			foreach (Transform child in transform.children.ToArray()) child.gameObject.OnDestroyed();
			foreach (Component c in components) c.destroyed = true;
			transform.Attach(null);
			Host.objects.Remove(this);
			base.OnDestroyed();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal virtual Component CloneTo(GameObject owner) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}

		internal override void OnDestroyed() {
			if (this is Transform) return;
			gameObject.components.Remove(this);
			base.OnDestroyed();
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

		public static void print(object message) { Debug.Log(message); }

		internal override Component CloneTo(GameObject owner) {
			MonoBehaviour b = (MonoBehaviour)base.CloneTo(owner);
			b.started = false;
			return b;
		}
	}

	public sealed class Coroutine { }

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public class Transform : Component {
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void Attach(Transform newParent) {
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		// Keeps the world place, as the engine does.
		public Transform parent {
			get { return parentTransform; }
			// Keeps world position and rotation but not world scale, so localScale is unchanged.
			// Unity's parent setter also keeps the world scale.
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				Attach(value);
				position = p;
				rotation = r;
			}
		}

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position {
			get {
				if (parentTransform == null) return localPosition;
				return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
			}
			set {
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 local = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				Vector3 s = parentTransform.lossyScale;
				localPosition = new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
			}
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }

		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public void RotateAroundLocal(Vector3 axis, float angle) {
			localRotation = localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}
}
