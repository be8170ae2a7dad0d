// Stand-in for Unity's engine: Physics queries against box-shaped colliders, CharacterController, LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		int m_Mask;

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask = new LayerMask();
			mask.m_Mask = intVal;
			return mask;
		}

		static readonly string[] s_names = new string[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Walkable" };

		/// <summary>
		/// Names come from the fixed table above, indexed by layer number, not from the project's
		/// layer settings as in Unity, so "UI" is 5, "Walkable" is 8, and any other name gives -1.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
			{
				return -1;
			}
			for (int i = 0; i < s_names.Length; i++)
			{
				if (s_names[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		/// <summary>
		/// This is always the collider's own transform, unlike Unity, which gives the attached
		/// Rigidbody's transform when there is one.
		/// </summary>
		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;

		// The box this collider stands for, in its transform's frame: centre and full size before scaling.
		internal virtual bool GetLocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.zero;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override bool GetLocalBox(out Vector3 c, out Vector3 s)
		{
			c = Vector3.zero;
			s = size;
			return true;
		}
	}

	// Stands for its mesh with a unit box scaled by the transform.
	public class MeshCollider : Collider
	{
		internal override bool GetLocalBox(out Vector3 c, out Vector3 s)
		{
			c = Vector3.zero;
			s = Vector3.one;
			return true;
		}
	}

	// A collider that rays and sphere checks ignore; Move lands it on the first box below.
	public class CharacterController : Collider
	{
		// how far above its bottom the downward cast starts, so a small step is climbed
		const float StepOffset = 0.3f;

		public float height = 2f;
		public float radius = 0.5f;

		/// <summary>
		/// Unlike Unity, which sweeps a capsule, this Move never blocks sideways or upward motion,
		/// ignores radius and returns no collision flags. Only a downward move casts one ray from
		/// the centre line. For example, with height 2 and motion.y -0.1 the ray starts 0.3 above
		/// the bottom and is 0.4 long, so ground from 0.3 above to 0.1 below the bottom snaps the
		/// bottom onto the hit point.
		/// </summary>
		public void Move(Vector3 motion)
		{
			Vector3 position = transform.position + new Vector3(motion.x, 0f, motion.z);
			if (motion.y >= 0f)
			{
				transform.position = position + new Vector3(0f, motion.y, 0f);
				return;
			}
			float halfHeight = height / 2f;
			Vector3 from = position - Vector3.up * (halfHeight - StepOffset);
			// UI colliders are not ground
			int mask = Physics.DefaultRaycastLayers & ~(1 << 5);
			RaycastHit hit;
			if (Physics.Raycast(from, Vector3.down, out hit, StepOffset - motion.y, mask))
			{
				position.y = hit.point.y + halfHeight;
			}
			else
			{
				position.y += motion.y;
			}
			transform.position = position;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		// The nearest enabled box or mesh collider on an active object of the mask's layers.
		// A ray that starts inside a box does not hit that box.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero)
			{
				return false;
			}
			bool found = false;
			float best = distance;
			List<Collider> colliders = QueryColliders(layerMask);
			for (int i = 0; i < colliders.Count; i++)
			{
				Collider c = colliders[i];
				Vector3 center;
				Vector3 halfSize;
				Quaternion rotation;
				WorldBox(c, out center, out halfSize, out rotation);
				Quaternion inv = Quaternion.Inverse(rotation);
				Vector3 o = inv * (origin - center);
				Vector3 d = inv * dir;
				float tEnter = float.NegativeInfinity;
				float tExit = float.PositiveInfinity;
				int enterAxis = -1;
				bool miss = false;
				for (int axis = 0; axis < 3; axis++)
				{
					float oa = o[axis];
					float da = d[axis];
					float h = halfSize[axis];
					if (Mathf.Abs(da) < 1E-9f)
					{
						if (oa < -h || oa > h)
						{
							miss = true;
							break;
						}
						continue;
					}
					float t1 = (-h - oa) / da;
					float t2 = (h - oa) / da;
					if (t1 > t2)
					{
						float tmp = t1;
						t1 = t2;
						t2 = tmp;
					}
					if (t1 > tEnter)
					{
						tEnter = t1;
						enterAxis = axis;
					}
					if (t2 < tExit)
					{
						tExit = t2;
					}
				}
				if (miss || enterAxis < 0 || tEnter > tExit || tEnter < 0f || tEnter > best)
				{
					continue;
				}
				Vector3 localNormal = Vector3.zero;
				localNormal[enterAxis] = d[enterAxis] > 0f ? -1f : 1f;
				best = tEnter;
				found = true;
				hitInfo.point = origin + dir * tEnter;
				hitInfo.normal = rotation * localNormal;
				hitInfo.distance = tEnter;
				hitInfo.collider = c;
			}
			return found;
		}

		public static bool CheckSphere(Vector3 position, float radius)
		{
			return CheckSphere(position, radius, DefaultRaycastLayers);
		}

		// True when the sphere touches an enabled box or mesh collider of the mask's layers.
		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> colliders = QueryColliders(layerMask);
			for (int i = 0; i < colliders.Count; i++)
			{
				Vector3 center;
				Vector3 halfSize;
				Quaternion rotation;
				WorldBox(colliders[i], out center, out halfSize, out rotation);
				Vector3 p = Quaternion.Inverse(rotation) * (position - center);
				Vector3 closest = new Vector3(
					Mathf.Clamp(p.x, -halfSize.x, halfSize.x),
					Mathf.Clamp(p.y, -halfSize.y, halfSize.y),
					Mathf.Clamp(p.z, -halfSize.z, halfSize.z));
				if ((p - closest).sqrMagnitude <= radius * radius)
				{
					return true;
				}
			}
			return false;
		}

		static List<Collider> QueryColliders(int layerMask)
		{
			List<Collider> result = new List<Collider>();
			Collider[] all = Object.FindObjectsOfType<Collider>();
			for (int i = 0; i < all.Length; i++)
			{
				Collider c = all[i];
				Vector3 center;
				Vector3 size;
				if (!c.enabled || !c.GetLocalBox(out center, out size))
				{
					continue;
				}
				GameObject go = c.gameObject;
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
				{
					continue;
				}
				result.Add(c);
			}
			return result;
		}

		// The collider's box in the world: centre, half extents along its own axes, and rotation.
		static void WorldBox(Collider c, out Vector3 center, out Vector3 halfSize, out Quaternion rotation)
		{
			Vector3 localCenter;
			Vector3 size;
			c.GetLocalBox(out localCenter, out size);
			Transform t = c.transform;
			Vector3 scale = t.lossyScale;
			rotation = Quaternion.Normalize(t.rotation);
			center = t.position + rotation * Vector3.Scale(localCenter, scale);
			Vector3 s = Vector3.Scale(size, scale);
			halfSize = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) * 0.5f;
		}
	}
}
