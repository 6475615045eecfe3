// Stands in for the Unity engine's frame clock (UnityEngine.Time), advanced by EngineHost.Tick.
namespace UnityEngine
{
	/// <summary>
	/// Every property reads, and timeScale writes, static EngineHost fields.
	/// </summary>
	public class Time
	{
		public static float time
		{
			get { return EngineHost.s_Time; }
		}

		public static float deltaTime
		{
			get { return EngineHost.s_DeltaTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return EngineHost.s_UnscaledDeltaTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return EngineHost.s_UnscaledTime; }
		}

		public static float timeScale
		{
			get { return EngineHost.s_TimeScale; }
			set { EngineHost.s_TimeScale = value; }
		}

		public static int frameCount
		{
			get { return EngineHost.s_FrameCount; }
		}
	}
}
