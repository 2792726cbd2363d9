// Stand-in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public string name
		{
			get => this is Component c ? c.gameObject.name : objectName;
			set {
				if (this is Component c) {
					c.gameObject.name = value;
				} else {
					objectName = value;
				}
			}
		}

		internal Object MemberwiseCopy() => (Object)MemberwiseClone();

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static implicit operator bool(Object exists) => !IsNull(exists);
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Gives the short type name, as in "Ship (GameObject)", where Unity prints the full name
		/// with its namespace, as in "Ship (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";

		/// <summary>
		/// Only a GameObject can be cloned here: a component passed in fails the cast, whereas
		/// Unity clones the component's whole object and returns the matching component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Player.Clone((GameObject)original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Player.ScheduleDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.persistent = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectsOfType(typeof(T)).FirstOrDefault();

		/// <summary>
		/// Searches components only, so asking for GameObject finds nothing, unlike Unity, which
		/// returns the active game objects.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type) =>
			Player.ActiveObjects().SelectMany(go => go.components).Where(c => type.IsInstanceOfType(c)).ToArray<Object>();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool prefab;
		internal bool persistent;
		readonly Transform ownTransform;

		/// <summary>
		/// Any string is accepted, unlike Unity, which throws when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool root)
		{
			this.name = name;
			ownTransform = new Transform { owner = this };
			components.Add(ownTransform);
			if (root) {
				Player.roots.Add(this);
			}
		}

		public Transform transform => ownTransform;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy);
		internal bool InScene => !destroyed && !ownTransform.root.gameObject.prefab;

		public void SetActive(bool value)
		{
			if (active == value) {
				return;
			}
			bool was = activeInHierarchy;
			active = value;
			if (Player.building || !InScene) {
				return;
			}
			if (!was && activeInHierarchy) {
				Player.Activate(this);
			}
			if (was && !activeInHierarchy) {
				Player.Deactivate(this);
			}
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) {
				if (c is T found && !c.destroyed) {
					return found;
				}
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.owner = this;
			components.Add(c);
			if (!Player.building && InScene && activeInHierarchy && c is Behaviour b) {
				Player.Wake(b);
			}
			return c;
		}

		/// <summary>
		/// Matches the bare name only; Unity also accepts a path such as "Parent/Child", which
		/// matches nothing here.
		/// </summary>
		public static GameObject Find(string name) => Player.ActiveObjects().FirstOrDefault(go => go.name == name);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Player.ActiveObjects().Where(go => go.tag == tag).ToArray();
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public string tag => owner.tag;

		public T GetComponent<T>() => owner.GetComponent<T>();
	}

	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 position_ = Vector3.zero;
		Quaternion rotation_ = Quaternion.identity;
		Vector3 scale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => position_; set => position_ = value; }
		public Quaternion localRotation { get => rotation_; set => rotation_ = value.normalized; }
		public Vector3 localScale { get => scale; set => scale = value; }

		public Vector3 position
		{
			get => parentTransform == null ? position_ : parentTransform.TransformPoint(position_);
			set => position_ = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? rotation_ : parentTransform.rotation * rotation_;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;

		internal Transform root => parentTransform == null ? this : parentTransform.root;

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get => parentTransform;
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				SetParentKeepLocal(value);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		internal void SetParentKeepLocal(Transform value)
		{
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			} else {
				Player.roots.Remove(gameObject);
			}
			parentTransform = value;
			if (value != null) {
				value.children.Add(this);
			} else {
				Player.roots.Add(gameObject);
			}
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = position_ + rotation_ * new Vector3(scale.x * p.x, scale.y * p.y, scale.z * p.z);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation_) * ((parentTransform == null ? p : parentTransform.InverseTransformPoint(p)) - position_);
			return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
		}

		static float Divide(float a, float b) => b == 0 ? 0 : a / b;

		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			if (relativeTo == Space.Self) {
				localRotation = rotation_ * Quaternion.Euler(eulers);
			} else {
				rotation = Quaternion.Euler(eulers) * rotation;
			}
		}

		public void Rotate(Vector3 axis, float angle) { localRotation = rotation_ * Quaternion.AngleAxis(angle, axis); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awake;
		internal bool started;
		internal bool onEnableSent;

		public bool enabled
		{
			get => isEnabled;
			// Turning a behaviour off sends no OnDisable and leaves onEnableSent set, unlike
			// Unity, which calls OnDisable; so enabling it again sends no second OnEnable here.
			set {
				isEnabled = value;
				if (value && awake && !Player.building && gameObject.InScene && gameObject.activeInHierarchy) {
					Player.Wake(this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Player.StartRoutine(this, routine);

		public Coroutine StartCoroutine(string methodName) =>
			StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes).Invoke(this, null));

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Player.AddInvoke(this, methodName, time, repeatRate); }

		public static void print(object message) { Debug.Log(message); }
	}
}
