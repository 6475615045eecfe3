// Stands in for the Unity engine's log (UnityEngine.Debug), writing to the console.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public class Debug
	{
		internal static void Write(LogType type, string message, string stackTrace)
		{
			if (type == LogType.Log)
			{
				Console.Out.WriteLine(message);
			}
			else
			{
				Console.Error.WriteLine(type + ": " + message);
			}
			Application.RaiseLog(message, stackTrace ?? string.Empty, type);
		}

		private static string Text(object message)
		{
			return message != null ? message.ToString() : "Null";
		}

		public static void Log(object message)
		{
			Write(LogType.Log, Text(message), null);
		}

		/// <summary>
		/// Context is ignored here and in the other context overloads; Unity uses it to highlight
		/// that object from the Console.
		/// </summary>
		public static void Log(object message, Object context)
		{
			Write(LogType.Log, Text(message), null);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, Text(message), null);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(LogType.Warning, Text(message), null);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, Text(message), null);
		}

		public static void LogError(object message, Object context)
		{
			Write(LogType.Error, Text(message), null);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			Write(LogType.Error, string.Format(format, args), null);
		}

		public static void LogErrorFormat(Object context, string format, params object[] args)
		{
			Write(LogType.Error, string.Format(format, args), null);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine("Exception: " + exception);
			Application.RaiseLog(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty, LogType.Exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}

		[Conditional("UNITY_ASSERTIONS")]
		public static void Assert(bool condition)
		{
			if (!condition)
			{
				Write(LogType.Assert, "Assertion failed", null);
			}
		}

		[Conditional("UNITY_ASSERTIONS")]
		public static void Assert(bool condition, object message)
		{
			if (!condition)
			{
				Write(LogType.Assert, Text(message), null);
			}
		}

		/// <summary>
		/// These DrawLine overloads and Break do nothing here; Unity draws the line in the Scene
		/// view, and Break pauses the editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}

		public static void Break()
		{
		}
	}
}
