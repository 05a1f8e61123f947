// Stand-in for Unity's Random: a seeded generator (the host reseeds it on reset so runs repeat).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);
		internal static void Reset() => rng = new System.Random(0);
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
		public static Vector2 insideUnitCircle { get { float a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt((float)rng.NextDouble()); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); } }
	}
}
