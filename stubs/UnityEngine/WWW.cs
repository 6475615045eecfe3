// Stands in for the Unity engine's downloads and bundles (UnityEngine.WWW, AssetBundle): WWW reads file:// URLs and fetches http(s) ones; a bundle holds no engine assets, only a blank placeholder of the ScriptableObject class its text names (a GameObject otherwise).
using System;
using System.Collections.Generic;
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

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			m_Task = Post(url, form.Content());
		}

		private static async Task<byte[]> Post(string url, HttpContent content)
		{
			HttpResponseMessage response = await s_Client.PostAsync(url, content);
			response.EnsureSuccessStatusCode();
			return await response.Content.ReadAsByteArrayAsync();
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
			// Only 0 before completion and 1 after it, where Unity reports partial download
			// progress.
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
			// Gives the same readable texture as texture, where Unity returns a separate texture
			// that is not readable.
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

		/// <summary>
		/// Does nothing, so a running fetch goes on, where Unity's Dispose aborts the download and
		/// frees it.
		/// </summary>
		public void Dispose()
		{
		}

		public static string EscapeURL(string s)
		{
			// Writes a space as %20 with upper-case hex digits, where Unity's EscapeURL writes +
			// and lower-case hex.
			return Uri.EscapeDataString(s);
		}
	}

	public class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		private readonly List<Tuple<string, byte[], string, string>> m_Files = new List<Tuple<string, byte[], string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			m_Files.Add(Tuple.Create(fieldName, contents, fileName, mimeType));
		}

		internal HttpContent Content()
		{
			if (m_Files.Count == 0)
			{
				return new FormUrlEncodedContent(m_Fields);
			}
			MultipartFormDataContent content = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> field in m_Fields)
			{
				content.Add(new StringContent(field.Value), field.Key);
			}
			foreach (Tuple<string, byte[], string, string> file in m_Files)
			{
				ByteArrayContent part = new ByteArrayContent(file.Item2);
				part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(file.Item4 ?? "application/octet-stream");
				content.Add(part, file.Item1, file.Item3);
			}
			return content;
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
			if (m_Bytes == null)
			{
				return new Object[0];
			}
			Object asset = ScriptableObject.CreateInstance(Encoding.UTF8.GetString(m_Bytes).Trim());
			if ((object)asset == null)
			{
				asset = GameObject.CreateAsset(name);
			}
			asset.name = name;
			return new[] { asset };
		}

		public AssetBundleRequest LoadAssetWithSubAssetsAsync(string name)
		{
			AssetBundleRequest request = new AssetBundleRequest();
			request.m_AllAssets = LoadAssetWithSubAssets(name);
			return request;
		}

		/// <summary>
		/// The argument is ignored, so assets already loaded stay alive, where Unity destroys them
		/// when it is true.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			m_Bytes = null;
			m_Destroyed = true;
		}
	}
}
