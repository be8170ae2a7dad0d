// Stand-in for Unity's engine: Camera (projection and screen/world conversions; nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		bool m_customProjection;
		Matrix4x4 m_projection;

		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				Camera[] cameras = Object.FindObjectsOfType<Camera>();
				for (int i = 0; i < cameras.Length; i++)
				{
					Camera c = cameras[i];
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}

		public float aspect
		{
			// The aspect is always the screen's ratio and is read-only. In Unity, aspect follows
			// the camera's viewport rect and can be set.
			get { return (float)Screen.width / (float)Screen.height; }
		}

		// The perspective from fieldOfView, aspect and the clip planes, until a matrix is set.
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (m_customProjection)
				{
					return m_projection;
				}
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
			set
			{
				m_projection = value;
				m_customProjection = true;
			}
		}

		// Nothing is drawn, so there is nothing to clear.
		public void DoClear()
		{
		}

		// A ray from the near plane through the screen point (pixels, origin bottom left).
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 nearPoint;
			Vector3 farPoint;
			ScreenToView(position, out nearPoint, out farPoint);
			Vector3 a = ViewToWorld(nearPoint);
			Vector3 b = ViewToWorld(farPoint);
			return new Ray(a, b - a);
		}

		// position.z is the distance in front of the camera (along its forward axis).
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 nearPoint;
			Vector3 farPoint;
			ScreenToView(position, out nearPoint, out farPoint);
			float nearDepth = -nearPoint.z;
			float farDepth = -farPoint.z;
			Vector3 v = nearPoint;
			if (farDepth != nearDepth)
			{
				float t = (position.z - nearDepth) / (farDepth - nearDepth);
				v = nearPoint + (farPoint - nearPoint) * t;
			}
			return ViewToWorld(v);
		}

		// Unprojects the screen point at the near (NDC z -1) and far (NDC z +1) planes into view space.
		void ScreenToView(Vector3 position, out Vector3 nearPoint, out Vector3 farPoint)
		{
			// This uses the whole screen, where Unity uses the viewport rect.
			float nx = 2f * position.x / Screen.width - 1f;
			float ny = 2f * position.y / Screen.height - 1f;
			Matrix4x4 inv = projectionMatrix.inverse;
			nearPoint = inv.MultiplyPoint(new Vector3(nx, ny, -1f));
			farPoint = inv.MultiplyPoint(new Vector3(nx, ny, 1f));
		}

		// View space looks along -z, the camera's transform along +z.
		Vector3 ViewToWorld(Vector3 v)
		{
			Vector3 local = new Vector3(v.x, v.y, -v.z);
			return transform.position + transform.rotation * local;
		}
	}
}
