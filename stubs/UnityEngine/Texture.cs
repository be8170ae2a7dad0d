// Stand-in for Unity's engine: textures hold their size (nothing is drawn).
namespace UnityEngine
{
	public class Texture : Object
	{
		private int m_width;
		private int m_height;

		public int width
		{
			get { return m_width; }
		}

		public int height
		{
			get { return m_height; }
		}

		internal void SetSize(int w, int h)
		{
			m_width = w;
			m_height = h;
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			SetSize(width, height);
		}
	}
}
