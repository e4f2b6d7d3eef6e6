// Stand-in for the Unity engine (UnityEngine): written from callers and Unity's public documentation.
namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// Keys sorted by time; between two keys the value follows the cubic Hermite curve of Unity's flat
	// tangents (the only ones Keyframe(time, value) makes), and outside the keys it holds the first
	// or last value.
	public class AnimationCurve
	{
		readonly Keyframe[] _keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			_keys = (Keyframe[])keys.Clone();
			System.Array.Sort(_keys, (a, b) => a.time.CompareTo(b.time));
		}

		public Keyframe[] keys => (Keyframe[])_keys.Clone();
		public int length => _keys.Length;

		public float Evaluate(float time)
		{
			int n = _keys.Length;
			if (n == 0)
				return 0f;
			if (time <= _keys[0].time)
				return _keys[0].value;
			if (time >= _keys[n - 1].time)
				return _keys[n - 1].value;
			int i = 1;
			while (_keys[i].time < time)
				i++;
			Keyframe k0 = _keys[i - 1], k1 = _keys[i];
			float s = (time - k0.time) / (k1.time - k0.time), s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (-2f * s3 + 3f * s2) * k1.value;
		}
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;

		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;

		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	// Colour and alpha keys blended linearly; a new gradient is opaque white throughout.
	public class Gradient
	{
		GradientColorKey[] _colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		GradientAlphaKey[] _alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public GradientColorKey[] colorKeys
		{
			get => (GradientColorKey[])_colorKeys.Clone();
			set { _colorKeys = (GradientColorKey[])value.Clone(); System.Array.Sort(_colorKeys, (a, b) => a.time.CompareTo(b.time)); }
		}

		public GradientAlphaKey[] alphaKeys
		{
			get => (GradientAlphaKey[])_alphaKeys.Clone();
			set { _alphaKeys = (GradientAlphaKey[])value.Clone(); System.Array.Sort(_alphaKeys, (a, b) => a.time.CompareTo(b.time)); }
		}

		public Color Evaluate(float time)
		{
			Color c = Blend(_colorKeys.Length, i => _colorKeys[i].time, i => _colorKeys[i].color, time, Color.white);
			Color a = Blend(_alphaKeys.Length, i => _alphaKeys[i].time, i => new Color(0f, 0f, 0f, _alphaKeys[i].alpha), time, Color.white);
			return new Color(c.r, c.g, c.b, a.a);
		}

		static Color Blend(int n, System.Func<int, float> timeAt, System.Func<int, Color> colorAt, float time, Color empty)
		{
			if (n == 0)
				return empty;
			if (time <= timeAt(0))
				return colorAt(0);
			for (int i = 1; i < n; i++)
			{
				if (time <= timeAt(i))
				{
					float t0 = timeAt(i - 1), t1 = timeAt(i);
					return Color.Lerp(colorAt(i - 1), colorAt(i), t1 > t0 ? (time - t0) / (t1 - t0) : 1f);
				}
			}
			return colorAt(n - 1);
		}
	}
}
