using System;
using UnityEngine;

namespace Politics
{
	public static class _Math
	{
		/// <summary>
		/// The band of value among ascending thresholds: the number of thresholds at or below it,
		/// e.g. thresholds -4, -2, -1, 0, 2, 4 give 0 below -4 and 6 at or above 4.
		/// </summary>
		internal static int Switch(float value, params float[] thresholds)
		{
			int i = 0;
			while (i < thresholds.Length && value >= thresholds[i])
				i++;
			return i;
		}

		internal static int Round(float value)
		{
			return (int)Math.Round(value);
		}

		internal static int RoundUp(float value)
		{
			return (int)Math.Ceiling(value);
		}

		internal static int RoundDown(float value)
		{
			return (int)Math.Floor(value);
		}

		/// <summary>
		/// Maps x from x0..x1 onto y0..y1 along a line; clamp keeps the result between y0 and y1.
		/// </summary>
		internal static float Linear(float x, float x0, float x1, float y0, float y1, bool clamp = false)
		{
			float y = y0 + (x - x0) * (y1 - y0) / (x1 - x0);
			if (clamp)
				y = Mathf.Clamp(y, Mathf.Min(y0, y1), Mathf.Max(y0, y1));
			return y;
		}

		internal static bool Inside(this float value, float min, float max)
		{
			return value >= min && value <= max;
		}

		internal static int Absolute(int value)
		{
			return Math.Abs(value);
		}

		internal static Vector2 DegreeToVector2(float degree)
		{
			float radian = degree * Mathf.Deg2Rad;
			return new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
		}

		/// <summary>
		/// count entries of value, e.g. a voter change spread over count weeks.
		/// </summary>
		internal static float[] Values(float value, int count)
		{
			float[] values = new float[count];
			for (int i = 0; i < count; i++)
				values[i] = value;
			return values;
		}
	}
}
