// Stand-in for Unity's engine: WWW fetches file:// paths and http:// URLs at once in its constructor, so the frame-stepped host stays deterministic.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		private static HttpClient s_client;

		private string m_url;
		private byte[] m_bytes = new byte[0];
		private string m_error;
		private AssetBundle m_bundle;
		private bool m_bundleRead;

		public WWW(string url)
		{
			m_url = url;
			Fetch();
		}

		// From the cache when this url and version were kept before; else fetched, and kept.
		private WWW(string url, int version)
		{
			m_url = url;
			string cached = Caching.PathFor(url, version);
			if (File.Exists(cached))
			{
				m_bytes = File.ReadAllBytes(cached);
				return;
			}
			Fetch();
			if (m_error == null)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(cached));
				File.WriteAllBytes(cached, m_bytes);
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url, version);
		}

		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1.0f; }
		}

		public int bytesDownloaded
		{
			get { return m_bytes.Length; }
		}

		// null on success.
		public string error
		{
			get { return m_error; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(m_bytes); }
		}

		// The bytes read as a stand-in bundle (once), or null when they are not one.
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_bundleRead)
				{
					m_bundleRead = true;
					m_bundle = AssetBundle.Parse(m_bytes);
				}
				return m_bundle;
			}
		}

		// Gives the texture the size in the PNG's header; data that is not a PNG gives Unity's 8 x 8 error image size.
		public void LoadImageIntoTexture(Texture2D tex)
		{
			byte[] b = m_bytes;
			bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G'
				&& b[12] == 'I' && b[13] == 'H' && b[14] == 'D' && b[15] == 'R';
			if (png)
			{
				tex.SetSize(BigEndian(b, 16), BigEndian(b, 20));
			}
			else
			{
				tex.SetSize(8, 8);
			}
		}

		public void Dispose()
		{
		}

		private static int BigEndian(byte[] b, int at)
		{
			return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
		}

		// file:// paths from disk, anything else over HTTP.
		private void Fetch()
		{
			if (m_url.StartsWith("file://"))
			{
				string path = m_url.Substring("file://".Length);
				try
				{
					m_bytes = File.ReadAllBytes(path);
				}
				catch (IOException)
				{
					m_error = "Couldn't open file " + path;
				}
				return;
			}
			if (s_client == null)
			{
				s_client = new HttpClient();
				s_client.Timeout = TimeSpan.FromSeconds(20);
			}
			try
			{
				using (HttpResponseMessage response = s_client.Send(new HttpRequestMessage(HttpMethod.Get, m_url)))
				{
					if (!response.IsSuccessStatusCode)
					{
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
						return;
					}
					m_bytes = response.Content.ReadAsByteArrayAsync().Result;
				}
			}
			catch (HttpRequestException)
			{
				m_error = "Couldn't connect to host";
			}
		}
	}
}
