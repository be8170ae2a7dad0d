// Stand-in for Unity's engine: GameObject (components, active state, tags, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_prefab;
		internal bool m_dontDestroyOnLoad;
		internal long m_order;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.Register(this);
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.m_parent)
				{
					if (!t.m_gameObject.m_activeSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		// Unity 4's obsolete flag: reads activeInHierarchy, sets like SetActive.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			Engine.SetActive(this, value);
		}

		// Not in the scene: marked as a prefab (itself or an ancestor), or destroyed.
		internal bool InScene
		{
			get
			{
				if (m_destroyed)
				{
					return false;
				}
				for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.m_parent)
				{
					if (t.m_gameObject.m_prefab)
					{
						return false;
					}
				}
				return true;
			}
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		// Depth first from this object; inactive objects are skipped unless includeInactive.
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> result = new List<T>();
			CollectInChildren<T>(this, includeInactive, result);
			return result.ToArray();
		}

		private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result) where T : Component
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.m_components)
			{
				T t = c as T;
				if (!c.m_destroyed && !ReferenceEquals(t, null))
				{
					result.Add(t);
				}
			}
			foreach (Transform child in go.m_transform.m_children)
			{
				CollectInChildren<T>(child.m_gameObject, includeInactive, result);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Engine.AddComponent(this, typeof(T));
		}

		public void SendMessage(string methodName)
		{
			Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, null, false, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, value, true, options);
		}

		// Active scene objects by name, or by a path "A/B".
		public static GameObject Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			int slash = name.IndexOf('/');
			string first = slash < 0 ? name : name.Substring(0, slash);
			string rest = slash < 0 ? null : name.Substring(slash + 1);
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.name != first || !go.activeInHierarchy)
				{
					continue;
				}
				if (rest == null)
				{
					return go;
				}
				Transform t = go.m_transform.Find(rest);
				if (!ReferenceEquals(t, null) && t.gameObject.activeInHierarchy)
				{
					return t.gameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// The tag is only compared as a string, so a tag that was never defined gives null here,
		/// unlike Unity, which throws for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.tag == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}
}
