// Stand-in for Unity's engine: drawing is not rebuilt; GL keeps the vertices of the last frame, materials, renderers and meshes hold their values.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GL
	{
		public const int LINES = 1;
		public const int TRIANGLES = 4;

		public static bool wireframe;

		// The vertices handed to GL since the current frame's render phase began (after a frame: that frame's).
		public static List<Vector3> lastFrameVertices = new List<Vector3>();
		// The modes that GL.Begin was called with since then.
		public static List<int> lastFrameModes = new List<int>();

		internal static void BeginFrame()
		{
			lastFrameVertices = new List<Vector3>();
			lastFrameModes = new List<int>();
		}

		internal static void ResetState()
		{
			wireframe = false;
			lastFrameVertices = new List<Vector3>();
			lastFrameModes = new List<int>();
		}

		public static void PushMatrix()
		{
		}

		public static void PopMatrix()
		{
		}

		public static void Begin(int mode)
		{
			lastFrameModes.Add(mode);
		}

		public static void End()
		{
		}

		/// <summary>
		/// The colour is dropped here, unlike Unity; only Begin modes and vertices are recorded.
		/// </summary>
		public static void Color(Color c)
		{
		}

		public static void Vertex3(float x, float y, float z)
		{
			lastFrameVertices.Add(new Vector3(x, y, z));
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Every name gives a new shader here, unlike Unity, which returns null for a shader it
			// cannot find.
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object
	{
		private Shader m_shader;
		private Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

		public int renderQueue = 2000;
		// The renderer that made this material as its own instance (see Renderer.materials).
		internal Renderer owner;

		// A material from shader source text (Unity 4): keeps the shader's quoted name; no colour property.
		public Material(string contents)
		{
			string shaderName = string.Empty;
			int start = contents.IndexOf('"');
			if (start >= 0)
			{
				int end = contents.IndexOf('"', start + 1);
				if (end > start)
				{
					shaderName = contents.Substring(start + 1, end - start - 1);
				}
			}
			m_shader = Shader.Find(shaderName);
			name = shaderName;
		}

		// A material of a built-in shader: has _Color, white.
		public Material(Shader shader)
		{
			m_shader = shader;
			m_colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			m_shader = source.m_shader;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			renderQueue = source.renderQueue;
			name = source.name;
		}

		public Shader shader
		{
			get { return m_shader; }
			set { m_shader = value; }
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public bool HasProperty(string propertyName)
		{
			return m_colors.ContainsKey(propertyName);
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			m_colors.TryGetValue(propertyName, out c);
			return c;
		}

		public void SetColor(string propertyName, Color c)
		{
			m_colors[propertyName] = c;
		}

		public bool SetPass(int pass)
		{
			return true;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;

		private Material[] m_materials = new Material[0];

		// As Unity: sharedMaterials are the assigned materials; material(s) first turn each into this renderer's own copy.
		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		public Material material
		{
			get
			{
				if (m_materials.Length == 0)
				{
					return null;
				}
				MakeOwn(0);
				return m_materials[0];
			}
			set { m_materials = new Material[] { value }; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_materials.Length; i++)
				{
					MakeOwn(i);
				}
				return (Material[])m_materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		private void MakeOwn(int index)
		{
			Material m = m_materials[index];
			if (m != null && m.owner != this)
			{
				Material copy = new Material(m);
				copy.name = m.name + " (Instance)";
				copy.owner = this;
				m_materials[index] = copy;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		// Normals are not kept: nothing is lit.
		public void RecalculateNormals()
		{
		}

		// Bounds are not kept: nothing is drawn or culled.
		public void RecalculateBounds()
		{
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class Skybox : Behaviour
	{
	}
}
