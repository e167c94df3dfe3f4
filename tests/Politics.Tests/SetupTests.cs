/*
 * Starts new games through the new-game menus and checks that the chosen options reach
 * Instance.Data, Settings.Data and Parties.Data, some of them across a restart on the same data
 * folder. Menu boots a fresh folder and opens a setup screen, and Start clicks that screen's start
 * button and waits for the game screen. Settle, Wait and Restart deal with loads and writes on
 * worker threads, and Restart settles before booting again. Dispose runs after every test and
 * leaves no tutorial running.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Politics.Start;
using Xunit;

namespace Politics.Tests
{
	/// <summary>
	/// Game setup (jobs B1-B6): new games in every mode, the country and party choice, custom parties, the tutorial.
	/// </summary>
	public class SetupTests : IDisposable
	{
		/// <summary>
		/// The game's statics outlive a test as they would not outlive a process: window moves, saves and reads
		/// finish and a tutorial's lock is lifted, so that the next boot starts clean.
		/// </summary>
		public void Dispose()
		{
			Settle();
			// Default is called directly on the tutorial component, and only while its object is
			// active, as it is after the tutorial tests.
			if (Lib.UI.Tutorial.gameObject.activeSelf) Lib.UI.Tutorial.Default();
		}

		/// <summary>
		/// Lets the writes on worker threads end, as the seconds between a player's clicks do (a save asked for
		/// while one runs is dropped).
		/// </summary>
		static void Settle()
		{
			// RLoad covers a game load still running, which Play.Saving does not check.
			Wait(() => Commands.Ready() && !Instance.RLoad && !Play.Saving());
		}

		static void Wait(Func<bool> done)
		{
			// The loop runs at most 2000 rounds of 5 ms plus one frame. Unlike the assertion in
			// Play.Until, it gives up quietly and leaves the failure to the caller's own checks.
			for (int i = 0; i < 2000 && !done(); i++)
			{
				Thread.Sleep(5);
				Play.Frames(1);
			}
		}

		/// <summary>
		/// Boots again on the same folder; the saves are read in real time, which Boot's frames do not wait for.
		/// </summary>
		static void Restart()
		{
			Settle();
			try { Play.Boot(Play.Data); }
			catch (Xunit.Sdk.TrueException) { Wait(() => Lib.UI != null && Lib.UI.Main.gameObject.activeInHierarchy && Commands.Ready()); }
		}

		static void Menu(string setup)
		{
			Play.Boot();
			// The setup name completes the button name: Menu("Standard") clicks
			// UINewgame.ButtonStandard.
			Play.Do("call UIMain.ButtonNewgame", "call UINewgame.Button" + setup);
		}

		static void Start(string setup)
		{
			// The argument is the setup screen's class: Start("UIStandard") runs "call
			// UIStandard.ButtonStart".
			Play.Do("call " + setup + ".ButtonStart");
			Play.Until(() => Lib.UI.Game.gameObject.activeInHierarchy && Commands.Ready());
		}

		[Fact]
		public void StandardGameStartsWithTheChosenYearAndDifficulty()
		{
			Menu("Standard");
			// The year field starts at the current year.
			Assert.Equal(Engine.currentYear.ToString(), Lib.UI.Standard.TimeInput.text);

			Play.Do("call UIStandard.TimeSlider.set_value 2005", "call UIStandard.SetDifficulty 4");
			Start("UIStandard");

			Assert.Equal(Instance._Mode.Standard, Instance.Data.Mode);
			Assert.Equal(2005, Instance.Data.startYear);
			// SetDifficulty 4 is expected to give _Main.M5.
			Assert.Equal(_Difficulty._Main.M5, Instance.Data.Difficulty.Main);
			// The new game's save is written to Saves under its ID on a worker thread, so the test
			// waits for the file.
			Play.Until(() => File.Exists(Path.Combine(Play.Data, "Saves", Instance.Data.ID + ".locgame")));
		}

		[Fact]
		public void AClickTakesTheFocusOffTheFieldSoKeysWorkAgain()
		{
			Menu("Standard");
			Play.Do("call UIStandard.TimeInput.Select", "type 2001");
			Start("UIStandard");
			// After the start click, the P key must open the party window, which shows the focus
			// has left the year field.
			Play.Do("P");
			Play.Until(() => Lib.UI.Game.Party.gameObject.activeInHierarchy);
		}

		[Fact]
		public void StartYearOutsideTheRangeIsClamped()
		{
			Menu("Standard");
			Play.Do("call UIStandard.TimeInput.Select", "type 1985", "call UIStandard.OnEditEnd");
			// 1985 is raised to 1990 and 2100 is lowered to 2040, both in the stored setting and
			// in the field's text.
			Assert.Equal((1990, "1990"), (Settings.Data.Standard.startYear, Lib.UI.Standard.TimeInput.text));
			Play.Do("call UIStandard.TimeInput.Select", "type 2100", "call UIStandard.OnEditEnd");
			Assert.Equal(2040, Settings.Data.Standard.startYear);

			Play.Do("call UIStandard.Back", "call UINewgame.ButtonAdvanced", "call UIAdvanced.TimeInput.Select", "type 1985", "call UIAdvanced.EditEnd", "call UIAdvanced.RemoveTime");
			// On the Advanced screen, RemoveTime at the lower bound leaves the year at 1990.
			Assert.Equal((1990, "1990"), (Settings.Data.Advanced.startYear, Lib.UI.Advanced.TimeInput.text));
		}

		[Fact]
		public void AdvancedGameTakesEveryOption()
		{
			Menu("Advanced");
			Play.Do("call UIAdvanced.AddDifficulty", "call UIAdvanced.AddSpeed", "call UIAdvanced.RemoveTime", "call UIAdvanced.AddVoters",
				"call UIAdvanced.EventsToggle.set_isOn false", "call UIAdvanced.ResearchToggle.set_isOn true", "call UIAdvanced.SandboxToggle.set_isOn true",
				"call UIAdvanced.HardcoreToggle.set_isOn true", "call UIAdvanced.ButtonMissions", "call UIMissionBox.2.Select");
			Start("UIAdvanced");

			var d = Instance.Data;
			// The start year is one below the default current year because of the RemoveTime click
			// above.
			Assert.Equal((Instance._Mode.Advanced, _Difficulty._Main.M4, 2, Engine.currentYear - 1, 9, Instance._Data._VotersMode.Custom),
				(d.Mode, d.Difficulty.Main, d.Speed, d.startYear, d.Voters, d.VotersMode));
			Assert.Equal((true, true, true, true), (d.disableEvents, d.allResearches, d.sandbox, d.hardcore));
			// The third mission box selected on the missions page carries mission ID 17, and the
			// new game's party gets that mission.
			Assert.Equal(new[] { 17 }, d.Missions);
			Assert.Contains(Instance.Party.Missions, m => m.ID == 17);
		}

		[Theory]
		[InlineData("Random")]
		[InlineData("Tutorial")]
		[InlineData("Benchmark")]
		public void QuickGamesStartFromTheNewGameMenu(string mode)
		{
			Menu(mode);
			// These modes start straight from the new-game button, with no setup screen and no
			// Start click.
			Play.Until(() => Lib.UI.Game.gameObject.activeInHierarchy && Commands.Ready());

			Assert.Equal(mode, Instance.Data.Mode.ToString());
			Assert.False(Lib.UI.MenuCanvas.gameObject.activeSelf);
			switch (mode)
			{
				case "Random": Assert.Equal(Instance.Data.CountryID, Instance.Party.Data.Country.ID); break;
				case "Tutorial": Assert.Equal(2, Lib.UI.Tutorial.Tutorial.Data.ID); Assert.False(Lib.UI.Tutorial.Selection.activeSelf); break;
				// The benchmark must run past turn 2 by itself before its screen is closed.
				case "Benchmark": Play.Until(() => Instance.Data.Turn > 2); Play.Do("call UIBenchmarking.Exit"); break;
			}
		}

		[Fact]
		public void ChosenCountryAndItsFactsReachTheGame()
		{
			Menu("Standard");
			Play.Do("call UIStandard.ButtonCountries", "call UICountriesElement.0.Edit");
			// The first country opens with the name Kestria and 5 parties.
			Assert.Equal(("Kestria", "5"), (Lib.UI.CountrySettings.Name.text, Lib.UI.CountrySettings.PartiesValue.text));

			Play.Do("call UICountrySettings.Back", "call UICountriesElement.0.SelectCountry");
			Assert.Equal("Kestria", Lib.UI.Standard.NationName.text);
			// The choice is stored in Settings.Data.Advanced, and the Standard game then starts in
			// country 2.
			Assert.Equal(2, Settings.Data.Advanced.CountryID);
			Start("UIStandard");

			Assert.Equal(2, Instance.Country.ID);
			Assert.Equal(2, Instance.Party.Data.Country.ID);
		}

		[Fact]
		public void ChosenPartyLeadsTheGame()
		{
			Menu("Advanced");
			// The third party box holds party ID 3.
			Play.Do("call UIAdvanced.ButtonParties", "call UIPartyBox.2.Select");
			Assert.Equal(3, Settings.Data.Advanced.PartyID);
			Start("UIAdvanced");

			Assert.Equal(3, Instance.Party.ID);
		}

		[Fact]
		public void CustomPartyIsSavedKeptAcrossARestartAndRemoved()
		{
			Menu("Standard");
			Play.Do("call UIStandard.ButtonParties", "call UIParties.ButtonNew", "call UIPartySettings.InputName.Select", "type Free  Voters",
				"call UIPartySettings.InputAcronym.Select", "type FV", "call UIColor.7.SelectColor", "call UIIdeology.0.Plus", "call UIIdeology.3.Minus",
				"call UIPartySettings.AddSize", "call UIPartySettings.FoundedInput.Select", "type 1700", "call UIPartySettings.EditFoundedEnd",
				"call UIPartySettings.Ok");
			// Settling lets the parties file and the settings be written before the next click.
			Settle();
			// The sixth box is the new custom party, and its ID becomes the Standard PartyID.
			Play.Do("call UIPartyBox.5.Select");

			Restart();
			var p = Parties.Data.Custom.Single();
			// The stored party shows what the form did: the double space is collapsed, color 7 is
			// stored as ColorID 8, and the founding year 1700 becomes 1850.
			Assert.Equal(("Free Voters", "FV", 8, 2, 1850), (p.Name, p.Acronym, p.ColorID, p.Size, p.Time.startYear));
			Assert.Equal(new[] { 1, 0, 0, -1, 0, 0 }, p.Ideologies.OrderBy(x => x.ID).Select(x => x.Number));
			Assert.Equal(p.ID, Settings.Data.Standard.PartyID);

			Play.Do("call UIMain.ButtonNewgame", "call UINewgame.ButtonStandard", "call UIStandard.ButtonParties", "call UIParties.ButtonEdit", "call UIPartySettings.Remove");
			Assert.Empty(Parties.Data.Custom);
			// Removing the selected custom party puts the Standard PartyID back to 1.
			Assert.Equal(1, Settings.Data.Standard.PartyID);
		}

		[Fact]
		public void RevertGivesAnEditedRealPartyItsContentBack()
		{
			Menu("Standard");
			var data = Lib.Parties[0];
			var (ideologies, founded) = (data.Ideologies.OrderBy(x => x.ID).Select(x => x.Number).ToList(), data.Time.startYear);
			Play.Do("call UIStandard.ButtonParties", "call UIParties.ButtonEdit", "call UIIdeology.0.Minus", "call UIIdeology.2.Minus",
				"call UIPartySettings.FoundedInput.Select", "type 1900", "call UIPartySettings.EditFoundedEnd", "call UIPartySettings.Ok");
			Play.Do("call UIParties.ButtonEdit", "call UIPartySettings.Revert");

			// The party is looked up in Parties.All by ID, so the reverted copy is checked, not
			// the Lib data.
			var party = Parties.All.Single(x => x.ID == data.ID);
			Assert.Equal(ideologies, party.Ideologies.OrderBy(x => x.ID).Select(x => x.Number));
			Assert.Equal(founded, party.Time.startYear);
		}

		[Fact]
		public void FirstGameOffersTheTutorialWhichRunsToItsEnd()
		{
			Menu("Standard");
			Start("UIStandard");
			Assert.True(Lib.UI.Tutorial.Selection.activeInHierarchy);

			Play.Do("call UITutorial.StartTutorial");
			// Up to 100 tutorial pages are closed until no tutorial is left.
			for (int i = 0; i < 100 && Lib.UI.Tutorial.Tutorial != null; i++) Play.Do("call UITutorial.Close");

			// The tutorial game runs in Random mode and ends at turn 2, and it sets the Tutorial
			// flag.
			Assert.Equal(Instance._Mode.Random, Instance.Data.Mode);
			Assert.Equal(2, Instance.Data.Turn);
			Assert.True(Settings.Data.Tutorial);
			Assert.False(Lib.UI.Tutorial.gameObject.activeSelf);
		}

		[Fact]
		public void SkippedTutorialIsNotOfferedAgainAndHelpOpensItsPage()
		{
			Menu("Standard");
			Start("UIStandard");
			Play.Do("call UITutorial.SkipTutorial");
			Assert.False(Lib.UI.Tutorial.gameObject.activeSelf);
			Assert.Equal(Instance._Mode.Standard, Instance.Data.Mode);

			Restart();
			Play.Do("call UIMain.ButtonNewgame", "call UINewgame.ButtonStandard", "call UIStandard.ButtonParties", "call UIParties.ButtonEdit", "call UIPartySettings.Help");
			// Help on the party settings opens tutorial page 55, even though the tutorial was
			// skipped.
			Assert.Equal(55, Lib.UI.Tutorial.Tutorial.Data.ID);
			Play.Do("call UITutorial.Close", "call UIPartySettings.Ok", "call UIParties.Back");
			Start("UIStandard");
			// After the skip, a new Standard game offers no tutorial.
			Assert.False(Lib.UI.Tutorial.gameObject.activeSelf);
		}
	}
}
