/*
 * Drives the debug panel, its console, random play, the benchmark and screenshots through the Play
 * helper, checking the panel's text, the log and game state. The panel's flags are static and
 * shared, so panel tests call Fresh first. Tests that change Host.FrameTime or Host.DataPath
 * restore them in finally blocks, so later tests keep the defaults.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Politics.Tests
{
	public class DebugTests
	{
		static UIDebug Panel => Lib.UI.Debug;

		/// <summary>
		/// A new process starts with the panel never opened and nothing recorded.
		/// </summary>
		static void Fresh()
		{
			// Without this reset, a panel opened or recording left on by an earlier test would
			// leak into this one's assertions.
			UIDebug.Available = false;
			UIDebug.Record = false;
			Log.Output = "";
		}

		static void Console(string command)
		{
			// The trailing clear keeps one command's text from prefixing the next.
			Play.Do("call UIDebug.InputConsole.Select", "type " + command, "call UIDebug.ConsoleConfirm", "call UIDebug.ConsoleClear");
		}

		[Fact]
		public void PanelOpensFromGeneralSettingsThenF12SwitchesIt()
		{
			Fresh();
			Play.Standard();
			Play.Do("F12");
			Assert.False(Panel.gameObject.activeSelf);

			Play.Do("Escape", "call UIPause.ButtonSettings", "call UIGeneral.DebugToggle.set_isOn true", "call UISettingsDesktop.Back", "call UIPause.Resume", "call UIGame.ButtonTurn");
			Play.Until(() => Instance.Turn == 2 && Instance.RTurn == null);
			// At 1/60 s a frame, 31 frames run just over half a second before the panel is read.
			Play.Frames(31);

			Assert.True(Panel.gameObject.activeSelf);
			Assert.Contains("Game: Standard", Panel.Text.text);
			Assert.Contains("Turns: 2 ", Panel.Text.text);
			Assert.Contains("Turn time: " + Engine.BenchmarkTurn.TotalMilliseconds.ToString("000") + "ms  | Average: " + Engine.Benchmark.Single().ToString("000"), Panel.Text.text);
			Assert.DoesNotContain(Instance.Party.Name, Panel.Text.text);
			// Only what is logged while the panel records: not the tutorial choice before it opened.
			Assert.Equal(Log.Output, Panel.Output.text);
			Assert.DoesNotContain("tutorial_skip", Log.Output);

			Play.Do("F12");
			Assert.False(Panel.gameObject.activeSelf);
			Assert.False(UIDebug.Record);
			Play.Do("F12");
			Assert.True(Panel.gameObject.activeSelf);
		}

		[Fact]
		public void HoldInCreditsOpensThePanelOnlyAfterThreeSeconds()
		{
			Fresh();
			Play.Boot();
			Play.Do("call UIMain.ButtonCredits", "call UICredits.ResetStart");
			// 170 frames at 1/60 s is about 2.83 s, short of the three-second hold; the 185 frames
			// below, about 3.08 s, pass it.
			Play.Frames(170);
			Play.Do("call UICredits.ResetStop");
			Play.Frames(30);
			Assert.False(Panel.gameObject.activeSelf);

			Play.Do("call UICredits.ResetStart");
			Play.Frames(185);
			Assert.True(Panel.gameObject.activeSelf);
			Assert.Contains("Release: Linux.Generic.Demo.Release", Panel.Text.text);
			Assert.DoesNotContain("Game:", Panel.Text.text);
		}

		[Fact]
		public void ConsoleRunsTheCommandsOfItsMode()
		{
			Fresh();
			Play.Standard();
			Play.Do("Escape", "call UIPause.DebugStart");
			Play.Frames(185);
			Play.Do("call UIPause.Resume");
			var black = Instance.Party.Black;

			Console("26");
			Console("nonsense");
			Assert.Equal(black, Instance.Party.Black);
			// Both commands log a missing-key error: 26 is refused outside Developer mode, so
			// Black money is unchanged.
			Assert.Equal(2, Log.Output.Split('\n').Count(x => x.Contains("CONSOLE ERROR: NO KEY")));

			Console("tester");
			Assert.Equal(UIDebug._DebugMode.Tester, Panel.Mode);
			Console("research all");
			Assert.Empty(Instance.Country.ResearchesLeft);
			// No clear follows, so the typed word stays in the input; entering it switches to
			// Developer mode.
			Play.Do("call UIDebug.InputConsole.Select", "type \"belaueidl\"", "call UIDebug.ConsoleConfirm");
			Assert.Equal("belaueidl", Panel.InputConsole.text);
			Assert.Equal(UIDebug._DebugMode.Developer, Panel.Mode);
			Console("26");
			Assert.Equal(black + 500, Instance.Party.Black);
			Play.Frames(31);
			Assert.All(Instance.Country.Parties, x => Assert.Contains(x.Name + " " + x.ID + ": ", Panel.Text.text));
			Assert.Contains("CONSOLE ERROR: NO KEY", Panel.Output.text);

			Console("user");
			Assert.Equal(UIDebug._DebugMode.User, Panel.Mode);
			Assert.Equal("", Panel.InputConsole.text);
		}

		[Fact]
		public void F8PlaysAtRandomInDeveloperModeUntilPressedAgain()
		{
			Fresh();
			Play.Standard();
			// Outside Developer mode F8 does nothing: after 60 frames the turn is still 1.
			Play.Do("F8");
			Play.Frames(60);
			Assert.Equal(1, Instance.Turn);

			Panel.Mode = UIDebug._DebugMode.Developer;
			Play.Do("F8");
			Play.Until(() => Instance.Turn >= 4);
			// Stopping must hold: 120 more frames leave the turn unchanged and navigation
			// unlocked.
			Play.Do("F8");
			var turn = Instance.Turn;
			Play.Frames(120);
			Assert.Equal(turn, Instance.Turn);
			Assert.False(UI.Navigation.Locked);
		}

		[Fact]
		public void BenchmarkPlays52TurnsAndScoresItsSamples()
		{
			Fresh();
			Play.Boot();
			// Fewer, longer frames: the routine's waits pass in a few frames each.
			Host.FrameTime = 0.5f;
			try
			{
				Play.Do("call UIMain.ButtonNewgame", "call UINewgame.ButtonBenchmark");
				Play.Until(() => Lib.UI.Benchmark.gameObject.activeInHierarchy && Politics.Start.Commands.Ready(), 2000);
			}
			finally { Host.FrameTime = 1f / 60; }

			Assert.Equal(52, Instance.Turn);
			var samples = Engine.Benchmark.OrderBy(x => x).ToList();
			Assert.Equal(45, samples.Count);
			var average = samples.Sum() / samples.Count;
			Assert.Equal(average.ToString("0.0") + " ms", Lib.UI.Benchmark.TimeAverage.text);
			// The score is 1000 less the median of the 45 sorted samples (index 22) plus their
			// average, rounded up: median 10 and average 12.5 give ceil(977.5) = 978.
			Assert.Equal(((int)Math.Ceiling(1000 - (samples[22] + average))).ToString(), Lib.UI.Benchmark.Score.text);
			Assert.False(_Random.Benchmark);
			Assert.True(Settings.Data.Sound);
			Play.Do("call UIBenchmark.Exit");
			Play.Until(() => Lib.UI.Main.gameObject.activeInHierarchy && Politics.Start.Commands.Ready());
		}

		[Fact]
		public void BenchmarkingExitAbortsTheRun()
		{
			Fresh();
			Play.Boot();
			Play.Do("call UIMain.ButtonNewgame", "call UINewgame.ButtonBenchmark");
			Play.Until(() => Instance.Turn >= 3);
			// Sound is off during the run; the exit must turn it back on and clear the random
			// benchmark flag.
			Assert.False(Settings.Data.Sound);

			Play.Do("call UIBenchmarking.Exit");
			Play.Until(() => Lib.UI.Main.gameObject.activeInHierarchy);
			Play.Frames(60);
			Assert.False(Lib.UI.Benchmarking.gameObject.activeSelf);
			Assert.False(_Random.Benchmark);
			Assert.True(Settings.Data.Sound);
			Assert.False(Lib.UI.Benchmark.gameObject.activeSelf);
		}

		[Fact]
		public void ScreenshotTakesTheNumberAfterTheHighest()
		{
			var dataPath = Host.DataPath;
			Host.DataPath = Directory.CreateTempSubdirectory("politics").FullName;
			try
			{
				Play.Boot();
				File.WriteAllText(Path.Combine(Host.DataPath, "Screenshot", "2.jpg"), "");
				File.WriteAllText(Path.Combine(Host.DataPath, "Screenshot", "7.jpg"), "");
				Play.Do("call Engine.Screenshot");
				// The placed files are empty, so a non-empty 8.jpg shows the new shot took one
				// past the highest number, 7, rather than filling a gap.
				Assert.True(new FileInfo(Path.Combine(Host.DataPath, "Screenshot", "8.jpg")).Length > 0);
			}
			finally { Host.DataPath = dataPath; }
		}
	}
}
