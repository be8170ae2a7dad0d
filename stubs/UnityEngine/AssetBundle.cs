// Stand-in for Unity's engine: asset bundles in the stand-in text format (prefab and texture assets), parsed into prefab objects and textures.
using System;
using System.Collections.Generic;
using System.Globalization;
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
			public int indent;
			public List<string> words;
			public bool texture;
			public Line parent;
			public GameObject go;
		}

		// The bundle in these bytes, or null when they are not in the format.
		internal static AssetBundle Parse(byte[] bytes)
		{
			// Is it one? It starts with a comment or an asset line.
			string text = Encoding.UTF8.GetString(bytes);
			if (!(text.StartsWith("#") || text.StartsWith("prefab ") || text.StartsWith("texture ")))
			{
				return null;
			}
			return Build(Read(text.Split('\n')));
		}

		// All lines, each with its parent line (null for an asset line); nothing is made yet.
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
				line.indent = Indent(raw);
				line.words = new List<string>(trimmed.Split(' ', StringSplitOptions.RemoveEmptyEntries));

				if (line.indent == 0)
				{
					stack.Clear();
					if (line.words[0] == "texture")
					{
						line.texture = true;
						lines.Add(line);
						continue;
					}
					line.words.RemoveAt(0);
				}
				else
				{
					while (stack.Count > 0 && stack[stack.Count - 1].indent >= line.indent)
					{
						stack.RemoveAt(stack.Count - 1);
					}
					line.parent = stack[stack.Count - 1];
				}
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
					Texture2D texture = new Texture2D(ParseInt(line.words[2]), ParseInt(line.words[3]));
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
						position = ParseVector(w, i);
						i += 3;
						break;
					case "rotation":
						rotation = ParseVector(w, i);
						i += 3;
						break;
					case "scale":
						scale = ParseVector(w, i);
						i += 3;
						break;
					case "box":
						i += 3;
						break;
					case "layer":
						line.go.layer = ParseInt(w[i + 1]);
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
						box.size = ParseVector(w, i);
						i += 3;
						break;
					case "renderer":
						MeshRenderer meshRenderer = go.AddComponent<MeshRenderer>();
						MeshFilter filter = go.AddComponent<MeshFilter>();
						Mesh mesh = new Mesh();
						mesh.name = go.name;
						filter.mesh = mesh;
						Material material = new Material(Shader.Find("Diffuse"));
						material.name = go.name;
						meshRenderer.sharedMaterials = new Material[] { material };
						break;
					case "component":
						Engine.AddComponent(go, FindComponentType(w[i + 1]));
						i += 1;
						break;
				}
			}
		}

		private static Vector3 ParseVector(List<string> w, int at)
		{
			return new Vector3(ParseFloat(w[at + 1]), ParseFloat(w[at + 2]), ParseFloat(w[at + 3]));
		}

		private static float ParseFloat(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		private static int ParseInt(string s)
		{
			return int.Parse(s, CultureInfo.InvariantCulture);
		}

		// A component class of the project's or the stand-in's, by its name.
		private static Type FindComponentType(string typeName)
		{
			return Type.GetType(typeName + ", Assembly-CSharp") ?? typeof(Component).Assembly.GetType("UnityEngine." + typeName, true);
		}
	}
}
