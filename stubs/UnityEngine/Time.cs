// Stand-in of the Unity engine: UnityEngine.Time (simulated clock; the host steps frames of 1/30 s).
namespace UnityEngine
{
	public static class Time
	{
		internal const double FrameSeconds = 1.0 / 30.0;
		internal static double s_Time, s_Unscaled, s_LevelLoad;
		internal static int s_FrameCount;
		static float s_TimeScale = 1f;

		internal static void Reset()
		{
			s_Time = s_Unscaled = s_LevelLoad = 0;
			s_FrameCount = 0;
			s_TimeScale = 1f;
		}

		/// <summary>Starts a frame: advances the clocks by one frame.</summary>
		internal static void Advance()
		{
			s_FrameCount++;
			s_Unscaled += FrameSeconds;
			s_Time += FrameSeconds * s_TimeScale;
		}

		public static float deltaTime { get { return (float)(FrameSeconds * s_TimeScale); } }
		public static float unscaledDeltaTime { get { return (float)FrameSeconds; } }
		public static float time { get { return (float)s_Time; } }
		public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoad); } }
		public static int frameCount { get { return s_FrameCount; } }
	}
}
