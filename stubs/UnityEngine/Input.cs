// Stands in for the Unity engine's input and device services (UnityEngine.Input, Screen, SystemInfo, Handheld, TouchScreenKeyboard): no input arrives, the screen keeps its size.
using System;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }

		public Vector2 position { get; set; }

		public Vector2 deltaPosition { get; set; }

		public float deltaTime { get; set; }

		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	public enum IMECompositionMode
	{
		Auto,
		On,
		Off
	}

	public class Input
	{
		private static readonly Touch[] NoTouches = new Touch[0];

		/// <summary>
		/// Fixed at the origin, unlike Unity, which reports the current pointer position in pixels.
		/// </summary>
		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static Touch[] touches
		{
			get { return NoTouches; }
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static bool touchSupported
		{
			get { return false; }
		}

		public static string inputString
		{
			get { return string.Empty; }
		}

		public static IMECompositionMode imeCompositionMode { get; set; }

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}

		public static bool GetKey(KeyCode key)
		{
			return false;
		}

		public static bool GetKey(string name)
		{
			return false;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}

		public static bool GetKeyDown(string name)
		{
			return false;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return false;
		}

		public static bool GetKeyUp(string name)
		{
			return false;
		}
	}

	public class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}


	public class Screen
	{
		/// <summary>
		/// Settable and starting at 1280 by 720, unlike Unity, where Screen.width and height are
		/// read-only and follow the real window.
		/// </summary>
		public static int width { get; set; } = 1280;

		public static int height { get; set; } = 720;

		public static float dpi { get; set; } = 160f;

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public class SystemInfo
	{
		public static string deviceName
		{
			get { return Environment.MachineName; }
		}

		public static string deviceModel
		{
			get { return "PC"; }
		}

		public static string operatingSystem
		{
			get { return Environment.OSVersion.ToString(); }
		}

		public static string graphicsDeviceName
		{
			get { return "Null Device"; }
		}

		public static int graphicsDeviceID
		{
			get { return 0; }
		}

		public static int maxTextureSize
		{
			get { return 4096; }
		}
	}

	public enum AndroidActivityIndicatorStyle
	{
		DontShow = -1,
		Large = 0,
		InversedLarge = 1,
		Small = 2,
		InversedSmall = 3
	}

	public class Handheld
	{
		public static void StartActivityIndicator()
		{
		}

		public static void StopActivityIndicator()
		{
		}

		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
		{
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress
	}

	public class TouchScreenKeyboard
	{
		private TouchScreenKeyboard(string text)
		{
			this.text = text;
		}

		public string text { get; set; }

		public bool active { get; set; }

		public bool done
		{
			get { return !active; }
		}

		/// <summary>
		/// Shows nothing. The returned keyboard starts inactive, so done is true at once, unlike
		/// Unity, which opens an on-screen keyboard on supported devices.
		/// </summary>
		public static TouchScreenKeyboard Open(string text)
		{
			return new TouchScreenKeyboard(text);
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			return new TouchScreenKeyboard(text);
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection)
		{
			return new TouchScreenKeyboard(text);
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
		{
			return new TouchScreenKeyboard(text);
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			return new TouchScreenKeyboard(text);
		}
	}
}
