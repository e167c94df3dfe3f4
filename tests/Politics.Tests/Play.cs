using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Politics.Start;
using UnityEngine;
using Xunit;

namespace Politics.Tests
{
	/// <summary>
	/// Plays the game through the start's own scenes and commands, as a player at the start program does.
	/// </summary>
	public static class Play
	{
		public static string Data;
		public static readonly List<string> Output = new List<string>();

		/// <summary>
		/// A fresh process: the scenes built on a data folder (a new one unless given), run to the main menu.
		/// </summary>
		public static void Boot(string data = null)
		{
			// The last game's writes finish first (the parties' file has no flag: a restart comes a moment after the
			// last click); then the statics start as in a new process: no window move, turn or save under way, no saves listed.
			Written();
			if (data != null) System.Threading.Thread.Sleep(300);
			Host.Reset();
			Static(typeof(UI.Navigation), "Routine").SetValue(null, null);
			Static(typeof(Instance), "RSave").SetValue(null, null);
			Static(typeof(Settings), "RSave").SetValue(null, false);
			Static(typeof(Statistics), "RSave").SetValue(null, false);
			Instance.RTurn = Instance.RCalendar = null;
			Instance.Saves.Clear();
			Output.Clear();
			Host.Output = Output.Add;
			Data = data ?? Directory.CreateTempSubdirectory("politics").FullName;
			Scenes.Register(Data);
			Host.LoadScene(0);
			// The saves are read on a worker thread: the loading scene waits for it in real time.
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (!(Lib.UI != null && Lib.UI.Main.gameObject.activeInHierarchy && Commands.Ready()) && clock.Elapsed.TotalSeconds < 30) Host.Frame();
			Until(() => Lib.UI.Main.gameObject.activeInHierarchy && Commands.Ready());
		}

		/// <summary>
		/// Runs each command line as the start program does, once the game takes input, then a frame.
		/// </summary>
		public static void Do(params string[] lines)
		{
			foreach (var line in lines)
			{
				Until(Commands.Ready, 300, false);
				Written();
				var before = Output.Count;
				Commands.Run(line);
				Host.Frame();
				var errors = Output.Skip(before).Where(x => x.Contains("Exception") || x.StartsWith("No ")).ToList();
				Assert.True(errors.Count == 0, line + ": " + string.Join("\n", errors));
			}
		}

		/// <summary>
		/// A settings, statistics or game save is under way on its worker thread.
		/// </summary>
		public static bool Saving() => Static(typeof(Settings), "RSave").GetValue(null) is true || Static(typeof(Statistics), "RSave").GetValue(null) is true || Static(typeof(Instance), "RSave").GetValue(null) != null;

		/// <summary>
		/// Lets the saves under way end, as the seconds between a player's clicks do: a save asked for while one runs
		/// is dropped.
		/// </summary>
		public static void Written()
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (Saving() && clock.Elapsed.TotalSeconds < 10)
			{
				System.Threading.Thread.Sleep(1);
				Host.Frame();
			}
		}

		static System.Reflection.FieldInfo Static(Type type, string name)
		{
			return type.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Host.Frame();
		}

		/// <summary>
		/// Runs frames until done, for at least the given frames and, as the game's worker threads (turns, saves)
		/// take real time, for a few seconds on a busy machine.
		/// </summary>
		public static void Until(Func<bool> done, int frames = 1200, bool must = true)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			for (int i = 0; (i < frames || must && clock.Elapsed.TotalSeconds < 5) && !done(); i++) Host.Frame();
			if (must) Assert.True(done(), "not reached in " + frames + " frames");
		}

		/// <summary>
		/// Boots and starts a Standard game, skipping the tutorial of the first game.
		/// </summary>
		public static void Standard()
		{
			Boot();
			Do("call UIMain.ButtonNewgame", "call UINewgame.ButtonStandard", "call UIStandard.ButtonStart");
			Until(() => Lib.UI.Game.gameObject.activeInHierarchy);
			if (Lib.UI.Tutorial.gameObject.activeInHierarchy) Do("call UITutorial.SkipTutorial");
		}
	}
}
