// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform,
// RectTransform and MonoBehaviour. No renderer, no physics: see Engine.cs for the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return id; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return id; }
		/// <summary>
		/// Returns the name alone; Unity's Object.ToString adds the type in brackets after it.
		/// </summary>
		public override string ToString() { return name; }

		internal Object CloneObject()
		{
			Object copy = (Object)MemberwiseClone();
			copy.id = ++lastId;
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here, and any other Object fails the cast. Unity
			// also accepts a component, copies its GameObject and returns the copied component.
			return ((GameObject)original).Clone();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).Clone();
			copy.transform.position = position;
			copy.transform.localEulerAngles = rotation.eulerAngles;
			return copy;
		}

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isAsset;
		/// <summary>
		/// Any string is accepted here; Unity throws when the tag is not defined.
		/// </summary>
		public string tag { get; set; }
		public int layer { get; set; }
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, new Type[0]) { }

		// RectTransform among the types gives a UI object a RectTransform in place of its Transform.
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			tag = "Untagged";
			activeSelf = true;
			isAsset = Engine.buildingAsset;
			transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			attach(transform);
			Engine.AddObject(this);
			foreach (Type t in types)
				if (t != typeof(RectTransform)) AddComponent(t);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only sets the flag; Unity also runs OnEnable or OnDisable on the object's behaviours.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		// Self first, then the children depth first; active objects only.
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			collect(found);
			return found.ToArray();
		}

		void collect<T>(List<T> found)
		{
			if (!activeInHierarchy) return;
			found.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children) child.gameObject.collect(found);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			// Unity's serializer gives serialized array fields an empty array.
			for (Type t = type; t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.FieldType.IsArray && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null)
						f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			attach(c);
			return c;
		}

		void attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (!isAsset) Engine.AddComponent(c);
		}

		public void SendMessage(string methodName)
		{
			foreach (Component c in components.ToArray()) Engine.Call(c, methodName);
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array here, where Unity throws.
			return Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}

		// A copy with its children and components; references inside the copy point into the copy.
		internal GameObject Clone()
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = copyTree(map, null);
			copy.name = name + "(Clone)";
			foreach (Object o in map.Values)
				if (o is Component c) remap(c, map);
			return copy;
		}

		GameObject copyTree(Dictionary<Object, Object> map, Transform parent)
		{
			GameObject copy = (GameObject)CloneObject();
			map[this] = copy;
			copy.isAsset = false;
			copy.components = new List<Component>();
			foreach (Component c in components)
			{
				Component cc = (Component)c.CloneObject();
				map[c] = cc;
				cc.gameObject = copy;
				if (cc is Transform t) { t.children = new List<Transform>(); t.parentTransform = parent; copy.transform = t; }
				copy.components.Add(cc);
				Engine.AddComponent(cc);
			}
			Engine.AddObject(copy);
			parent?.children.Add(copy.transform);
			foreach (Transform child in transform.children) child.gameObject.copyTree(map, copy.transform);
			return copy;
		}

		static void remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(c);
					if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
					else if (value is Array a)
					{
						Array copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
						f.SetValue(c, copy);
					}
				}
			c.Cloned(map);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		internal virtual void Cloned(Dictionary<Object, Object> map) { }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		internal Transform parentTransform;
		Vector3 eulerAngles;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		// Parent rotation and scale are ignored: the position is the parent's plus the local one.
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 localEulerAngles
		{
			get { return eulerAngles; }
			set { eulerAngles = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360)); }
		}

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		// Keeps the world position, as Unity does.
		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			position = world;
		}

		/// <summary>
		/// Matches a direct child by name only; Unity's Find also takes a slash-separated path to
		/// deeper children.
		/// </summary>
		public Transform Find(string childName) { return children.FirstOrDefault(c => c.name == childName); }
		public Transform FindChild(string childName) { return Find(childName); }
		public Transform GetChild(int index) { return children[index]; }
		public int childCount { get { return children.Count; } }

		// Turns +z toward the point.
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
			float pitch = -Mathf.Atan2(d.y, (float)Math.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
			localEulerAngles = new Vector3(pitch, yaw, 0);
		}

		/// <summary>
		/// Adds to localPosition without turning by the object's rotation, whereas Unity's default
		/// Space.Self moves along the object's own axes.
		/// </summary>
		public void Translate(Vector3 translation) { localPosition += translation; }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
