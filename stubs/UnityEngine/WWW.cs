// Stands in for the Unity engine's downloads and bundles (UnityEngine.WWW, AssetBundle): WWW reads file:// URLs and fetches http(s) ones; a bundle holds its bytes and no engine assets.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient s_Client = new HttpClient();

		private readonly Task<byte[]> m_Task;
		private Texture2D m_Texture;
		private AssetBundle m_AssetBundle;

		public WWW(string url)
		{
			this.url = url;
			m_Task = Fetch(url);
		}

		public string url { get; private set; }

		private static Task<byte[]> Fetch(string url)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = url.Substring("file://".Length);
				return Task.Run(() => File.ReadAllBytes(path));
			}
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				return s_Client.GetByteArrayAsync(url);
			}
			return Task.Run(() => File.ReadAllBytes(url));
		}

		public bool isDone
		{
			get { return m_Task.IsCompleted; }
		}

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}

		public string error
		{
			get
			{
				if (!m_Task.IsCompleted || !m_Task.IsFaulted)
				{
					return null;
				}
				Exception e = m_Task.Exception.GetBaseException();
				return e.Message;
			}
		}

		public byte[] bytes
		{
			get { return m_Task.IsCompleted && !m_Task.IsFaulted ? m_Task.Result : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		public Texture2D texture
		{
			get
			{
				if (m_Texture == null)
				{
					m_Texture = new Texture2D(2, 2);
					m_Texture.LoadImage(bytes);
				}
				return m_Texture;
			}
		}

		public Texture2D textureNonReadable
		{
			get { return texture; }
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_AssetBundle == null && error == null && isDone)
				{
					m_AssetBundle = AssetBundle.LoadFromMemory(bytes);
				}
				return m_AssetBundle;
			}
		}

		public void Dispose()
		{
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s);
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object[] m_AllAssets = new Object[0];

		public Object asset
		{
			get { return m_AllAssets.Length > 0 ? m_AllAssets[0] : null; }
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle m_AssetBundle;

		public AssetBundle assetBundle
		{
			get { return m_AssetBundle; }
		}
	}

	public class AssetBundle : Object
	{
		private byte[] m_Bytes;

		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			if (binary == null || binary.Length == 0)
			{
				return null;
			}
			AssetBundle bundle = new AssetBundle();
			bundle.m_Bytes = binary;
			return bundle;
		}

		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
		{
			AssetBundleCreateRequest request = new AssetBundleCreateRequest();
			request.m_AssetBundle = LoadFromMemory(binary);
			return request;
		}

		public static AssetBundle LoadFromFile(string path)
		{
			return File.Exists(path) ? LoadFromMemory(File.ReadAllBytes(path)) : null;
		}

		public Object[] LoadAssetWithSubAssets(string name)
		{
			return new Object[0];
		}

		public AssetBundleRequest LoadAssetWithSubAssetsAsync(string name)
		{
			AssetBundleRequest request = new AssetBundleRequest();
			request.m_AllAssets = LoadAssetWithSubAssets(name);
			return request;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			m_Bytes = null;
			m_Destroyed = true;
		}
	}
}
