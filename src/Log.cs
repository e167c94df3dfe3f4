using System;
using System.Diagnostics;
using System.Linq;

namespace Politics
{
	/// <summary>
	/// The game's logging: every line goes to the console and, while the debug panel records
	/// (UIDebug.Record), to Output, which the panel shows.
	/// </summary>
	public static class Log
	{
		internal static string Output = "";
		static readonly object Lock = new object();
		static readonly Stopwatch Watch = new Stopwatch();

		internal static void ERROR(int code, params object[] data) { Write("ERROR " + code, data, 2); }
		internal static void WARNING(params object[] data) { Write("WARNING", data, 1); }
		internal static void A(params object[] data) { Write("A", data, 0); }
		internal static void B(object data) { Write("B", new object[] { data }, 0); }
		internal static void EDITOR(object data) { Write("EDITOR", new object[] { data }, 0); }
		internal static void ENGINE(object data) { Write("ENGINE", new object[] { data }, 0); }

		static void Write(string tag, object[] data, int level)
		{
			string line = tag + ": " + string.Join(" | ", (data ?? new object[] { null }).Select(x => x == null ? "null" : x.ToString()));
			switch (level)
			{
				case 2: UnityEngine.Debug.LogError(line); break;
				case 1: UnityEngine.Debug.LogWarning(line); break;
				default: UnityEngine.Debug.Log(line); break;
			}
			if (UIDebug.Record)
				lock (Lock)
					Output += line + "\n";
		}

		/// <summary>
		/// Starts (restarts) the stopwatch that Stop reads.
		/// </summary>
		internal static void Start()
		{
			Watch.Restart();
		}

		/// <summary>
		/// The time since the last Start.
		/// </summary>
		internal static TimeSpan Stop()
		{
			Watch.Stop();
			return Watch.Elapsed;
		}
	}
}
