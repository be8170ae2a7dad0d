// Stand-in for Unity's engine: the host-facing control of the stand-in (EngineHost) and the engine's own
// bookkeeping (Engine): scene objects, lifecycle messages, coroutines, Destroy, level loads, the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	// What the player (and the tests) use to drive the engine; not Unity API.
	public static class EngineHost
	{
		public const float frameStep = 1f / 30f;

		public static string dataPath;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "Scann3D", "persistent");
		public static bool supportsGyroscope;
		public static bool quitRequested;

		public static void RegisterLevel(int index, Action builder)
		{
			Engine.s_levels[index] = builder;
		}

		// Loads level 0 at once.
		public static void Start()
		{
			Application.LoadLevel(0);
		}

		// Runs one frame of frameStep seconds.
		public static void Frame()
		{
			Engine.Frame();
		}

		public static void MouseDown(Vector2 screenPoint)
		{
			MouseMove(screenPoint);
			Input.s_buttonDown = true;
			Input.s_buttonHeld = true;
		}

		public static void MouseUp(Vector2 screenPoint)
		{
			MouseMove(screenPoint);
			Input.s_buttonUp = true;
			Input.s_buttonHeld = false;
		}

		public static void MouseMove(Vector2 screenPoint)
		{
			Input.s_mousePosition = new Vector3(screenPoint.x, screenPoint.y, 0f);
		}

		// Down for the next frame only.
		public static void KeyDown(KeyCode key)
		{
			Input.s_keysDown.Add(key);
		}

		// The touches stay until set again (null or empty: no finger).
		public static void SetTouches(Touch[] touches)
		{
			Input.s_touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
		}

		public static void SetGyroAttitude(Quaternion attitude)
		{
			Input.s_gyro.m_attitude = attitude;
		}

		// The object and its children leave the scene (no messages, not found) until instantiated.
		public static void MarkPrefab(GameObject go)
		{
			if (!Object.IsNull(go))
			{
				go.m_prefab = true;
			}
		}

		// Sends a message (no receiver needed) to every active scene object, e.g. OnApplicationQuit.
		public static void SendToAll(string message)
		{
			foreach (GameObject go in new List<GameObject>(Engine.SceneObjects()))
			{
				if (go.activeInHierarchy)
				{
					Engine.SendMessage(go, message, null, false, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		// Clears all engine state: objects, coroutines, time, input, levels, screen, GL, PlayerPrefs.
		public static void Reset()
		{
			Engine.ResetState();
			Input.ResetState();
			Screen.ResetState();
			supportsGyroscope = false;
			quitRequested = false;
			GL.ResetState();
			PlayerPrefs.ResetState();
		}
	}

	internal static class Engine
	{
		internal static Dictionary<int, Action> s_levels = new Dictionary<int, Action>();
		private static List<GameObject> s_objects = new List<GameObject>();
		private static List<Coroutine> s_coroutines = new List<Coroutine>();
		private static List<KeyValuePair<Object, double>> s_destroys = new List<KeyValuePair<Object, double>>();
		private static Dictionary<Type, Dictionary<string, List<MethodInfo>>> s_methods = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();
		private static long s_order;
		private static bool s_building;
		private static bool s_inFrame;
		private static bool s_loading;
		// No load asked for (Application.LoadLevel(-1) is asked for and fails like any level not built).
		private const int NoLevel = int.MinValue;
		private static int s_pendingLevel = NoLevel;
		private static GameObject s_mouseTarget;

		internal static int s_frameCount;
		internal static double s_time;
		internal static double s_levelLoadTime;
		internal static int s_loadedLevel;

		internal static void ResetState()
		{
			foreach (GameObject go in s_objects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components)
				{
					c.m_destroyed = true;
				}
			}
			s_objects.Clear();
			s_coroutines.Clear();
			s_destroys.Clear();
			s_levels.Clear();
			s_building = false;
			s_inFrame = false;
			s_loading = false;
			s_pendingLevel = NoLevel;
			s_mouseTarget = null;
			s_frameCount = 0;
			s_time = 0;
			s_levelLoadTime = 0;
			s_loadedLevel = 0;
		}

		internal static void Register(GameObject go)
		{
			go.m_order = s_order++;
			s_objects.Add(go);
		}

		// Scene objects (not prefabs, not destroyed) in creation order, active or not.
		internal static IEnumerable<GameObject> SceneObjects()
		{
			for (int i = 0; i < s_objects.Count; i++)
			{
				GameObject go = s_objects[i];
				if (go.InScene)
				{
					yield return go;
				}
			}
		}

		// ---- components and lifecycle ----

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform))
			{
				return go.m_transform;
			}
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (go.GetComponent(require.m_Type0) == null)
				{
					AddComponent(go, require.m_Type0);
				}
			}
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (Exception e)
			{
				ReportException(e);
				return null;
			}
			c.m_gameObject = go;
			c.m_order = s_order++;
			go.m_components.Add(c);
			if (!s_building && go.InScene && go.activeInHierarchy)
			{
				Wake(c);
			}
			return c;
		}

		// Awake (then OnEnable when enabled), once.
		private static void Wake(Component c)
		{
			if (c.m_awoken || c.m_destroyed)
			{
				return;
			}
			c.m_awoken = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (ReferenceEquals(mb, null))
			{
				return;
			}
			Invoke(mb, "Awake");
			if (!mb.m_destroyed && mb.m_enabled && mb.m_gameObject.activeInHierarchy)
			{
				Invoke(mb, "OnEnable");
			}
		}

		private static void WakeObject(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (go.InScene && go.activeInHierarchy)
				{
					Wake(c);
				}
			}
		}

		private static void WakeAll()
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.InScene && go.activeInHierarchy)
				{
					WakeObject(go);
				}
			}
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.m_enabled == value)
			{
				return;
			}
			b.m_enabled = value;
			MonoBehaviour mb = b as MonoBehaviour;
			if (ReferenceEquals(mb, null) || !mb.m_awoken || mb.m_destroyed || s_building)
			{
				return;
			}
			if (mb.m_gameObject.InScene && mb.m_gameObject.activeInHierarchy)
			{
				Invoke(mb, value ? "OnEnable" : "OnDisable");
			}
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.m_activeSelf == value)
			{
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			CollectTree(go, tree);
			bool[] before = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++)
			{
				before[i] = tree[i].activeInHierarchy;
			}
			go.m_activeSelf = value;
			if (s_building || !go.InScene)
			{
				return;
			}
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject g = tree[i];
				bool now = g.activeInHierarchy;
				if (now == before[i] || g.m_destroyed)
				{
					continue;
				}
				foreach (Component c in g.m_components.ToArray())
				{
					if (now != g.activeInHierarchy || c.m_destroyed)
					{
						break;
					}
					MonoBehaviour mb = c as MonoBehaviour;
					if (now)
					{
						if (!c.m_awoken)
						{
							Wake(c);
						}
						else if (!ReferenceEquals(mb, null) && mb.m_enabled)
						{
							Invoke(mb, "OnEnable");
						}
					}
					else if (!ReferenceEquals(mb, null) && mb.m_awoken)
					{
						StopCoroutines(mb);
						if (mb.m_enabled)
						{
							Invoke(mb, "OnDisable");
						}
					}
				}
			}
		}

		private static void CollectTree(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.m_transform.m_children.ToArray())
			{
				CollectTree(child.m_gameObject, tree);
			}
		}

		// ---- messages ----

		// The methods of that name, most derived declaration first, private ones included.
		private static List<MethodInfo> Methods(Type type, string name)
		{
			Dictionary<string, List<MethodInfo>> byName;
			if (!s_methods.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, List<MethodInfo>>();
				s_methods[type] = byName;
			}
			List<MethodInfo> list;
			if (!byName.TryGetValue(name, out list))
			{
				list = new List<MethodInfo>();
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(flags))
					{
						if (m.Name == name && !m.IsGenericMethodDefinition)
						{
							list.Add(m);
						}
					}
				}
				byName[name] = list;
			}
			return list;
		}

		// The method a message reaches: with an argument, one taking it (else one without parameters);
		// without one, a method without parameters.
		private static MethodInfo FindMethod(Type type, string name, bool hasArg, object arg, out object[] args)
		{
			args = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (hasArg && ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg))
				{
					args = new object[] { arg };
					return m;
				}
				if (ps.Length == 0)
				{
					args = new object[0];
					return m;
				}
			}
			return null;
		}

		// Calls a lifecycle message (no parameters) on one behaviour; exceptions are printed.
		internal static void Invoke(MonoBehaviour mb, string name)
		{
			object[] args;
			MethodInfo m = FindMethod(mb.GetType(), name, false, null, out args);
			if (m != null)
			{
				Call(mb, m, args);
			}
		}

		private static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(mb, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null)
				{
					StartCoroutine(mb, routine);
				}
			}
			catch (TargetInvocationException e)
			{
				ReportException(e.InnerException != null ? e.InnerException : e);
			}
			catch (Exception e)
			{
				ReportException(e);
			}
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasArg, SendMessageOptions options)
		{
			if (Object.IsNull(go) || !go.InScene || !go.activeInHierarchy)
			{
				return;
			}
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (ReferenceEquals(mb, null) || mb.m_destroyed)
				{
					continue;
				}
				object[] args;
				MethodInfo m = FindMethod(mb.GetType(), name, hasArg, value, out args);
				if (m != null)
				{
					received = true;
					Call(mb, m, args);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		// One line: the exception's type and message, and where it was thrown.
		internal static void ReportException(Exception e)
		{
			string where = "";
			if (e.StackTrace != null)
			{
				string first = e.StackTrace.Split('\n')[0].Trim();
				where = " (" + first + ")";
			}
			// Unity logs an exception with its whole stack trace, but this stub prints one line
			// with only the first frame of it.
			Debug.Print(e.GetType().Name + ": " + e.Message + where);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_owner = owner;
			c.m_routine = routine;
			Advance(c);
			if (!c.m_done)
			{
				s_coroutines.Add(c);
			}
			return c;
		}

		private static void Advance(Coroutine c)
		{
			bool more;
			try
			{
				more = c.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				ReportException(e);
				more = false;
			}
			if (!more)
			{
				c.m_done = true;
				s_coroutines.Remove(c);
				// What waits on it goes on in the same frame.
				foreach (Coroutine waiting in s_coroutines.ToArray())
				{
					if (!waiting.m_done && ReferenceEquals(waiting.m_waitFor, c) && s_frameCount >= waiting.m_resumeFrame)
					{
						Advance(waiting);
					}
				}
				return;
			}
			object wait = c.m_routine.Current;
			c.m_waitFor = wait;
			c.m_resumeFrame = s_frameCount + 1;
		}

		private static bool Ready(Coroutine c)
		{
			if (s_frameCount < c.m_resumeFrame)
			{
				return false;
			}
			object wait = c.m_waitFor;
			Coroutine other = wait as Coroutine;
			if (other != null)
			{
				return other.m_done;
			}
			WWW www = wait as WWW;
			if (www != null)
			{
				return www.isDone;
			}
			// Any other yielded value resumes on the next frame here, so WaitForSeconds,
			// WaitForEndOfFrame and WaitForFixedUpdate all wait just one frame. Unity waits out
			// the seconds for WaitForSeconds and resumes WaitForEndOfFrame after that frame's
			// rendering.
			return true;
		}

		private static void StepCoroutines()
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done)
				{
					continue;
				}
				if (Object.IsNull(c.m_owner))
				{
					c.m_done = true;
					s_coroutines.Remove(c);
					continue;
				}
				if (Ready(c))
				{
					Advance(c);
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (ReferenceEquals(c.m_owner, owner))
				{
					c.m_done = true;
					s_coroutines.Remove(c);
				}
			}
		}

		// ---- Instantiate ----

		// src instantiates GameObjects only.
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			// Unity's Instantiate also takes a component (it clones the component's GameObject and
			// returns the copy's component) and other assets. Here anything that is not a
			// GameObject throws InvalidCastException.
			GameObject source = (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> created = new List<GameObject>();
			List<Component> originals = new List<Component>();
			GameObject clone = CloneObject(source, null, map, created, originals);
			foreach (Component c in originals)
			{
				CopyFields(c, (Component)map[c], map);
			}
			clone.name = source.name + "(Clone)";
			Transform t = clone.m_transform;
			t.localPosition = position;
			t.localRotation = rotation;
			if (!s_building)
			{
				foreach (GameObject g in created)
				{
					if (g.InScene && g.activeInHierarchy)
					{
						WakeObject(g);
					}
				}
			}
			return clone;
		}

		private static GameObject CloneObject(GameObject source, GameObject parent, Dictionary<object, object> map, List<GameObject> created, List<Component> originals)
		{
			GameObject g = new GameObject(source.name);
			created.Add(g);
			g.tag = source.tag;
			g.layer = source.layer;
			g.m_activeSelf = source.m_activeSelf;
			map[source] = g;
			map[source.m_transform] = g.m_transform;
			Transform from = source.m_transform;
			Transform to = g.m_transform;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			if (!ReferenceEquals(parent, null))
			{
				to.SetParentRaw(parent.m_transform);
			}
			foreach (Component c in source.m_components)
			{
				if (c.m_destroyed || c is Transform)
				{
					continue;
				}
				Component copy;
				try
				{
					copy = (Component)Activator.CreateInstance(c.GetType(), true);
				}
				catch (Exception e)
				{
					ReportException(e);
					continue;
				}
				copy.m_gameObject = g;
				copy.m_order = s_order++;
				g.m_components.Add(copy);
				map[c] = copy;
				originals.Add(c);
			}
			foreach (Transform child in from.m_children.ToArray())
			{
				CloneObject(child.m_gameObject, g, map, created, originals);
			}
			return g;
		}

		// The fields of the script's and the stand-in's own classes, not the engine's bookkeeping.
		private static void CopyFields(Component source, Component target, Dictionary<object, object> map)
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(flags))
				{
					// Every instance field is copied, private and [NonSerialized] ones included.
					// Unity copies only serialized fields (public or [SerializeField]), so the
					// other fields of a Unity clone keep the values its constructor and field
					// initializers give.
					f.SetValue(target, CopyValue(f.GetValue(source), map));
				}
			}
			Behaviour b = source as Behaviour;
			if (!ReferenceEquals(b, null))
			{
				((Behaviour)target).m_enabled = b.m_enabled;
			}
		}

		// Objects of the cloned tree become their copies; arrays, lists and [Serializable] classes are copied deeply.
		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null)
			{
				return null;
			}
			object mapped;
			if (value is Object)
			{
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (type.IsValueType || value is string)
			{
				return value;
			}
			// A plain object reached twice stays one shared copy here. Unity serializes
			// [Serializable] classes inline, so its clone gets a separate copy at each place.
			if (map.TryGetValue(value, out mapped))
			{
				return mapped;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			if (IsScriptSerializable(type))
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				map[value] = copy;
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(flags))
					{
						f.SetValue(copy, CopyValue(f.GetValue(value), map));
					}
				}
				return copy;
			}
			// Any other reference, such as a Dictionary, is shared by original and clone. Unity
			// does not serialize such types, so its clone would not get the original's.
			return value;
		}

		// A [Serializable] class of the project's (or a replacement's), not of the .NET libraries.
		private static bool IsScriptSerializable(Type type)
		{
			if (!type.IsClass || !type.IsSerializable || typeof(Delegate).IsAssignableFrom(type))
			{
				return false;
			}
			string assembly = type.Assembly.GetName().Name;
			return !(assembly.StartsWith("System") || assembly == "mscorlib" || assembly == "netstandard");
		}

		// ---- Destroy ----

		internal static void Destroy(Object obj, float delay)
		{
			if (Object.IsNull(obj))
			{
				return;
			}
			// Unity destroys at the end of the current Update loop, before rendering. This stub
			// destroys in ProcessDestroys after OnGUI at the end of the frame, and it checks a
			// delay only then. For example, a delay of 0.05 asked for at time 0 is not due at
			// frame 1 (time 0.0333) but is due at frame 2 (time 0.0667).
			s_destroys.Add(new KeyValuePair<Object, double>(obj, s_time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (!ReferenceEquals(go, null))
			{
				List<GameObject> tree = new List<GameObject>();
				CollectTree(go, tree);
				foreach (GameObject g in tree)
				{
					bool wasActive = g.activeInHierarchy && g.InScene;
					foreach (Component c in g.m_components.ToArray())
					{
						EndComponent(c, wasActive);
					}
				}
				go.m_transform.SetParentRaw(null);
				foreach (GameObject g in tree)
				{
					s_objects.Remove(g);
					g.m_destroyed = true;
				}
				if (ReferenceEquals(s_mouseTarget, go))
				{
					s_mouseTarget = null;
				}
			}
			else if (!ReferenceEquals(component, null))
			{
				GameObject owner = component.m_gameObject;
				owner.m_components.Remove(component);
				EndComponent(component, owner.activeInHierarchy && owner.InScene);
			}
			else
			{
				obj.m_destroyed = true;
			}
		}

		// OnDisable and OnDestroy for a woken behaviour; the component is destroyed after.
		private static void EndComponent(Component c, bool wasActive)
		{
			if (c.m_destroyed)
			{
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (!ReferenceEquals(mb, null) && mb.m_awoken)
			{
				if (wasActive && mb.m_enabled)
				{
					Invoke(mb, "OnDisable");
				}
				Invoke(mb, "OnDestroy");
				StopCoroutines(mb);
			}
			c.m_destroyed = true;
		}

		private static void ProcessDestroys()
		{
			List<KeyValuePair<Object, double>> due = new List<KeyValuePair<Object, double>>();
			List<KeyValuePair<Object, double>> later = new List<KeyValuePair<Object, double>>();
			foreach (KeyValuePair<Object, double> entry in s_destroys)
			{
				if (s_time >= entry.Value - 1e-9)
				{
					due.Add(entry);
				}
				else
				{
					later.Add(entry);
				}
			}
			s_destroys = later;
			foreach (KeyValuePair<Object, double> entry in due)
			{
				DestroyNow(entry.Key);
			}
		}

		// ---- levels ----

		internal static void RequestLevel(int index)
		{
			s_pendingLevel = index;
			if (!s_inFrame && !s_loading)
			{
				ProcessLevelLoads();
			}
		}

		private static void ProcessLevelLoads()
		{
			while (s_pendingLevel != NoLevel)
			{
				int index = s_pendingLevel;
				s_pendingLevel = NoLevel;
				s_loading = true;
				try
				{
					LoadLevel(index);
				}
				finally
				{
					s_loading = false;
				}
			}
		}

		// Destroys every scene object not kept by DontDestroyOnLoad, runs the builder, then wakes the new objects.
		private static void LoadLevel(int index)
		{
			Action builder;
			if (!s_levels.TryGetValue(index, out builder))
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed || !ReferenceEquals(go.m_transform.m_parent, null) || !go.InScene || KeptOnLoad(go))
				{
					continue;
				}
				DestroyNow(go);
			}
			s_loadedLevel = index;
			s_levelLoadTime = s_time;
			s_building = true;
			try
			{
				builder();
			}
			catch (Exception e)
			{
				ReportException(e);
			}
			finally
			{
				s_building = false;
			}
			WakeAll();
		}

		private static bool KeptOnLoad(GameObject go)
		{
			if (go.m_dontDestroyOnLoad)
			{
				return true;
			}
			foreach (Transform child in go.m_transform.m_children)
			{
				if (KeptOnLoad(child.m_gameObject))
				{
					return true;
				}
			}
			return false;
		}

		// ---- the frame ----

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> result = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.InScene || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (!ReferenceEquals(mb, null) && !mb.m_destroyed)
					{
						result.Add(mb);
					}
				}
			}
			return result;
		}

		private static bool Live(MonoBehaviour mb)
		{
			return !mb.m_destroyed && mb.m_awoken && mb.m_enabled && mb.m_gameObject.activeInHierarchy && mb.m_gameObject.InScene;
		}

		private static void SendToLive(string message, bool startedOnly)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (Live(mb) && (mb.m_started || !startedOnly))
				{
					Invoke(mb, message);
				}
			}
		}

		internal static void Frame()
		{
			s_inFrame = true;
			try
			{
				s_frameCount++;
				// Time moves in fixed steps of 1/30 second whatever real time passed, so frame 3
				// gives 0.1. In Unity, time follows the real duration of each frame.
				s_time = s_frameCount * (double)EngineHost.frameStep;
				MouseMessages();
				foreach (MonoBehaviour mb in Behaviours())
				{
					if (Live(mb) && !mb.m_started)
					{
						mb.m_started = true;
						Invoke(mb, "Start");
					}
				}
				// No FixedUpdate is sent here; Unity calls it on the fixed physics steps before
				// Update.
				SendToLive("Update", true);
				StepCoroutines();
				SendToLive("LateUpdate", true);
				GL.BeginFrame();
				foreach (Camera cam in Object.FindObjectsOfType<Camera>())
				{
					if (!cam.enabled)
					{
						continue;
					}
					SendToObject(cam.gameObject, "OnPreRender");
					SendToObject(cam.gameObject, "OnPostRender");
				}
				// OnGUI is called once a frame here. Unity calls it several times a frame, at
				// least for layout and repaint, and again for each input event.
				SendToLive("OnGUI", false);
				ProcessDestroys();
			}
			finally
			{
				s_inFrame = false;
				Input.EndFrame();
			}
			ProcessLevelLoads();
		}

		private static void SendToObject(GameObject go, string message)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (!ReferenceEquals(mb, null) && Live(mb))
				{
					Invoke(mb, message);
				}
			}
		}

		// OnMouseDown to what the main camera's ray hits when the button goes down, OnMouseDrag while it is held, OnMouseUp.
		private static void MouseMessages()
		{
			// Only OnMouseDown, OnMouseDrag and OnMouseUp are sent here; Unity also sends
			// OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton.
			if (Input.s_buttonDown)
			{
				s_mouseTarget = null;
				try
				{
					Camera cam = Camera.main;
					if (cam != null)
					{
						Ray ray = cam.ScreenPointToRay(Input.mousePosition);
						RaycastHit hit;
						if (Physics.Raycast(ray, out hit) && hit.transform != null)
						{
							s_mouseTarget = hit.transform.gameObject;
						}
					}
				}
				catch (Exception e)
				{
					ReportException(e);
				}
				if (!Object.IsNull(s_mouseTarget))
				{
					SendMessage(s_mouseTarget, "OnMouseDown", null, false, SendMessageOptions.DontRequireReceiver);
				}
			}
			else if (Input.s_buttonHeld && !Object.IsNull(s_mouseTarget))
			{
				SendMessage(s_mouseTarget, "OnMouseDrag", null, false, SendMessageOptions.DontRequireReceiver);
			}
			if (Input.s_buttonUp && !Object.IsNull(s_mouseTarget))
			{
				SendMessage(s_mouseTarget, "OnMouseUp", null, false, SendMessageOptions.DontRequireReceiver);
				s_mouseTarget = null;
			}
		}
	}
}
