// Stand-in for Unity's engine: Component, Behaviour, MonoBehaviour and Coroutine.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;
		internal bool m_started;
		internal long m_order;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return ReferenceEquals(m_gameObject, null) ? null : m_gameObject.m_transform; }
		}

		public override string name
		{
			get { return ReferenceEquals(m_gameObject, null) ? base.name : m_gameObject.name; }
			set
			{
				if (ReferenceEquals(m_gameObject, null))
				{
					base.name = value;
				}
				else
				{
					m_gameObject.name = value;
				}
			}
		}

		// Unity 4's obsolete flag of the component's GameObject.
		public bool active
		{
			get { return m_gameObject.active; }
			set { m_gameObject.active = value; }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public T GetComponent<T>() where T : Component
		{
			return m_gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return m_gameObject.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName)
		{
			m_gameObject.SendMessage(methodName);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set { Engine.SetEnabled(this, value); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine up to its first yield now; the frame loop resumes it (see Engine.StepCoroutines).
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Unity refuses with an error when the GameObject is inactive, but this stub starts
			// the routine whatever the object's state.
			return Engine.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal bool m_done;
		internal object m_waitFor;
		internal int m_resumeFrame;

		internal Coroutine()
		{
		}
	}
}
