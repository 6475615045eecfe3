// Stands in for the Unity engine's resource loading (UnityEngine.Resources, TextAsset): text assets from EngineHost.ResourcesPath, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly byte[] m_Bytes;

		public TextAsset() : this(string.Empty)
		{
		}

		public TextAsset(string text)
		{
			m_Bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
		}

		internal TextAsset(byte[] bytes)
		{
			m_Bytes = bytes;
		}

		public string text
		{
			get
			{
				int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
			}
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}

		public override string ToString()
		{
			return text;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;

		public Object asset
		{
			get { return m_Asset; }
		}
	}

	public class Resources
	{
		private static readonly string[] TextExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
		private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		internal static void ClearCache()
		{
			s_Cache.Clear();
		}

		private static string FindTextFile(string path)
		{
			string root = EngineHost.ResourcesPath;
			if (string.IsNullOrEmpty(root) || string.IsNullOrEmpty(path))
			{
				return null;
			}
			string current = root;
			string[] parts = path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < parts.Length - 1; i++)
			{
				current = Directory.Exists(current) ? Directory.GetDirectories(current).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) : null;
				if (current == null)
				{
					return null;
				}
			}
			if (parts.Length == 0 || !Directory.Exists(current))
			{
				return null;
			}
			string name = parts[parts.Length - 1];
			return Directory.GetFiles(current)
				.Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase) && TextExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
				.OrderBy(f => Array.IndexOf(TextExtensions, Path.GetExtension(f).ToLowerInvariant()))
				.FirstOrDefault();
		}

		private static Object Find(string path, Type type)
		{
			if (path == null)
			{
				return null;
			}
			string key = type.FullName + "|" + path;
			Object cached;
			if (s_Cache.TryGetValue(key, out cached) && cached)
			{
				return cached;
			}
			Object asset = Create(path, type);
			if ((object)asset != null)
			{
				s_Cache[key] = asset;
			}
			return asset;
		}

		private static Object Create(string path, Type type)
		{
			string file = FindTextFile(path);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
			{
				TextAsset text = new TextAsset(File.ReadAllBytes(file));
				text.name = Path.GetFileName(path);
				return text;
			}
			// Text assets are only read from files under EngineHost.ResourcesPath. For other
			// object types this stub never reports a missing asset: it builds an empty placeholder
			// named after the path's last part, where Unity returns null.
			if (type == typeof(TextAsset) || typeof(TextAsset).IsAssignableFrom(type) || type.IsAbstract && type != typeof(Object))
			{
				return null;
			}
			string name = Path.GetFileName(path);
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				return GameObject.CreateAsset(name);
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = GameObject.CreateAsset(name);
				return prefab.AddComponent(type);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				ScriptableObject instance = ScriptableObject.CreateInstance(type);
				instance.name = name;
				return instance;
			}
			if (!typeof(Object).IsAssignableFrom(type))
			{
				return null;
			}
			Object placeholder = (Object)Activator.CreateInstance(type, true);
			placeholder.name = name;
			return placeholder;
		}

		public static Object Load(string path)
		{
			return Find(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Find(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			return Find(path, systemTypeInstance);
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return LoadAsync(path, typeof(Object));
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return LoadAsync(path, typeof(T));
		}

		/// <summary>
		/// Finds the asset at once, before the request is returned, unlike Unity, which loads in
		/// the background.
		/// </summary>
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest request = new ResourceRequest();
			request.m_Asset = Find(path, type);
			return request;
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return LoadAll(path, typeof(T)).Cast<T>().ToArray();
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> result = new List<Object>();
			string root = EngineHost.ResourcesPath;
			// Returns only text assets, unlike Unity, which returns every asset of the type in the
			// folder.
			if (string.IsNullOrEmpty(root) || !systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				return result.ToArray();
			}
			string folder = Path.Combine(root, (path ?? string.Empty).Replace('\\', '/'));
			if (!Directory.Exists(folder))
			{
				return result.ToArray();
			}
			foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
			{
				if (!TextExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()))
				{
					continue;
				}
				string relative = Path.GetRelativePath(root, file).Replace('\\', '/');
				relative = relative.Substring(0, relative.Length - Path.GetExtension(relative).Length);
				Object asset = Find(relative, typeof(TextAsset));
				if ((object)asset != null)
				{
					result.Add(asset);
				}
			}
			return EngineHost.TypedArray(result, systemTypeInstance);
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> pair in s_Cache.ToArray())
			{
				if ((object)pair.Value == (object)assetToUnload)
				{
					s_Cache.Remove(pair.Key);
				}
			}
		}

		/// <summary>
		/// Unloads nothing in this stub, unlike Unity.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		/// <summary>
		/// Goes through the same lookup as Load here, not Unity's built-in resources.
		/// </summary>
		public static T GetBuiltinResource<T>(string path) where T : Object
		{
			return (T)Find(path, typeof(T));
		}
	}
}
