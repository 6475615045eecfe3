// Stands in for the Unity engine's rendering components (UnityEngine.Camera, Renderer and its kinds, MeshFilter, Light): they keep their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public sealed class Camera : Behaviour
	{
		private static Camera s_Current;

		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float orthographicSize = 5f;
		public bool orthographic;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				foreach (Object found in EngineHost.FindObjects(typeof(Camera), false))
				{
					Camera camera = (Camera)found;
					if (camera.enabled && camera.CompareTag("MainCamera"))
					{
						return camera;
					}
				}
				return null;
			}
		}

		public static Camera current
		{
			get { return s_Current; }
		}

		public float aspect
		{
			get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; }
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		public int pixelWidth
		{
			get { return (int)(rect.width * Screen.width); }
		}

		public int pixelHeight
		{
			get { return (int)(rect.height * Screen.height); }
		}

		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}

		public Matrix4x4 cameraToWorldMatrix
		{
			get { return worldToCameraMatrix.inverse; }
		}

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (orthographic)
				{
					float halfWidth = orthographicSize * aspect;
					return Matrix4x4.Ortho(-halfWidth, halfWidth, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
				}
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 cameraSpace = worldToCameraMatrix.MultiplyPoint3x4(position);
			Vector4 clip = projectionMatrix * new Vector4(cameraSpace.x, cameraSpace.y, cameraSpace.z, 1f);
			float w = clip.w != 0f ? clip.w : 1f;
			return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -cameraSpace.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float x = position.x * 2f - 1f;
			float y = position.y * 2f - 1f;
			Matrix4x4 inverse = projectionMatrix.inverse;
			Vector3 cameraSpace;
			if (orthographic)
			{
				Vector3 p = inverse.MultiplyPoint(new Vector3(x, y, 0f));
				cameraSpace = new Vector3(p.x, p.y, -position.z);
			}
			else
			{
				Vector3 p = inverse.MultiplyPoint(new Vector3(x, y, -1f));
				p = p / -p.z * position.z;
				cameraSpace = new Vector3(p.x, p.y, -position.z);
			}
			return cameraToWorldMatrix.MultiplyPoint3x4(cameraSpace);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return ViewportToScreenPoint(v);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 viewport = ScreenToViewportPoint(position);
			return ViewportPointToRay(viewport);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
			return new Ray(near, far - near);
		}

		/// <summary>
		/// Only sets and clears Camera.current and draws nothing in this stub, unlike Unity, where
		/// Render draws the camera's view. Camera.current therefore reads null from any other code.
		/// </summary>
		public void Render()
		{
			s_Current = this;
			s_Current = null;
		}
	}

	public class Renderer : Component
	{
		private Material[] m_Materials = new Material[0];
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		/// <summary>
		/// Always false in this stub, unlike Unity, which reports whether any camera sees the
		/// renderer.
		/// </summary>
		public bool isVisible
		{
			get { return false; }
		}

		public bool receiveShadows { get; set; }

		public bool useLightProbes { get; set; }

		public Rendering.ShadowCastingMode shadowCastingMode { get; set; }

		/// <summary>
		/// Gives a zero-size box at the transform's position in this stub, not the renderer's
		/// world-space bounding box as in Unity.
		/// </summary>
		public Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0)
				{
					m_Materials = new Material[1];
				}
				m_Materials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		public Material material
		{
			get
			{
				if (m_Materials.Length == 0)
				{
					return null;
				}
				InstanceMaterials();
				return m_Materials[0];
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				InstanceMaterials();
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		private bool m_Instanced;

		private void InstanceMaterials()
		{
			if (m_Instanced)
			{
				return;
			}
			m_Instanced = true;
			for (int i = 0; i < m_Materials.Length; i++)
			{
				if (m_Materials[i] != null)
				{
					Material copy = new Material(m_Materials[i]);
					copy.name = m_Materials[i].name + " (Instance)";
					m_Materials[i] = copy;
				}
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }

		public Transform[] bones { get; set; } = new Transform[0];

		public Bounds localBounds { get; set; }
	}

	public class LineRenderer : Renderer
	{
		private Vector3[] m_Positions = new Vector3[0];

		public Color startColor { get; set; } = Color.white;

		public void SetPosition(int index, Vector3 position)
		{
			m_Positions[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			return m_Positions[index];
		}

		public void SetVertexCount(int count)
		{
			System.Array.Resize(ref m_Positions, count);
		}
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;

		public bool autodestruct { get; set; }

		/// <summary>
		/// Empty in this stub; Unity's Clear removes every point of the trail.
		/// </summary>
		public void Clear()
		{
		}
	}

	public sealed class MeshFilter : Component
	{
		private Mesh m_Mesh;

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; }
		}

		/// <summary>
		/// Returns the shared mesh itself in this stub and makes a new empty mesh only when none is
		/// set. Unity's mesh getter instead duplicates an assigned shared mesh on first access, so
		/// edits here also reach sharedMesh.
		/// </summary>
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null)
				{
					m_Mesh = new Mesh();
				}
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}
	}

	public sealed class GL
	{
		/// <summary>
		/// Clears nothing in this stub; Unity's GL.Clear clears the current render target.
		/// </summary>
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth)
		{
		}
	}

	public sealed class StaticBatchingUtility
	{
		/// <summary>
		/// Empty in this stub; Unity prepares the root's children for static batching.
		/// </summary>
		public static void Combine(GameObject staticBatchRoot)
		{
		}
	}

	public sealed class RenderSettings : Object
	{
		public static Material skybox { get; set; }

		public static Rendering.AmbientMode ambientMode { get; set; }

		public static Color ambientSkyColor { get; set; }
	}

	public enum LightType
	{
		Spot,
		Directional,
		Point,
		Area
	}

	public sealed class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float range = 10f;
		public int cullingMask = -1;
	}
}

namespace UnityEngine.Rendering
{
	public enum AmbientMode
	{
		Skybox = 0,
		Trilight = 1,
		Flat = 3,
		Custom = 4
	}

	public enum ShadowCastingMode
	{
		Off,
		On,
		TwoSided,
		ShadowsOnly
	}
}
