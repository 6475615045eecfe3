// Stands in for the Unity engine's assertions (UnityEngine.Assertions.Assert), logging a failed check as the engine does.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static void IsTrue(bool condition)
		{
			IsTrue(condition, null);
		}

		public static void IsTrue(bool condition, string message)
		{
			if (!condition)
			{
				Debug.Write(LogType.Assert, "Assertion failed. Value was False" + (message != null ? "\n" + message : string.Empty), null);
			}
		}
	}
}
