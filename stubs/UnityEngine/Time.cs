// Stand-in for Unity's Time: a simulated clock advanced by the host a fixed step per frame.
namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 1f / 30f;
		public static float timeScale { get; set; } = 1f;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Not smoothed here, and realtimeSinceStartup below follows the simulated clock, not
		/// wall-clock time as in Unity.
		/// </summary>
		public static float smoothDeltaTime => deltaTime;
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup => unscaledTime;
		public static int frameCount { get; internal set; }

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Step;
			unscaledTime += Step;
			deltaTime = Step * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			timeScale = 1f; time = deltaTime = unscaledTime = unscaledDeltaTime = 0f; frameCount = 0;
		}
	}
}
