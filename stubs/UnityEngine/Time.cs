// Stand-in for UnityEngine.Time (engine outside code): simulated time, advanced by the Engine one
// fixed real step a frame and scaled by timeScale for game time.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = unscaledTime = realtimeSinceStartup = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}

		internal static void Advance(float realStep)
		{
			frameCount++;
			realtimeSinceStartup += realStep;
			unscaledTime += realStep;
			unscaledDeltaTime = realStep;
			deltaTime = realStep * timeScale;
			time += deltaTime;
		}
	}
}
