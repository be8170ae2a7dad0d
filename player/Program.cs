// The host program (does what Unity's player would do): reads the arguments, registers the scenes, runs the frame loop and turns typed commands into input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// The fixed screen point where every touch is held and where drag and pan gestures start.
	/// </summary>
	static readonly Vector2 Centre = new Vector2(512f, 384f);

	/// <summary>
	/// Commands come from standard input here; Run takes any TextReader, so a script can come from
	/// elsewhere.
	/// </summary>
	public static int Main(string[] args)
	{
		return Run(args, Console.In);
	}

	public static int Run(string[] args, TextReader commands)
	{
		string flow = null;
		string standaloneName = null;
		// Reset on each run so a host URL from an earlier call does not carry over.
		Scenes.hostUrl = null;
		for (int i = 0; i < args.Length; i++)
		{
			// Later words override earlier ones, and any unrecognised word resets flow to null;
			// "standalone" without a following name, or "--host" as the last word, also lands in
			// the final else and clears it, so usage is printed.
			if (args[i] == "--host" && i + 1 < args.Length)
				Scenes.hostUrl = args[++i];
			else if (args[i] == "--gyro")
				EngineHost.supportsGyroscope = true;
			else if (args[i] == "standalone" && i + 1 < args.Length)
			{
				flow = args[i];
				standaloneName = args[++i];
			}
			else if (args[i] == "outliner" || args[i] == "id" || args[i] == "viewer")
				flow = args[i];
			else
				flow = null;
		}
		if (flow == null)
		{
			Console.WriteLine("usage: player (outliner | id | standalone NAME | viewer) [--host URL] [--gyro]   (commands on standard input)");
			return 1;
		}

		// Throws before any level is registered if no src/Assets folder is found.
		EngineHost.dataPath = FindAssets();
		// SCANN3D_DATA overrides the persistent data folder; otherwise a Scann3D folder under the
		// temp path is created if missing.
		string data = Environment.GetEnvironmentVariable("SCANN3D_DATA");
		if (string.IsNullOrEmpty(data))
			data = Path.Combine(Path.GetTempPath(), "Scann3D");
		Directory.CreateDirectory(data);
		EngineHost.persistentDataPath = data;

		// The viewer flow runs the viewer alone as level 0; the others run splash (0), the chosen
		// scene (1), then the viewer (2), and standalone needs a delegate to pass along its
		// captured name.
		if (flow == "viewer")
			EngineHost.RegisterLevel(0, Scenes.Viewer);
		else
		{
			EngineHost.RegisterLevel(0, Scenes.Splash);
			if (flow == "outliner")
				EngineHost.RegisterLevel(1, Scenes.Outliner);
			else if (flow == "id")
				EngineHost.RegisterLevel(1, Scenes.ID);
			else
				EngineHost.RegisterLevel(1, delegate { Scenes.Standalone(standaloneName); });
			EngineHost.RegisterLevel(2, Scenes.Viewer);
		}
		// Started before any command is read, so the first command already sees level 0's objects.
		EngineHost.Start();

		string line;
		// Stops on Application.Quit or end of input; a failing command, such as one with too few
		// words, is reported and the loop carries on.
		while (!EngineHost.quitRequested && (line = commands.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			try
			{
				Execute(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("command failed: " + line + ": " + e.Message);
			}
		}

		// Sent whether the loop ended by a quit request or by the end of the input.
		EngineHost.SendToAll("OnApplicationQuit");
		return 0;
	}

	// The folder src/Assets, found by walking up from the program's folder (or else the working folder).
	public static string FindAssets()
	{
		// The program's folder is tried first, then the working folder, each walked up to its
		// root.
		foreach (string start in new string[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
		{
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				if (Directory.Exists(Path.Combine(dir.FullName, "src", "Assets")))
					return Path.Combine(dir.FullName, "src", "Assets");
			}
		}
		throw new DirectoryNotFoundException("src/Assets not found above " + AppContext.BaseDirectory);
	}

	static void Execute(string line)
	{
		// w[0] always exists because Run skips blank lines; rest is everything after the command
		// word.
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Substring(w[0].Length).Trim();
		switch (w[0])
		{
		case "wait":
			// "wait SECONDS": runs frames for that long.
			Frames(Num(w[1]));
			break;
		case "click":
		case "hold":
			// For hold the duration is the last word and the name is everything before the last
			// space, so "hold Big Button 1.5" presses "Big Button" for 1.5 seconds.
			string name = w[0] == "hold" ? rest.Substring(0, rest.LastIndexOf(' ')).Trim() : rest;
			GameObject target = Resolve(name, false);
			if (target == null)
			{
				Console.WriteLine("no active object " + name);
				return;
			}
			// The target is hovered while pressed so UICamera sees it, then the press runs for one
			// frame step (click) or the given time (hold).
			UICamera.hoveredObject = target;
			EngineHost.MouseDown(Vector2.zero);
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			Frames(w[0] == "hold" ? Num(w[w.Length - 1]) : EngineHost.frameStep);
			EngineHost.MouseUp(Vector2.zero);
			// Checked again because the object can be destroyed during those frames, for instance
			// by a level load; its release messages are then skipped.
			if (target)
			{
				target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				if (w[0] == "click")
					target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
			// A frame with the target still hovered, then hover is cleared and a quarter second
			// runs.
			Frames(EngineHost.frameStep);
			UICamera.hoveredObject = null;
			Frames(0.25f);
			break;
		case "key":
			// Key names match KeyCode case-insensitively; an unknown name throws.
			EngineHost.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
			Frames(EngineHost.frameStep);
			break;
		case "tap":
		case "doubletap":
			// Screen coordinates; each tap is a down frame and an up frame, twice for doubletap.
			Vector2 p = new Vector2(Num(w[1]), Num(w[2]));
			for (int i = 0; i < (w[0] == "tap" ? 1 : 2); i++)
			{
				EngineHost.MouseDown(p);
				Frames(EngineHost.frameStep);
				EngineHost.MouseUp(p);
				Frames(EngineHost.frameStep);
			}
			Frames(0.25f);
			break;
		case "drag":
		case "pan":
			Gesture(w[0], new Vector2(Num(w[1]), Num(w[2])), 0f);
			break;
		case "pinch":
		case "twist":
			Gesture(w[0], Vector2.zero, Num(w[1]));
			break;
		case "touch":
			// Runs Count(seconds) + 1 frames: Began first, Ended last, Stationary between; for
			// zero seconds there is one frame and Began wins, with no Ended frame.
			Touch t = new Touch();
			int frames = Count(Num(w[1]));
			for (int i = 0; i <= frames && !EngineHost.quitRequested; i++)
			{
				t.phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : TouchPhase.Stationary;
				t.position = Centre;
				EngineHost.SetTouches(new Touch[] { t });
				EngineHost.Frame();
			}
			// An empty array lifts the finger after the loop, including when a quit stopped it
			// early.
			EngineHost.SetTouches(new Touch[0]);
			break;
		case "gyro":
			// Euler angles in degrees, x y z.
			EngineHost.SetGyroAttitude(Quaternion.Euler(Num(w[1]), Num(w[2]), Num(w[3])));
			Frames(EngineHost.frameStep);
			break;
		case "type":
			// UIInput is preferred over UIPopupList; setting the popup to its current value runs
			// nothing.
			GameObject field = Resolve(w[1], false);
			UIInput input = field == null ? null : field.GetComponent<UIInput>();
			UIPopupList popup = field == null ? null : field.GetComponent<UIPopupList>();
			if (input == null && popup == null)
			{
				Console.WriteLine("no active input " + w[1]);
				return;
			}
			// The text is everything after the field name, so it may contain spaces.
			string text = rest.Substring(w[1].Length).Trim();
			if (input != null)
				input.value = text;
			else
				popup.value = text;
			Frames(EngineHost.frameStep);
			break;
		case "show":
			if (rest.Length == 0)
			{
				// Active objects only, indented two spaces per ancestor, with component type names
				// other than Transform.
				foreach (GameObject go in Objects(false))
					Console.WriteLine(new string(' ', 2 * Depth(go.transform)) + go.name + ": " + string.Join(", ", Array.ConvertAll(Components(go), delegate(Component c) { return c.GetType().Name; })));
			}
			else
				Show(rest);
			break;
		default:
			Console.WriteLine("unknown command: " + w[0]);
			break;
		}
	}

	static float Num(string s)
	{
		// Invariant culture so "1.5" parses the same in every locale.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static int Count(float seconds)
	{
		// Rounds up to whole frames; the 0.001 keeps a quotient like 3.0000002 from becoming 4, so
		// passing frameStep gives one frame, and zero or negative time gives none.
		return (int)Math.Ceiling(seconds / EngineHost.frameStep - 0.001f);
	}

	// Runs frames for that long (at least one for a positive time); stops on Application.Quit.
	static void Frames(float seconds)
	{
		int n = Count(seconds);
		for (int i = 0; i < n && !EngineHost.quitRequested; i++)
			EngineHost.Frame();
	}

	// Started, Updated and Ended over three frames, sent to the main camera's object.
	static void Gesture(string kind, Vector2 move, float amount)
	{
		// The message is "On" plus the capitalised kind: OnDrag, OnPan, OnPinch or OnTwist.
		Camera cam = Camera.main;
		if (cam == null)
		{
			Console.WriteLine("no main camera");
			return;
		}
		// Pan additionally needs an ApplicationManager object with an enabled two-finger drag
		// recogniser.
		if (kind == "pan")
		{
			GameObject am = GameObject.Find("ApplicationManager");
			ApplicationManager manager = am == null ? null : am.GetComponent<ApplicationManager>();
			if (manager == null || manager.doubleDragRecogniser == null || !manager.doubleDragRecogniser.enabled)
			{
				Console.WriteLine("pan ignored: the two-finger drag recognizer is off");
				return;
			}
		}
		// One frame per phase; only Updated carries the delta, and a drag sits at Centre when
		// Started and at Centre + move when Updated and Ended.
		ContinuousGesturePhase[] phases = { ContinuousGesturePhase.Started, ContinuousGesturePhase.Updated, ContinuousGesturePhase.Ended };
		foreach (ContinuousGesturePhase phase in phases)
		{
			bool updated = phase == ContinuousGesturePhase.Updated;
			object gesture;
			string message = "On" + char.ToUpper(kind[0]) + kind.Substring(1);
			if (kind == "pinch")
			{
				PinchGesture g = new PinchGesture();
				g.Phase = phase;
				g.Delta = updated ? amount : 0f;
				gesture = g;
			}
			else if (kind == "twist")
			{
				TwistGesture g = new TwistGesture();
				g.Phase = phase;
				g.DeltaRotation = updated ? amount : 0f;
				gesture = g;
			}
			else
			{
				DragGesture g = new DragGesture();
				g.Phase = phase;
				g.Position = Centre + (phase == ContinuousGesturePhase.Started ? Vector2.zero : move);
				g.DeltaMove = updated ? move : Vector2.zero;
				gesture = g;
			}
			// Rechecked each phase since a frame in between can destroy the camera.
			if (cam)
				cam.gameObject.SendMessage(message, gesture, SendMessageOptions.DontRequireReceiver);
			EngineHost.Frame();
		}
	}

	// Scene objects depth first from the roots, in creation order; inactive ones (and their children) only if asked.
	static List<GameObject> Objects(bool includeInactive)
	{
		List<GameObject> result = new List<GameObject>();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			// Only roots start a walk, and Collect visits their children, so no object is listed
			// twice.
			if (t.parent == null)
				Collect(t, includeInactive, result);
		}
		return result;
	}

	static void Collect(Transform t, bool includeInactive, List<GameObject> result)
	{
		// Skipping an inactive object also skips its whole subtree.
		if (!includeInactive && !t.gameObject.activeSelf)
			return;
		result.Add(t.gameObject);
		for (int i = 0; i < t.childCount; i++)
			Collect(t.GetChild(i), includeInactive, result);
	}

	/// <summary>
	/// Counts ancestors: 0 for a root.
	/// </summary>
	static int Depth(Transform t)
	{
		int d = 0;
		for (Transform p = t.parent; p != null; p = p.parent)
			d++;
		return d;
	}

	static Component[] Components(GameObject go)
	{
		// Includes inactive children's components and then keeps only those on go itself, minus
		// its Transform.
		return Array.FindAll(go.GetComponentsInChildren<Component>(true), delegate(Component c) { return c.gameObject == go && !(c is Transform); });
	}

	// A name or a path A/B/C; each part may end in #N for the Nth object of that name (1-based, depth-first order).
	static GameObject Resolve(string path, bool includeInactive)
	{
		// The first part matches objects at any depth; each later part matches direct children
		// only, so "Panel/Label#2" is the second Label under the first Panel. Null if any part
		// finds nothing.
		string[] parts = path.Split('/');
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject go in Objects(includeInactive))
		{
			if (Matches(go, parts[0]))
				found.Add(go);
		}
		GameObject current = Pick(found, parts[0]);
		for (int i = 1; i < parts.Length && current != null; i++)
		{
			found.Clear();
			for (int c = 0; c < current.transform.childCount; c++)
			{
				GameObject child = current.transform.GetChild(c).gameObject;
				if (Matches(child, parts[i]) && (includeInactive || child.activeSelf))
					found.Add(child);
			}
			current = Pick(found, parts[i]);
		}
		return current;
	}

	static bool Matches(GameObject go, string part)
	{
		// Whatever follows the last '#' is treated as the index, not as part of the name.
		int hash = part.LastIndexOf('#');
		return go.name == (hash < 0 ? part : part.Substring(0, hash));
	}

	static GameObject Pick(List<GameObject> found, string part)
	{
		int hash = part.LastIndexOf('#');
		// Without a suffix the first match is taken; an index outside 1..count gives null, and a
		// non-numeric one throws.
		int index = hash < 0 ? 1 : int.Parse(part.Substring(hash + 1), CultureInfo.InvariantCulture);
		return index >= 1 && index <= found.Count ? found[index - 1] : null;
	}

	// The object's state and each component's public values of simple types, and of textures by name.
	static void Show(string name)
	{
		// Includes inactive objects, unlike click and type, so hidden objects can still be
		// inspected.
		GameObject go = Resolve(name, true);
		if (go == null)
		{
			Console.WriteLine("no object " + name);
			return;
		}
		Console.WriteLine(go.name + " active=" + go.activeInHierarchy + " layer=" + go.layer + " tag=" + go.tag
			+ " position=" + Text(go.transform.position) + " euler=" + Text(go.transform.eulerAngles));
		foreach (Component c in Components(go))
		{
			List<string> values = new List<string>();
			Behaviour b = c as Behaviour;
			if (b != null)
				values.Add("enabled=" + b.enabled);
			foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
			{
				Type owner = m.DeclaringType;
				// Members declared by the engine base classes or object are skipped, so only the
				// component's own class chain is printed.
				if (owner == typeof(UnityEngine.Object) || owner == typeof(Component) || owner == typeof(Behaviour) || owner == typeof(MonoBehaviour) || owner == typeof(object))
					continue;
				FieldInfo f = m as FieldInfo;
				System.Reflection.PropertyInfo p = m as System.Reflection.PropertyInfo;
				// Indexed and write-only properties get no type and are skipped.
				Type type = f != null ? f.FieldType : p != null && p.CanRead && p.GetIndexParameters().Length == 0 ? p.PropertyType : null;
				if (type == null || !(typeof(Texture).IsAssignableFrom(type) || type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Quaternion) || type == typeof(Color)))
					continue;
				// A getter that throws is left out so the rest of the line still prints.
				try
				{
					object value = f != null ? f.GetValue(c) : p.GetValue(c, null);
					values.Add(m.Name + "=" + Text(value is Texture ? ((Texture)value).name : value));
				}
				catch (Exception)
				{
				}
			}
			Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", values));
		}
	}

	static string Text(object v)
	{
		// At most three decimals, with trailing zeros dropped: 2f prints "2", 0.12345f prints
		// "0.123".
		if (v is float)
			return ((float)v).ToString("0.###", CultureInfo.InvariantCulture);
		if (v is Vector2)
			return "(" + Text(((Vector2)v).x) + ", " + Text(((Vector2)v).y) + ")";
		if (v is Vector3)
			return "(" + Text(((Vector3)v).x) + ", " + Text(((Vector3)v).y) + ", " + Text(((Vector3)v).z) + ")";
		if (v is Quaternion)
			return Text(((Quaternion)v).eulerAngles);
		if (v is Color)
		{
			Color c = (Color)v;
			return "RGBA(" + Text(c.r) + ", " + Text(c.g) + ", " + Text(c.b) + ", " + Text(c.a) + ")";
		}
		if (v is string)
			return "\"" + v + "\"";
		return Convert.ToString(v, CultureInfo.InvariantCulture);
	}
}
