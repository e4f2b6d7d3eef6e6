// Stand-in for the Unity engine (UnityEngine): written from callers and Unity's public documentation.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random _random = new System.Random();

		// Float range: both ends inclusive.
		public static float Range(float min, float max) => min + (max - min) * value;

		// Int range: min inclusive, max exclusive (returns min when they are equal).
		public static int Range(int min, int max)
		{
			if (max > min)
				return min + _random.Next(max - min);
			return max < min ? max + 1 + _random.Next(min - max) : min;
		}

		// 0 to 1, both inclusive.
		public static float value => (float)(_random.Next(0x1000001) / (double)0x1000000);

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r);
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
