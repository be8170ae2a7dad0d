// Stand-in for Unity's engine: asset bundles in the stand-in text format (prefab and texture assets), parsed into prefab objects and textures.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		private List<Object> m_assets;
		private bool m_unloaded;

		private AssetBundle(List<Object> assets)
		{
			m_assets = assets;
		}

		public Object mainAsset
		{
			get { return m_unloaded || m_assets.Count == 0 ? null : m_assets[0]; }
		}

		public Object Load(string assetName)
		{
			if (m_unloaded)
			{
				return null;
			}
			foreach (Object asset in m_assets)
			{
				if (asset.name == assetName)
				{
					return asset;
				}
			}
			return null;
		}

		public Object[] LoadAll()
		{
			return LoadAll(typeof(Object));
		}

		public Object[] LoadAll(Type type)
		{
			List<Object> found = new List<Object>();
			if (!m_unloaded)
			{
				foreach (Object asset in m_assets)
				{
					if (type.IsInstanceOfType(asset))
					{
						found.Add(asset);
					}
				}
			}
			return found.ToArray();
		}

		// Unload(false) frees the bundle (it then compares equal to null) and keeps what was loaded from it; Unload(true) destroys that too.
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (m_unloaded)
			{
				return;
			}
			m_unloaded = true;
			m_destroyed = true;
			if (unloadAllLoadedObjects)
			{
				foreach (Object asset in m_assets)
				{
					Object.Destroy(asset);
				}
			}
		}

		// ---- The stand-in format ----
		//   # comment
		//   prefab NAME words...        a prefab asset (a GameObject tree)
		//     CHILD words...            a child of the nearest line above with less indent
		//   texture NAME WIDTH HEIGHT   a Texture2D asset
		// Words: position x y z, rotation x y z, scale x y z, box x y z, renderer, layer N, component TypeName.

		private class Line
		{
			public int number;
			public int indent;
			public List<string> words;
			public bool texture;
			public Line parent;
			public GameObject go;
		}

		private static Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		// The bundle in these bytes, or null when they are not in the format. source names them in warnings.
		internal static AssetBundle Parse(byte[] bytes, string source)
		{
			if (bytes == null || bytes.Length == 0)
			{
				return null;
			}
			string text = Encoding.UTF8.GetString(bytes);
			if (text.Length > 0 && text[0] == '\uFEFF')
			{
				text = text.Substring(1);
			}

			// Is it one? The first line that is not blank must be a comment or an asset line at the margin.
			string[] rawLines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
			bool checkedFirst = false;
			foreach (string raw in rawLines)
			{
				if (raw.Trim().Length == 0)
				{
					continue;
				}
				if (!(raw.StartsWith("#") || raw.StartsWith("prefab ") || raw.StartsWith("texture ")))
				{
					return null;
				}
				checkedFirst = true;
				break;
			}
			if (!checkedFirst)
			{
				return null;
			}

			List<Line> lines;
			try
			{
				lines = Read(rawLines);
			}
			catch (FormatException e)
			{
				Debug.LogWarning("The asset bundle '" + source + "' can't be loaded: " + e.Message);
				return null;
			}
			return Build(lines);
		}

		// All lines, checked, each with its parent line (null for an asset line); nothing is made yet.
		private static List<Line> Read(string[] rawLines)
		{
			List<Line> lines = new List<Line>();
			List<Line> stack = new List<Line>();
			for (int n = 0; n < rawLines.Length; n++)
			{
				string raw = rawLines[n].TrimEnd();
				string trimmed = raw.TrimStart();
				if (trimmed.Length == 0 || trimmed.StartsWith("#"))
				{
					continue;
				}
				Line line = new Line();
				line.number = n + 1;
				line.indent = Indent(raw);
				line.words = Split(trimmed, line.number);

				if (line.indent == 0)
				{
					stack.Clear();
					string kind = line.words[0];
					if (kind == "texture")
					{
						if (line.words.Count != 4)
						{
							throw new FormatException("line " + line.number + ": expected texture NAME WIDTH HEIGHT");
						}
						ParseInt(line.words[2], line.number);
						ParseInt(line.words[3], line.number);
						line.texture = true;
						lines.Add(line);
						continue;
					}
					if (kind != "prefab" || line.words.Count < 2)
					{
						throw new FormatException("line " + line.number + ": expected prefab NAME or texture NAME WIDTH HEIGHT");
					}
					line.words.RemoveAt(0);
				}
				else
				{
					while (stack.Count > 0 && stack[stack.Count - 1].indent >= line.indent)
					{
						stack.RemoveAt(stack.Count - 1);
					}
					if (stack.Count == 0)
					{
						throw new FormatException("line " + line.number + ": an indented line must follow a prefab line");
					}
					line.parent = stack[stack.Count - 1];
				}
				CheckWords(line);
				stack.Add(line);
				lines.Add(line);
			}
			return lines;
		}

		private static AssetBundle Build(List<Line> lines)
		{
			List<Object> assets = new List<Object>();
			List<GameObject> roots = new List<GameObject>();

			// First the objects and their poses.
			foreach (Line line in lines)
			{
				if (line.texture)
				{
					Texture2D texture = new Texture2D(ParseInt(line.words[2], line.number), ParseInt(line.words[3], line.number));
					texture.name = line.words[1];
					assets.Add(texture);
					continue;
				}
				line.go = new GameObject(line.words[0]);
				ApplyPose(line);
				if (line.parent == null)
				{
					assets.Add(line.go);
					roots.Add(line.go);
				}
			}

			// Out of the scene before any component is added, so none of them wakes.
			foreach (GameObject root in roots)
			{
				EngineHost.MarkPrefab(root);
			}

			// Then the components.
			foreach (Line line in lines)
			{
				if (line.go != null)
				{
					AddComponents(line);
				}
			}

			return new AssetBundle(assets);
		}

		private static int Indent(string raw)
		{
			return raw.Length - raw.TrimStart(' ').Length;
		}

		private static List<string> Split(string trimmed, int number)
		{
			return new List<string>(trimmed.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
		}

		// words[0] is the name; the words after it must be known and complete.
		private static void CheckWords(Line line)
		{
			List<string> w = line.words;
			for (int i = 1; i < w.Count; i++)
			{
				switch (w[i])
				{
					case "position":
					case "rotation":
					case "scale":
					case "box":
						ParseVector(w, i, line.number);
						i += 3;
						break;
					case "layer":
						if (i + 1 >= w.Count)
						{
							throw new FormatException("line " + line.number + ": layer needs a number");
						}
						ParseInt(w[i + 1], line.number);
						i += 1;
						break;
					case "component":
						if (i + 1 >= w.Count)
						{
							throw new FormatException("line " + line.number + ": component needs a type name");
						}
						i += 1;
						break;
					case "renderer":
						break;
					default:
						throw new FormatException("line " + line.number + ": unknown word '" + w[i] + "'");
				}
			}
		}

		// Position, rotation and scale are set after parenting, so the parent's pose does not change them.
		private static void ApplyPose(Line line)
		{
			Vector3 position = Vector3.zero;
			Vector3 rotation = Vector3.zero;
			Vector3 scale = Vector3.one;
			List<string> w = line.words;
			for (int i = 1; i < w.Count; i++)
			{
				switch (w[i])
				{
					case "position":
						position = ParseVector(w, i, line.number);
						i += 3;
						break;
					case "rotation":
						rotation = ParseVector(w, i, line.number);
						i += 3;
						break;
					case "scale":
						scale = ParseVector(w, i, line.number);
						i += 3;
						break;
					case "box":
						i += 3;
						break;
					case "layer":
						line.go.layer = ParseInt(w[i + 1], line.number);
						i += 1;
						break;
					case "component":
						i += 1;
						break;
				}
			}
			Transform t = line.go.transform;
			if (line.parent != null)
			{
				t.parent = line.parent.go.transform;
			}
			t.localPosition = position;
			t.localEulerAngles = rotation;
			t.localScale = scale;
		}

		private static void AddComponents(Line line)
		{
			List<string> w = line.words;
			GameObject go = line.go;
			for (int i = 1; i < w.Count; i++)
			{
				switch (w[i])
				{
					case "position":
					case "rotation":
					case "scale":
						i += 3;
						break;
					case "layer":
						i += 1;
						break;
					case "box":
						BoxCollider box = go.AddComponent<BoxCollider>();
						box.size = ParseVector(w, i, line.number);
						i += 3;
						break;
					case "renderer":
						MeshRenderer meshRenderer = go.AddComponent<MeshRenderer>();
						MeshFilter filter = go.AddComponent<MeshFilter>();
						Mesh mesh = new Mesh();
						mesh.name = go.name;
						filter.sharedMesh = mesh;
						Material material = new Material(Shader.Find("Diffuse"));
						material.name = go.name;
						meshRenderer.sharedMaterial = material;
						break;
					case "component":
						Type type = FindComponentType(w[i + 1]);
						if (type == null)
						{
							Debug.LogWarning("The referenced script (" + w[i + 1] + ") on '" + go.name + "' is missing!");
						}
						else
						{
							go.AddComponent(type);
						}
						i += 1;
						break;
				}
			}
		}

		private static Vector3 ParseVector(List<string> w, int at, int number)
		{
			if (at + 3 >= w.Count)
			{
				throw new FormatException("line " + number + ": " + w[at] + " needs x y z");
			}
			return new Vector3(ParseFloat(w[at + 1], number), ParseFloat(w[at + 2], number), ParseFloat(w[at + 3], number));
		}

		private static float ParseFloat(string s, int number)
		{
			float value;
			if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				throw new FormatException("line " + number + ": '" + s + "' is not a number");
			}
			return value;
		}

		private static int ParseInt(string s, int number)
		{
			int value;
			if (!int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				throw new FormatException("line " + number + ": '" + s + "' is not a whole number");
			}
			return value;
		}

		// A Component class by its name (or full name), in any loaded assembly.
		private static Type FindComponentType(string typeName)
		{
			Type found;
			if (s_types.TryGetValue(typeName, out found))
			{
				return found;
			}
			List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			try
			{
				// The project's scripts, in case nothing has loaded them yet.
				assemblies.Add(Assembly.Load(new AssemblyName("Assembly-CSharp")));
			}
			catch (Exception e)
			{
				if (!(e is System.IO.IOException || e is BadImageFormatException))
				{
					throw;
				}
			}
			foreach (Assembly assembly in assemblies)
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type type in types)
				{
					if (type != null && (type.Name == typeName || type.FullName == typeName) && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
					{
						found = type;
						break;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			if (found != null)
			{
				s_types[typeName] = found;
			}
			return found;
		}
	}
}
