// Stand-in for the engine, written for this project: objects, components and the scene graph.
// It holds only what the game's scripts call, plus the few members the host (example/, tests/) uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Base of every engine object; a destroyed object compares equal to null and tests false.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string _name;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (!a || !b)
				return !a && !b;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return o is Object other ? this == other : o == null && !this;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return Engine.Instantiate(original as GameObject, null) as T;
		}

		/// <summary>
		/// The rotation argument is ignored here, unlike Unity, which gives the copy that rotation.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Engine.Instantiate(original as GameObject, position) as T;
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			Engine.Destroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			// This stub walks up to the root and marks it to be kept, while Unity keeps only root
			// objects and warns for any other.
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			while (go.transform.parent != null)
				go = go.transform.parent.gameObject;
			go.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.Active<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal bool asset;
		public bool activeSelf = true;
		public int layer;
		public string tag = "Untagged";

		public Transform transform { get; internal set; }

		public GameObject(string name = "New Game Object") : this(name, false)
		{
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.asset = asset;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (!asset)
				Engine.objects.Add(this);
		}

		/// <summary>
		/// Active itself and through all its parents; prefabs are never active.
		/// </summary>
		public bool activeInHierarchy
		{
			get { return activeSelf && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public static GameObject Find(string name)
		{
			// Only a whole-name match is tried here, unlike Unity, which reads a name containing a
			// slash as a path through the hierarchy.
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (activeInHierarchy)
				Engine.Awaken(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			// UI objects are laid out by RectTransforms.
			if ((c is UI.Graphic || c is Canvas) && !(transform is RectTransform))
				transform = transform.CopyTo(new RectTransform());
			components.Add(c);
			if (activeInHierarchy)
				Engine.Awaken(this);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		/// <summary>
		/// This object's and its active children's components, depth first; inactive ones are skipped.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			if (!activeInHierarchy)
				return new T[0];
			return GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		/// <summary>
		/// The engine's own per-frame work for this component (animation, fades), run after Update.
		/// </summary>
		internal virtual void Tick()
		{
		}

		internal Component Copy()
		{
			Component c = (Component)MemberwiseClone();
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so switching it calls no OnEnable or OnDisable, which Unity's
		/// enabled property does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Invoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.Invoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvoke(this, methodName);
		}
	}

	/// <summary>
	/// World position and a scale in a parent's space; no rotation. Moving it moves its children.
	/// Enumerating it gives the children.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 worldPosition;
		public Vector3 localScale = Vector3.one;

		internal Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return worldPosition; }
			set
			{
				Vector3 move = value - worldPosition;
				worldPosition = value;
				foreach (Transform child in children)
					child.position += move;
			}
		}

		internal Vector3 localPosition
		{
			get
			{
				if (parentTransform == null)
					return worldPosition;
				Vector3 offset = worldPosition - parentTransform.position, scale = parentTransform.lossyScale;
				return new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
			}
			set { position = parentTransform == null ? value : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, value); }
		}

		/// <summary>
		/// Setting the parent keeps the world position.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 local = localPosition;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			if (!worldPositionStays)
				localPosition = local;
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += translation;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}

		/// <summary>
		/// Moves this transform's place, values and children over to another one (a RectTransform).
		/// </summary>
		internal Transform CopyTo(Transform other)
		{
			other.gameObject = gameObject;
			other.worldPosition = worldPosition;
			other.localScale = localScale;
			other.children = children;
			other.parentTransform = parentTransform;
			if (parentTransform != null)
				parentTransform.children[parentTransform.children.IndexOf(this)] = other;
			foreach (Transform child in children)
				child.parentTransform = other;
			gameObject.components[gameObject.components.IndexOf(this)] = other;
			return other;
		}
	}

	public class RectTransform : Transform
	{
	}

	public enum Space { World, Self }

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public class SerializeField : Attribute
	{
	}
}
