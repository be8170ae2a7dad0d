// Stand-in for Unity's engine: Transform (local pose stored, world pose through the parent chain).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		private Vector3 m_localPosition = Vector3.zero;
		private Quaternion m_localRotation = Quaternion.identity;
		private Vector3 m_localScale = Vector3.one;

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = Normalised(value); }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 position
		{
			get { return ReferenceEquals(m_parent, null) ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = ReferenceEquals(m_parent, null) ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(m_parent, null) ? m_localRotation : m_parent.rotation * m_localRotation; }
			set
			{
				Quaternion q = Normalised(value);
				m_localRotation = ReferenceEquals(m_parent, null) ? q : Normalised(Quaternion.Inverse(m_parent.rotation) * q);
			}
		}

		// Scale composed through the parents, axis by axis.
		public Vector3 lossyScale
		{
			// Parent rotations play no part here, since each axis is only multiplied down the
			// chain. Unity derives lossyScale from the world matrix, so under a rotated parent
			// with unequal axis scales the two can differ. SetParentKeepWorld divides by this
			// value and so has the same limit.
			get
			{
				if (ReferenceEquals(m_parent, null))
				{
					return m_localScale;
				}
				Vector3 p = m_parent.lossyScale;
				return new Vector3(p.x * m_localScale.x, p.y * m_localScale.y, p.z * m_localScale.z);
			}
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = FromUpTo(value); }
		}

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return m_parent; }
			set { SetParentKeepWorld(value); }
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		// A direct child by name, or a path "A/B" of children (inactive ones included).
		public Transform Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			string[] parts = name.Split('/');
			Transform current = this;
			foreach (string part in parts)
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform child in current.m_children)
				{
					if (child.m_gameObject.name == part && !child.m_destroyed)
					{
						next = child;
						break;
					}
				}
				if (ReferenceEquals(next, null))
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 scaled = new Vector3(point.x * m_localScale.x, point.y * m_localScale.y, point.z * m_localScale.z);
			Vector3 inParent = m_localPosition + m_localRotation * scaled;
			return ReferenceEquals(m_parent, null) ? inParent : m_parent.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = ReferenceEquals(m_parent, null) ? point : m_parent.InverseTransformPoint(point);
			Vector3 unrotated = Quaternion.Inverse(m_localRotation) * (inParent - m_localPosition);
			return new Vector3(Divide(unrotated.x, m_localScale.x), Divide(unrotated.y, m_localScale.y), Divide(unrotated.z, m_localScale.z));
		}

		internal void SetParentKeepWorld(Transform newParent)
		{
			if (ReferenceEquals(newParent, m_parent))
			{
				return;
			}
			for (Transform t = newParent; !ReferenceEquals(t, null); t = t.m_parent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot parent " + name + " under itself or one of its children");
					return;
				}
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			SetParentRaw(newParent);
			position = worldPosition;
			rotation = worldRotation;
			if (!ReferenceEquals(m_parent, null))
			{
				Vector3 p = m_parent.lossyScale;
				m_localScale = new Vector3(Divide(worldScale.x, p.x), Divide(worldScale.y, p.y), Divide(worldScale.z, p.z));
			}
			else
			{
				m_localScale = worldScale;
			}
		}

		// Re-links the hierarchy without touching the local pose.
		internal void SetParentRaw(Transform newParent)
		{
			if (!ReferenceEquals(m_parent, null))
			{
				m_parent.m_children.Remove(this);
			}
			m_parent = newParent;
			if (!ReferenceEquals(newParent, null))
			{
				newParent.m_children.Add(this);
			}
		}

		private static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		private static Quaternion Normalised(Quaternion q)
		{
			float len = (float)System.Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			if (len < 1e-8f)
			{
				return Quaternion.identity;
			}
			return new Quaternion(q.x / len, q.y / len, q.z / len, q.w / len);
		}

		// The shortest rotation taking Vector3.up to the direction (as Unity's up setter).
		private static Quaternion FromUpTo(Vector3 to)
		{
			float len = (float)System.Math.Sqrt(to.x * to.x + to.y * to.y + to.z * to.z);
			if (len < 1e-8f)
			{
				return Quaternion.identity;
			}
			float tx = to.x / len;
			float ty = to.y / len;
			float tz = to.z / len;
			// up = (0,1,0): cross(up, t) = (tz, 0, -tx), dot = ty
			float w = 1f + ty;
			if (w < 1e-6f)
			{
				return new Quaternion(1f, 0f, 0f, 0f);
			}
			return Normalised(new Quaternion(tz, 0f, -tx, w));
		}
	}
}
