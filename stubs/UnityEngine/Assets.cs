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

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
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

		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

		public TextureWrapMode wrapMode { get; set; }

		public int anisoLevel { get; set; } = 1;

		public Vector2 texelSize
		{
			get { return new Vector2(m_Width > 0 ? 1f / m_Width : 0f, m_Height > 0 ? 1f / m_Height : 0f); }
		}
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

		public static Texture2D whiteTexture
		{
			get
			{
				Texture2D texture = new Texture2D(4, 4);
				texture.SetPixels(new Color[16].Select(c => Color.white).ToArray());
				return texture;
			}
		}

		public static Texture2D blackTexture
		{
			get
			{
				Texture2D texture = new Texture2D(4, 4);
				texture.SetPixels(new Color[16].Select(c => Color.black).ToArray());
				return texture;
			}
		}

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

		public Color GetPixelBilinear(float u, float v)
		{
			return GetPixel(Mathf.FloorToInt(u * m_Width), Mathf.FloorToInt(v * m_Height));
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

		public Color32[] GetPixels32()
		{
			Color32[] result = new Color32[m_Pixels.Length];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = m_Pixels[i];
			}
			return result;
		}

		public void SetPixels(Color[] colors)
		{
			Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length));
		}

		public void SetPixels32(Color32[] colors)
		{
			for (int i = 0; i < colors.Length && i < m_Pixels.Length; i++)
			{
				m_Pixels[i] = colors[i];
			}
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

		public bool LoadImage(byte[] data)
		{
			return data != null && data.Length > 0;
		}

		public byte[] EncodeToPNG()
		{
			return new byte[0];
		}

		public byte[] EncodeToJPG()
		{
			return new byte[0];
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Compress(bool highQuality)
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

		public static RenderTexture GetTemporary(int width, int height)
		{
			return new RenderTexture(width, height, 0);
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			return new RenderTexture(width, height, depthBuffer);
		}

		public static void ReleaseTemporary(RenderTexture temp)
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

		public Rect textureRect
		{
			get { return m_Rect; }
		}

		public Vector2 pivot
		{
			get { return m_Pivot; }
		}

		public float pixelsPerUnit
		{
			get { return m_PixelsPerUnit; }
		}

		public Vector4 border
		{
			get { return m_Border; }
		}

		public Bounds bounds
		{
			get { return new Bounds(Vector3.zero, new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f)); }
		}
	}

	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();
		private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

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

		public static int PropertyToID(string name)
		{
			int id;
			if (!s_PropertyIds.TryGetValue(name, out id))
			{
				id = s_PropertyIds.Count + 1;
				s_PropertyIds[name] = id;
			}
			return id;
		}

		public static int globalMaximumLOD { get; set; } = int.MaxValue;

		public int maximumLOD { get; set; } = int.MaxValue;

		public bool isSupported
		{
			get { return true; }
		}

		public int renderQueue
		{
			get { return 2000; }
		}

		public static void SetGlobalFloat(string name, float value)
		{
		}

		public static void SetGlobalColor(string name, Color value)
		{
		}

		public static void SetGlobalTexture(string name, Texture value)
		{
		}

		public static void SetGlobalVector(string name, Vector4 value)
		{
		}

		public static void EnableKeyword(string keyword)
		{
		}

		public static void DisableKeyword(string keyword)
		{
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

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public Vector2 mainTextureScale
		{
			get { return GetTextureScale("_MainTex"); }
			set { SetTextureScale("_MainTex", value); }
		}

		public int renderQueue
		{
			get { return m_RenderQueue >= 0 ? m_RenderQueue : (shader != null ? shader.renderQueue : 2000); }
			set { m_RenderQueue = value; }
		}

		public string[] shaderKeywords
		{
			get { return new List<string>(m_Keywords).ToArray(); }
			set
			{
				m_Keywords.Clear();
				foreach (string keyword in value)
				{
					m_Keywords.Add(keyword);
				}
			}
		}

		private static string Key(int nameID)
		{
			return "#" + nameID;
		}

		private T Get<T>(string name, T fallback)
		{
			object value;
			return m_Values.TryGetValue(name, out value) && value is T ? (T)value : fallback;
		}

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

		public float GetFloat(string name)
		{
			return Get(name, 0f);
		}

		public float GetFloat(int nameID)
		{
			return Get(Key(nameID), 0f);
		}

		public void SetInt(string name, int value)
		{
			m_Values[name] = (float)value;
		}

		public int GetInt(string name)
		{
			return (int)Get(name, 0f);
		}

		public void SetVector(string name, Vector4 vector)
		{
			m_Values[name] = vector;
		}

		public void SetVector(int nameID, Vector4 vector)
		{
			m_Values[Key(nameID)] = vector;
		}

		public Vector4 GetVector(string name)
		{
			return Get(name, Vector4.zero);
		}

		public void SetTexture(string name, Texture value)
		{
			m_Values[name] = value;
		}

		public void SetTexture(int nameID, Texture value)
		{
			m_Values[Key(nameID)] = value;
		}

		public Texture GetTexture(string name)
		{
			return Get<Texture>(name, null);
		}

		public Texture GetTexture(int nameID)
		{
			return Get<Texture>(Key(nameID), null);
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
			m_Values[name + "_ST_offset"] = value;
		}

		public Vector2 GetTextureOffset(string name)
		{
			return Get(name + "_ST_offset", Vector2.zero);
		}

		public void SetTextureScale(string name, Vector2 value)
		{
			m_Values[name + "_ST_scale"] = value;
		}

		public Vector2 GetTextureScale(string name)
		{
			return Get(name + "_ST_scale", Vector2.one);
		}

		public void EnableKeyword(string keyword)
		{
			m_Keywords.Add(keyword);
		}

		public void DisableKeyword(string keyword)
		{
			m_Keywords.Remove(keyword);
		}

		public bool IsKeywordEnabled(string keyword)
		{
			return m_Keywords.Contains(keyword);
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			foreach (KeyValuePair<string, object> pair in mat.m_Values)
			{
				m_Values[pair.Key] = pair.Value;
			}
		}

		public bool SetPass(int pass)
		{
			return true;
		}
	}

	public struct BoneWeight
	{
		public float weight0 { get; set; }
		public float weight1 { get; set; }
		public float weight2 { get; set; }
		public float weight3 { get; set; }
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
		public Vector2[] uv2 { get; set; }
		public Color[] colors { get; set; }
		public Color32[] colors32 { get; set; }
		public Vector3[] normals { get; set; }
		public Vector4[] tangents { get; set; }
		public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
		public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
		public Bounds bounds { get; set; }

		public int vertexCount
		{
			get { return vertices.Length; }
		}

		public int subMeshCount { get; set; } = 1;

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

		public void RecalculateNormals()
		{
		}

		public void MarkDynamic()
		{
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			this.triangles = triangles;
		}

		public int[] GetTriangles(int submesh)
		{
			return triangles;
		}
	}

	public enum AudioClipLoadType
	{
		DecompressOnLoad,
		CompressedInMemory,
		Streaming
	}

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }

		public int samples { get; internal set; }

		public int channels { get; internal set; } = 1;

		public int frequency { get; internal set; } = 44100;

		public AudioClipLoadType loadType
		{
			get { return AudioClipLoadType.DecompressOnLoad; }
		}

		public bool LoadAudioData()
		{
			return true;
		}

		public bool UnloadAudioData()
		{
			return true;
		}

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
