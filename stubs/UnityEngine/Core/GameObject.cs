// Stand-in for the Unity engine's GameObject: active state, layer and tag, components
// (AddComponent with RequireComponent, the GetComponent family), SendMessage and Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool isActiveSelf = true;
		[NonSerialized] internal bool dontDestroyOnLoad;
		[NonSerialized] internal bool prefab;
		[NonSerialized] Transform ownTransform;

		/// <summary>
		/// Any int is kept here, unlike Unity, which accepts only layers 0 to 31 and logs an error
		/// for others.
		/// </summary>
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, new Type[0])
		{
		}

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			prefab = Engine.makingPrefabs > 0;
			bool rect = Array.IndexOf(types, typeof(RectTransform)) >= 0;
			ownTransform = rect ? new RectTransform() : new Transform();
			Attach(ownTransform);
			Engine.Objects.Add(this);
			foreach (Type t in types)
			{
				if (t != typeof(RectTransform) && t != typeof(Transform))
				{
					AddComponent(t);
				}
			}
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return isActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = ownTransform; t != null; t = t.parentTransform)
				{
					if (!t.gameObject.isActiveSelf)
					{
						return false;
					}
				}
				return !destroyed;
			}
		}

		/// <summary>Scripts run only on objects that are active in the hierarchy and not prefabs.</summary>
		internal bool IsLive
		{
			get { return activeInHierarchy && !transform.root.gameObject.prefab; }
		}

		public void SetActive(bool value)
		{
			if (value == isActiveSelf)
			{
				return;
			}
			bool wasLive = IsLive;
			isActiveSelf = value;
			if (wasLive && !value)
			{
				Engine.Deactivate(this);
			}
			else if (value)
			{
				Engine.Activate(this);
			}
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes<RequireComponent>(true))
			{
				if (GetComponent(rc.m_Type0) == null)
				{
					AddComponent(rc.m_Type0);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t)
				{
					found.Add(t);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found, true);
			return found.ToArray();
		}

		// Like the engine, the object it is called on is searched even when inactive; its
		// children only when active (or includeInactive).
		static void Collect<T>(GameObject go, bool includeInactive, List<T> found, bool self = false)
		{
			if (!includeInactive && !self && !go.activeInHierarchy)
			{
				return;
			}
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children)
			{
				Collect(child.gameObject, includeInactive, found);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parentTransform)
			{
				if (t.gameObject.activeInHierarchy)
				{
					T c = t.gameObject.GetComponent<T>();
					if (c != null)
					{
						return c;
					}
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (IsLive)
			{
				foreach (Component c in components.ToArray())
				{
					if (c is MonoBehaviour && !c.destroyed)
					{
						received |= Engine.CallMessage(c, methodName, value);
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.Objects)
			{
				// Only the whole name is compared, unlike Unity's GameObject.Find, which also
				// takes a slash-separated path through the hierarchy; here such a path matches
				// only an object whose name holds the slashes.
				if (go.name == name && go.IsLive)
				{
					return go;
				}
			}
			return null;
		}
	}
}
