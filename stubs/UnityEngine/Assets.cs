// Stands in for the Unity engine's art and sound assets (UnityEngine.Texture, Texture2D, Sprite, Material, Shader, Mesh, AudioClip, Font): they keep their values and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		DXT1 = 10,
		DXT5 = 12,
		RGBA4444 = 13,
		BGRA32 = 14,
		ETC_RGB4 = 34,
		ETC2_RGBA8 = 47
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp,
		Mirror,
		MirrorOnce
	}

	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public virtual int width
		{
			get { return m_Width; }
			set { m_Width = value; }
		}

		public virtual int height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		private Color[] m_Pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_Width = width;
			m_Height = height;
			format = textureFormat;
			m_Pixels = new Color[Math.Max(0, width * height)];
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain)
		{
		}

		internal Texture2D() : this(1, 1)
		{
		}

		public TextureFormat format { get; private set; }

		public Color GetPixel(int x, int y)
		{
			if (m_Pixels.Length == 0)
			{
				return Color.clear;
			}
			x = Mathf.Clamp(x, 0, m_Width - 1);
			y = Mathf.Clamp(y, 0, m_Height - 1);
			return m_Pixels[y * m_Width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
			{
				m_Pixels[y * m_Width + x] = color;
			}
		}

		public Color[] GetPixels()
		{
			return (Color[])m_Pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length));
		}

		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		public bool Resize(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color[Math.Max(0, width * height)];
			return true;
		}

		/// <summary>
		/// Never decodes: any non-empty data gives true while size and pixels stay as they were;
		/// Unity decodes the image, resizes the texture and returns false on bad data.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			return data != null && data.Length > 0;
		}

		/// <summary>
		/// Gives an empty array, not the encoded image bytes Unity returns.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			return new byte[0];
		}

		public byte[] EncodeToJPG()
		{
			return new byte[0];
		}

		/// <summary>
		/// Does nothing; Unity copies pixels from the active render target.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
		}

		public int depth { get; set; }

		public static RenderTexture active { get; set; }

		public bool Create()
		{
			return true;
		}

		public void Release()
		{
		}
	}

	public enum SpriteMeshType
	{
		FullRect,
		Tight
	}

	public sealed class Sprite : Object
	{
		private Texture2D m_Texture;
		private Rect m_Rect;
		private Vector2 m_Pivot;
		private float m_PixelsPerUnit = 100f;
		private Vector4 m_Border;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, Vector4.zero);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
		{
			Sprite sprite = new Sprite();
			sprite.m_Texture = texture;
			sprite.m_Rect = rect;
			sprite.m_Pivot = pivot;
			sprite.m_PixelsPerUnit = pixelsPerUnit;
			sprite.m_Border = border;
			sprite.name = texture != null ? texture.name : string.Empty;
			return sprite;
		}

		public Texture2D texture
		{
			get { return m_Texture; }
		}

		public Rect rect
		{
			get { return m_Rect; }
		}

		public Vector2 pivot
		{
			get { return m_Pivot; }
		}

		public Vector4 border
		{
			get { return m_Border; }
		}

		public Bounds bounds
		{
			// Centred at the origin whatever the pivot, unlike Unity, where the pivot shifts the
			// bounds.
			get { return new Bounds(Vector3.zero, new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f)); }
		}
	}

	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();
		private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		/// <summary>
		/// Makes and caches a shader for any name, so it never gives null for an unknown shader as
		/// Unity does.
		/// </summary>
		public static Shader Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			Shader shader;
			if (!s_Shaders.TryGetValue(name, out shader) || !shader)
			{
				shader = new Shader();
				shader.name = name;
				s_Shaders[name] = shader;
			}
			return shader;
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
		private readonly HashSet<string> m_Keywords = new HashSet<string>();
		private int m_RenderQueue = -1;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_RenderQueue = source.m_RenderQueue;
			foreach (KeyValuePair<string, object> pair in source.m_Values)
			{
				m_Values[pair.Key] = pair.Value;
			}
			foreach (string keyword in source.m_Keywords)
			{
				m_Keywords.Add(keyword);
			}
		}

		internal Material()
		{
		}

		public Shader shader { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		/// <summary>
		/// Ids get keys of their own, so a value set by id is not read back by its name, unlike
		/// Unity, where both reach the same property.
		/// </summary>
		private static string Key(int nameID)
		{
			return "#" + nameID;
		}

		private T Get<T>(string name, T fallback)
		{
			object value;
			return m_Values.TryGetValue(name, out value) && value is T ? (T)value : fallback;
		}

		/// <summary>
		/// Always true whatever the shader, unlike Unity, which checks the shader's properties.
		/// </summary>
		public bool HasProperty(string name)
		{
			return true;
		}

		public bool HasProperty(int nameID)
		{
			return true;
		}

		public void SetColor(string name, Color color)
		{
			m_Values[name] = color;
		}

		public void SetColor(int nameID, Color color)
		{
			m_Values[Key(nameID)] = color;
		}

		public Color GetColor(string name)
		{
			return Get(name, Color.white);
		}

		public Color GetColor(int nameID)
		{
			return Get(Key(nameID), Color.white);
		}

		public void SetFloat(string name, float value)
		{
			m_Values[name] = value;
		}

		public void SetFloat(int nameID, float value)
		{
			m_Values[Key(nameID)] = value;
		}

		public void SetInt(string name, int value)
		{
			m_Values[name] = (float)value;
		}

		public int GetInt(string name)
		{
			return (int)Get(name, 0f);
		}

		public Texture GetTexture(string name)
		{
			return Get<Texture>(name, null);
		}

		public void SetTexture(string name, Texture value)
		{
			m_Values[name] = value;
		}

		public void SetTexture(int nameID, Texture value)
		{
			m_Values[Key(nameID)] = value;
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
			m_Values[name + "_ST_offset"] = value;
		}
	}

	public struct BoneWeight
	{
		public int boneIndex0 { get; set; }
		public int boneIndex1 { get; set; }
		public int boneIndex2 { get; set; }
		public int boneIndex3 { get; set; }
	}

	public sealed class Mesh : Object
	{
		public Mesh()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			uv = new Vector2[0];
			colors = new Color[0];
			colors32 = new Color32[0];
			normals = new Vector3[0];
		}

		public Vector3[] vertices { get; set; }
		public int[] triangles { get; set; }
		public Vector2[] uv { get; set; }
		public Color[] colors { get; set; }
		public Color32[] colors32 { get; set; }
		public Vector3[] normals { get; set; }
		public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
		public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
		public Bounds bounds { get; set; }

		public int vertexCount
		{
			get { return vertices.Length; }
		}

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			uv = new Vector2[0];
			colors = new Color[0];
			colors32 = new Color32[0];
			normals = new Vector3[0];
		}

		public void Clear(bool keepVertexLayout)
		{
			Clear();
		}

		public void RecalculateBounds()
		{
			if (vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices)
			{
				b.Encapsulate(v);
			}
			bounds = b;
		}

		/// <summary>
		/// Does nothing, so normals stay as set; Unity computes them from the triangles.
		/// </summary>
		public void RecalculateNormals()
		{
		}
	}

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }

		public int samples { get; internal set; }

		public int channels { get; internal set; } = 1;

		public int frequency { get; internal set; } = 44100;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.channels = channels;
			clip.frequency = frequency;
			clip.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return clip;
		}
	}

	public sealed class Font : Object
	{
		public Font()
		{
		}

		public Font(string name)
		{
			this.name = name;
		}

		public Material material { get; set; }

		public bool dynamic
		{
			get { return true; }
		}

		public int fontSize
		{
			get { return 16; }
		}
	}
}
