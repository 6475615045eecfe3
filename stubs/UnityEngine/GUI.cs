// Stands in for the Unity engine's immediate-mode GUI and gizmos (UnityEngine.GUI, GUILayout, GUIStyle, GUISkin, Gizmos): they keep their values and draw nothing.
namespace UnityEngine
{
	public class GUIStyle
	{
		private static readonly GUIStyle s_None = new GUIStyle();

		public static GUIStyle none
		{
			get { return s_None; }
		}

		public Font font { get; set; }

		public int fontSize { get; set; }

		public FontStyle fontStyle { get; set; }
	}

	public enum FontStyle
	{
		Normal,
		Bold,
		Italic,
		BoldAndItalic
	}

	public sealed class GUISkin : ScriptableObject
	{
		public GUIStyle box { get; set; } = new GUIStyle();

		public GUIStyle label { get; set; } = new GUIStyle();

		public GUIStyle button { get; set; } = new GUIStyle();

		public GUIStyle window { get; set; } = new GUIStyle();
	}

	public class GUI
	{
		private static GUISkin s_Skin;

		public delegate void WindowFunction(int id);

		public static GUISkin skin
		{
			get
			{
				if (s_Skin == null)
				{
					s_Skin = ScriptableObject.CreateInstance<GUISkin>();
				}
				return s_Skin;
			}
			set { s_Skin = value; }
		}

		public static Color color { get; set; } = Color.white;

		public static Color backgroundColor { get; set; } = Color.white;

		public static Color contentColor { get; set; } = Color.white;

		public static bool enabled { get; set; } = true;

		public static int depth { get; set; }

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void Label(Rect position, string text)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		/// <summary>
		/// Never reports a click, unlike Unity, where Button returns true in the frame the user
		/// clicks it.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			return false;
		}

		public static void Box(Rect position, string text)
		{
		}
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption()
		{
		}
	}

	public class GUILayout
	{
		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption MaxWidth(float maxWidth)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption MaxHeight(float maxHeight)
		{
			return new GUILayoutOption();
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
		}

		public static void Box(string text, params GUILayoutOption[] options)
		{
		}

		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options)
		{
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return false;
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return false;
		}

		/// <summary>
		/// Hands back the incoming value, unlike Unity, where a click returns the flipped state.
		/// </summary>
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return value;
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			return value;
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}

		/// <summary>
		/// Never calls func and returns the rectangle unchanged, unlike Unity, which calls the
		/// window function to lay out and draw the window's contents.
		/// </summary>
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			return screenRect;
		}

		public static void Space(float pixels)
		{
		}
	}

	public class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}
}
