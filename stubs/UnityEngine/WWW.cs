// Stand-in for Unity's engine: WWW fetches file:// paths and http(s):// URLs at once in its constructor, so the frame-stepped host stays deterministic.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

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

		// From the cache when this url and version were kept before; else fetched, and kept when it is a bundle.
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
			if (m_error != null)
			{
				return;
			}
			if (assetBundle == null)
			{
				m_error = "The AssetBundle '" + url + "' can't be loaded because it is not a valid asset bundle.";
				m_bytes = new byte[0];
				return;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(cached));
			File.WriteAllBytes(cached, m_bytes);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url, version);
		}

		public string url
		{
			get { return m_url; }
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
			get
			{
				string s = Encoding.UTF8.GetString(m_bytes);
				if (s.Length > 0 && s[0] == '\uFEFF')
				{
					s = s.Substring(1);
				}
				return s;
			}
		}

		// The bytes read as a stand-in bundle (once), or null when they are not one.
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_bundleRead)
				{
					m_bundleRead = true;
					m_bundle = AssetBundle.Parse(m_bytes, m_url);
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

		private void Fetch()
		{
			if (m_url == null)
			{
				m_error = "URL is null";
				return;
			}
			if (m_url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = Uri.UnescapeDataString(m_url.Substring("file://".Length));
				try
				{
					m_bytes = File.ReadAllBytes(path);
				}
				catch (Exception e)
				{
					if (!(e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException))
					{
						throw;
					}
					m_error = "Couldn't open file " + path;
				}
				return;
			}
			if (m_url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || m_url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				FetchHttp();
				return;
			}
			m_error = "<url> malformed";
		}

		private void FetchHttp()
		{
			if (s_client == null)
			{
				s_client = new HttpClient();
				s_client.Timeout = TimeSpan.FromSeconds(20);
			}
			try
			{
				using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, m_url))
				using (HttpResponseMessage response = s_client.Send(request))
				{
					if (!response.IsSuccessStatusCode)
					{
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
						return;
					}
					using (Stream stream = response.Content.ReadAsStream())
					using (MemoryStream memory = new MemoryStream())
					{
						stream.CopyTo(memory);
						m_bytes = memory.ToArray();
					}
				}
			}
			catch (HttpRequestException)
			{
				m_error = "Couldn't connect to host";
			}
			catch (TaskCanceledException)
			{
				m_error = "Timed out";
			}
			catch (UriFormatException)
			{
				m_error = "<url> malformed";
			}
			catch (IOException)
			{
				m_error = "Couldn't connect to host";
			}
		}
	}
}
