using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Politics.Start;
using Xunit;

namespace Politics.Tests
{
	/// <summary>
	/// Files, settings and the meta screens (G1-G8): saves, settings, language, statistics, achievements,
	/// credits, feedback, the rate prompt and the unlock/genuine screens.
	/// </summary>
	public class MetaTests : IDisposable
	{
		/// <summary>
		/// A write still running when the next boot changes the data folder fails halfway and leaves its save
		/// flag set for good: each test starts and ends with the background writes done.
		/// </summary>
		public MetaTests() { Written(); }

		public void Dispose() { Written(); }

		[Fact]
		public void SavedGameLoadsAfterRestartAndIsDeleted()
		{
			Play.Standard();
			Turn();
			var file = Path.Combine(Play.Data, "Saves", Instance.Data.ID + ".locgame");

			Play.Boot(Play.Data);
			Play.Do("call UIMain.ButtonLoadgame", "call UISavegame.Load");
			Play.Until(() => Lib.UI.Game.gameObject.activeInHierarchy && Instance.Data != null);
			Assert.Equal(2, Instance.Turn);

			Play.Boot(Play.Data);
			Play.Do("call UIMain.ButtonLoadgame", "call UISavegame.Delete", "call UISavegame.DeleteConfirm");
			Play.Until(() => Lib.UI.Main.gameObject.activeInHierarchy);
			Assert.False(File.Exists(file));
			// With no save left, the load button is off: the click opens no empty list.
			Play.Do("call UIMain.ButtonLoadgame");
			Assert.False(Lib.UI.Loadgame.gameObject.activeInHierarchy);
		}

		[Fact]
		public void SettingsAreKeptAcrossRestart()
		{
			Play.Boot();
			Play.Do("call UIMain.ButtonSettings");
			WithoutTemp("call UIGeneral.HintsToggle.set_isOn False");
			Written("call UISettingsDesktop.ButtonVideo", "call UIVideo.RemoveResolution", "call UIVideo.FullscreenToggle.set_isOn False",
				"call UIVideo.VSyncToggle.set_isOn True", "call UIVideo.RemoveQuality", "call UIVideo.RemoveAntialising", "call UIVideo.AddScale",
				"call UISettingsDesktop.ButtonAudio", "call UIAudio.RemoveVolume",
				"call UISettingsDesktop.ButtonControls", "call UIControls.StartInput 0", "K");
			Play.Until(() => Settings.Data.Keyboard.Party.key == KeyCode.K);
			Written();

			Play.Boot(Play.Data);
			var s = Settings.Data;
			Assert.Equal((false, 1600, false, true, Settings._Quality.Medium, 2, 105, 9), (s.Help, s.ResolutionWidth, s.Fullscreen, s.VSync, s.Quality, s.Antialiasing, (int)Math.Round(s.Zoom * 100), s.Volume));
			Play.Do("call UIMain.ButtonSettings", "call UISettingsDesktop.ButtonControls");
			Assert.Equal("K", Lib.UI.SettingsDesktop.Controls.Elements[0].Key.text);
			Play.Do("call UIControls.Default");
			Assert.Equal(KeyCode.P, Settings.Controls.Party.key);
		}

		[Fact]
		public void MobileSettingsOpenTheirPages()
		{
			Play.Boot();
			Play.Do("call UIMain.ButtonSettings", "call UISettingsDesktop.ButtonVideo", "call UIVideo.ChangeMode", "call UISettingsDesktop.Back",
				"call UIMain.ButtonSettings", "call UISettings.ButtonVideo");
			Play.Until(() => Lib.UI.Video.gameObject.activeInHierarchy && Commands.Ready());
			Assert.Equal("Mobile", Lib.UI.Video.ModeValue.text);
		}

		[Fact]
		public void ChosenLanguageLoadsItsFile()
		{
			Play.Boot();
			var before = Language.System;
			Play.Do("call UIMain.ButtonLanguages", "call UILanguagesElement.Select");
			Play.Until(() => Lib.UI.Main.gameObject.activeInHierarchy);

			Assert.NotSame(before, Language.System);
			Assert.Equal(1, Settings.Data.Language);
			Assert.Same(Lib.Languages[0], Language.Current);
		}

		[Fact]
		public void StatisticsAreShownAndReset()
		{
			Play.Standard();
			Turn();

			Play.Boot(Play.Data);
			Play.Do("call UIMain.ButtonStatistics");
			var window = Lib.UI.Statistics;
			Assert.Equal(("1", "1"), (window.TotalTurnsNumber.text, window.GamesPlayedValue.text));
			WithoutTemp("call UIStatistics.ButtonReset");
			Play.Do("call UIStatistics.ButtonReset");
			Written();
			Assert.Equal(("0", "0"), (window.TotalTurnsNumber.text, window.GamesPlayedValue.text));

			Play.Boot(Play.Data);
			Assert.Equal(0, Statistics.Data.Games);
		}

		[Fact]
		public void AchievementIsAlertedAndListed()
		{
			Play.Standard();
			Play.Do(Console("achievement 1"));
			Play.Do("call UIGeneral.DebugToggle.set_isOn False", "call UISettingsDesktop.Back", "call UIPause.Resume", "call UIAlertsElement.Open");
			var alert = UnityEngine.Object.FindObjectsOfType<UIAchievement>().Single();
			Assert.Equal(1, alert.Achievement.ID);
			Assert.Equal("1/" + (Lib.Achievements.Count - 1), alert.Number.text);
			Written();
			Play.Boot(Play.Data);
			Play.Do("call UIMain.ButtonAchievements");
			Assert.Contains("(1/", Lib.UI.Achievements.Description.text);
		}

		[Fact]
		public void StatisticsResetClearsTheAchievementsOfThisSession()
		{
			Play.Standard();
			Play.Do(Console("achievement 1"));
			Written("call UIGeneral.DebugToggle.set_isOn False", "call UISettingsDesktop.Back", "call UIPause.Exit", "call UIMain.ButtonStatistics", "call UIStatistics.ButtonReset");
			Play.Do("call UIStatistics.Back", "call UIMain.ButtonAchievements");
			Assert.Contains("(0/", Lib.UI.Achievements.Description.text);
		}

		[Fact]
		public void SandboxGameAwardsNoAchievement()
		{
			Play.Boot();
			Play.Do("call UIMain.ButtonNewgame", "call UINewgame.ButtonAdvanced", "call UIAdvanced.SandboxToggle.set_isOn True", "call UIAdvanced.ButtonStart");
			Play.Until(() => Lib.UI.Game.gameObject.activeInHierarchy);
			if (Lib.UI.Tutorial.gameObject.activeInHierarchy) Play.Do("call UITutorial.SkipTutorial");
			Assert.True(Instance.Data.sandbox);
			Play.Do(Console("achievement 1"));

			Assert.DoesNotContain(Statistics.Data.Achievements, x => x.Completed);
			Assert.Empty(Instance.Party.Alerts.OfType<_Achievement>());
		}

		[Fact]
		public void CreditsOpenTheirLinks()
		{
			Play.Boot();
			Play.Do("call UIMain.ButtonCredits", "call UICredits.Home", "call UICredits.Facebook", "call UICredits.Twitter",
				"call UICredits.Privacy", "call UICredits.Rate", "call UICredits.Contributors", "call UIContributors.Back");

			Assert.Equal(5, Play.Output.Count(x => x.StartsWith("https://") || x.StartsWith("market://")));
			Assert.True(Lib.UI.Credits.gameObject.activeInHierarchy);
		}

		[Fact]
		public void FeedbackMailsOrReportsWithTheFiles()
		{
			Play.Standard();
			// A report whose file is gone fails, and lets the next one go.
			Play.Do(Console("wipe savegame", "send save"));
			Play.Until(() => !Engine.reportSending);
			Assert.Same(Lib.UI.Feedback.ErrorSprite, Lib.UI.Feedback.SendImage.sprite);
			Play.Do("call UIGeneral.DebugToggle.set_isOn False", "call UISettingsDesktop.Back", "call UIPause.Resume");
			Turn();
			Play.Do("Escape", "call UIPause.Feedback", "call UIFeedback.InputField.Select", "type Menu note", "call UIFeedback.ButtonSend");
			Assert.Contains(Play.Output, x => x.StartsWith("mailto:"));

			Play.Do("call UIFeedback.SavegameToggle.set_isOn True", "call UIFeedback.ButtonSend");
			Play.Until(() => !Engine.reportSending);
			// The same report sent twice is stored once.
			Play.Do("call UIFeedback.ButtonSend");
			Play.Frames(10);

			var reports = Directory.GetDirectories(Path.Combine(Play.Data, "Reports"));
			var files = Directory.GetFiles(reports.Single()).Select(Path.GetFileName).OrderBy(x => x);
			Assert.Equal(new[] { Instance.Data.ID + ".locgame", "parties.locparty", "report.txt", "settings.locsettings", "version.locv" }, files);
			Assert.Contains("Description: Menu note\n", File.ReadAllText(Path.Combine(reports.Single(), "report.txt")));
			Assert.Same(Lib.UI.Feedback.CompleteSprite, Lib.UI.Feedback.SendImage.sprite);
		}

		[Fact]
		public void RatePromptAfterCountdownAndUnlockScreens()
		{
			Play.Standard();
			// The genuine check stays in force: it reports at start.
			Assert.Contains(Play.Output, x => x.Contains("isn't genuine"));
			Settings.Data.Rate = 1;
			Play.Do("call UIGame.ButtonTurn");
			Play.Until(() => Lib.UI.Rate.gameObject.activeInHierarchy);
			Play.Do("call UIRate.ButtonRate");
			Play.Until(() => !Lib.UI.Rate.gameObject.activeInHierarchy);
			Assert.Equal(0, Settings.Data.Rate);

			// Both screens are opened from the developer console.
			Play.Do(Console("tester", "belaueidl", "65"));
			Play.Until(() => Lib.UI.Unlock.gameObject.activeInHierarchy);
			Play.Do("call UIUnlock.ButtonUnlock", "call UIUnlock.ButtonResume", "call UIDebug.InputConsole.Select", "type 57", "call UIDebug.ConsoleConfirm");
			Play.Until(() => Lib.UI.Genuine.gameObject.activeInHierarchy);
			Play.Do("call UIGenuine.ButtonUnlock");

			Assert.Equal(3, Play.Output.Count(x => x.StartsWith("market://")));
		}

		/// <summary>
		/// Ends the week and waits for it, the autosave and the statistics to be written.
		/// </summary>
		static void Turn()
		{
			Play.Do("call UIGame.ButtonTurn");
			Wait(() => Instance.RTurn == null && Statistics.Data.Turns > 0);
			Written();
		}

		/// <summary>
		/// Runs the lines (Play.Do lets each background write end before the next line), then lets the last one's end.
		/// </summary>
		static void Written(params string[] lines)
		{
			Play.Do(lines);
			Wait(() => !Play.Saving());
		}

		/// <summary>
		/// Runs the line with the temp folder gone, so that its background write fails, then brings the folder back.
		/// </summary>
		static void WithoutTemp(string line)
		{
			var temp = Path.Combine(Play.Data, "Temp");
			Play.Written();
			Directory.Delete(temp, true);
			Commands.Run(line);
			Wait(() => Play.Output.Any(x => x.Contains("DirectoryNotFoundException")));
			Directory.CreateDirectory(temp);
		}

		static void Wait(Func<bool> done)
		{
			for (int i = 0; i < 2000 && !done(); i++)
			{
				Thread.Sleep(5);
				Play.Frames(1);
			}
			Assert.True(done());
		}

		/// <summary>
		/// In game: the debug console opened through Pause -> Settings -> General -> Debug, each command typed and confirmed.
		/// </summary>
		static string[] Console(params string[] commands)
		{
			return new[] { "Escape", "call UIPause.ButtonSettings", "call UIGeneral.DebugToggle.set_isOn True" }
				.Concat(commands.SelectMany(c => new[] { "call UIDebug.InputConsole.Select", "type " + c, "call UIDebug.ConsoleConfirm" })).ToArray();
		}
	}
}
