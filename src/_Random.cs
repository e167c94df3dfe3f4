using System;
using System.Linq;

namespace Politics
{
	/// <summary>
	/// The game's random source. Integer ranges exclude the maximum and float ranges include it,
	/// as Unity's Random.Range does; chances are fractions from 0 to 1. While Benchmark is on,
	/// every draw is seeded by BenchmarkCounter, so each benchmark run plays the same game.
	/// </summary>
	public static class _Random
	{
		internal static System.Random Value = new System.Random();
		internal static bool Benchmark;
		internal static int BenchmarkCounter;
		static readonly object Lock = new object();

		static double Next()
		{
			if (Benchmark)
				return new System.Random(BenchmarkCounter++).NextDouble();
			lock (Lock)
				return Value.NextDouble();
		}

		internal static int Range(int min, int max)
		{
			return min + (int)(Next() * (max - min));
		}

		internal static float Range(float min, float max)
		{
			return min + (float)Next() * (max - min);
		}

		internal static bool Probability(float chance)
		{
			return Next() < chance;
		}

		/// <summary>
		/// Probability without the lock, for the long per-citizen loops.
		/// </summary>
		internal static bool ProbabilityUnsafe(float chance)
		{
			return (Benchmark ? new System.Random(BenchmarkCounter++).NextDouble() : Value.NextDouble()) < chance;
		}

		internal static bool Bool()
		{
			return Next() < 0.5;
		}

		internal static int Choice(params int[] values)
		{
			return values[Range(0, values.Length)];
		}

		/// <summary>
		/// A weighted draw: returns index i with a chance of weights[i] over the sum of weights.
		/// </summary>
		internal static int Sequence(params float[] weights)
		{
			float r = (float)Next() * weights.Sum();
			for (int i = 0; i < weights.Length; i++)
			{
				if (r < weights[i])
					return i;
				r -= weights[i];
			}
			return weights.Length - 1;
		}

		/// <summary>
		/// A chance that grows by step after each failed try and starts over after a success, so
		/// long runs without success do not happen.
		/// </summary>
		[Serializable]
		public class _Data
		{
			public float Bonus;

			internal bool Probability(float chance, float step)
			{
				if (_Random.Probability(chance + Bonus))
				{
					Bonus = 0;
					return true;
				}
				Bonus += step;
				return false;
			}
		}
	}
}
