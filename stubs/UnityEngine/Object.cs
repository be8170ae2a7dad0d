// Stand-in for Unity's engine: the base of every engine object (equality with null after Destroy, Instantiate, Destroy).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string m_name = "";
		internal bool m_destroyed;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		// True when the reference is null or the object has been destroyed.
		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other == null)
			{
				return m_destroyed;
			}
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.Destroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component c = target as Component;
			if (!ReferenceEquals(c, null))
			{
				go = c.gameObject;
			}
			if (!ReferenceEquals(go, null))
			{
				go.m_dontDestroyOnLoad = true;
			}
		}

		// Live scene components only: not prefabs, not destroyed, not inactive.
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			// Only Component types can be searched here, unlike Unity, whose FindObjectsOfType
			// also accepts other Object types such as GameObject.
			List<T> result = new List<T>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_components)
				{
					T t = c as T;
					if (!c.m_destroyed && !ReferenceEquals(t, null))
					{
						result.Add(t);
					}
				}
			}
			return result.ToArray();
		}
	}
}
