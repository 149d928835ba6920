// Stand-in for Unity's Time and Random; time advances only through UnityHost.Step, no engine is available here.
namespace UnityEngine
{
	public static class Time
	{
		static double timeValue;
		static double realtimeValue;

		public static float time => (float)timeValue;

		public static float deltaTime { get; private set; }

		public static float timeScale { get; set; } = 1f;

		/// <summary>
		/// Unlike Unity's wall-clock value, this is only the sum of unscaled Step deltas, so it
		/// stands still between steps.
		/// </summary>
		public static float realtimeSinceStartup => (float)realtimeValue;

		internal static void Advance(float unscaledDeltaTime)
		{
			realtimeValue += unscaledDeltaTime;
			deltaTime = unscaledDeltaTime * timeScale;
			timeValue += deltaTime;
		}

		internal static void Clear()
		{
			timeValue = realtimeValue = 0;
			deltaTime = 0f;
			timeScale = 1f;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed)
		{
			random = new System.Random(seed);
		}

		public static float value => (float)random.NextDouble();

		public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);

		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
	}
}
