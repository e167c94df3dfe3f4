using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Politics.Start;
using Xunit;

namespace Politics.Tests
{
	/// <summary>
	/// The week (jobs C1-C4): ending the turn, the panels, the events scheduled in the calendar, the end of the game.
	/// </summary>
	public class WeekTests
	{
		static UICalendarWindow Window => Lib.UI.Game.Calendar.currentWindow;

		static void Idle() => Play.Until(() => Instance.RTurn == null && Instance.Country.Parliament.currentRoutine == null, 3000);

		static bool Open<T>() where T : UIWindow => UnityEngine.Object.FindObjectsOfType<T>().Any(x => x.gameObject.activeInHierarchy);

		[Fact]
		public void EndTurnAdvancesTheWeekAndTheYearAndSaves()
		{
			Play.Standard();
			foreach (var week in Instance.Country.Calendar.Year.Weeks.Where(x => x.Turn < 5)) week.Element = null;
			Play.Do("call UIGame.ButtonTurn");
			Idle();

			Assert.Equal(2, Instance.Week);
			Assert.Contains(Instance.Party.Missions, x => x.ID == 1);
			Assert.Equal(2, Saved());

			// Held Return ends week after week, until a week's element opens: the one planned, or one that the weeks
			// on the way added (an event, a rival's bill).
			var start = Instance.Turn;
			var next = Instance.Country.Calendar.GetNextWeeks().First(x => x.Element != null && x.Turn > start);
			Play.Do("hold Return");
			Play.Until(() => Window, 6000);
			Play.Do("release Return");
			var first = Instance.Country.Calendar.GetNextWeeks(start + 1).First(x => x.Element != null);
			Assert.True(first.Turn <= next.Turn);
			Assert.Equal(first.Turn, Instance.Turn);
			Assert.Same(first, Window.Week);

			// The last week of the year ends it: the yearbook, the countries' points.
			Play.Do("Space");
			Instance.Data.Turn = 52;
			Instance.Country.Calendar.Week.Element = null;
			Play.Do("Return");
			Idle();
			Assert.Equal(2, Instance.Year);
			Assert.Equal(1, Instance.Week);
			Assert.Equal(2, Instance.World.Yearbooks.Count);
			Assert.True(Instance.World.Countries.Sum(x => x.Points) >= 2);
		}

		/// <summary>
		/// The turn in the game's save, once the save's worker thread (Instance.RSave) is done.
		/// </summary>
		static int Saved()
		{
			Play.Written();
			using (var save = File.OpenRead(Path.Combine(Play.Data, "Saves", Instance.Data.ID + ".locgame")))
				return ((Instance._Data)new BinaryFormatter().Deserialize(save)).Turn;
		}

		[Fact]
		public void PanelsOpenAndCloseAndThePauseMenuLeadsOn()
		{
			Play.Standard();
			Play.Do("P", "N", "W", "C");
			Assert.True(Lib.UI.Game.Party.isOpen && Lib.UI.Game.Country.isOpen && Lib.UI.Game.World.isOpen && Lib.UI.Game.Calendar.isOpen);
			Play.Do("Space");
			Assert.False(Lib.UI.Game.Calendar.isOpen);
			Assert.True(Lib.UI.Game.World.isOpen);

			// The alert of the mission given in week 2.
			Play.Do("Return");
			Idle();
			Play.Do("LeftAlt");
			Assert.True(Open<UIMission>());

			Play.Do("Escape", "call UIPause.ButtonSettings");
			Play.Until(Commands.Ready);
			Assert.True(Open<UISettingsDesktop>());
			Play.Do("call UISettingsDesktop.Back", "call UIPause.Feedback");
			Play.Until(Commands.Ready);
			Assert.True(Open<UIFeedback>());
			Play.Do("call UIFeedback.Back", "call UIPause.Resume");
			Play.Until(Commands.Ready);
			Assert.Same(Lib.UI.Game, UI.Navigation.Current);
			Play.Do("Escape", "call UIPause.Exit");
			Play.Until(Commands.Ready);
			Assert.True(Lib.UI.Main.gameObject.activeInHierarchy);
			Assert.False(Lib.UI.Game.gameObject.activeInHierarchy);
		}

		[Fact]
		public void ScheduledElectionVotesAndFundraiseRunInTheirWeeks()
		{
			Play.Standard();
			var weeks = Instance.Country.Calendar.Year.Weeks;
			var election = (_Election)weeks.First(x => x.Element is _Election).Element;
			var person = weeks.First(x => x.Element is _VotePerson && x.Turn > election.Turn).Element as _VotePerson;
			var research = (_VoteResearch)weeks.First(x => x.Element is _VoteResearch).Element;
			var fundraise = (_Fundraise)weeks.First(x => x.Element is _Fundraise).Element;

			// Bought voters and washed money, from the calendar before their weeks.
			Instance.Party.Black = 200;
			Play.Do("call " + Element(election) + ".Open", "call UICalendarElection.BuyButton", "Space");
			Play.Do("call " + Element(fundraise) + ".Open", "call UICalendarFundraise.WashButton", "Space");
			Assert.Equal(80, Instance.Party.Black);
			Assert.True(election.votersPaid && fundraise.washPaid);

			// Each result is taken in its week, once its count has run.
			int seats = -1, researchID = -1;
			_Person president = null;
			void Results()
			{
				Idle();
				if (Instance.Turn == election.Turn && election.Checked) seats = Instance.Country.Parliament.Plenary.Lawmakers.Count;
				if (Instance.Turn == person.Turn && person.Checked) president = Instance.Country.Parliament.Government.President;
				if (Instance.Turn == research.Turn && research.Checked) researchID = Instance.Country.ResearchCurrent?.ID ?? 0;
			}
			var keys = new[] { "Alpha1", "Alpha2", "Alpha3" };
			// A fundraiser planned into a taken week sits in the next free one.
			var last = weeks.Where(x => x.Element == research || x.Element == fundraise).Max(x => x.Turn);
			for (int i = 0; i < 200 && Instance.Turn <= last; i++)
			{
				Play.Do("Return");
				Results();
				if (Window && Window.currentPage && Window.currentPage.ID == 2 && !Window.Week.Element.Checked)
				{
					Play.Do(keys[i % 3 % (Window.Week.Element is _VotePerson p ? p.Candidates.Count : 2)]);
					Results();
				}
			}

			Assert.Equal(election.Seats, seats);
			Assert.All(election.Data, x => Assert.Equal(x.Lawmakers, x.Party.LawmakersElection));
			var votes = person.Data.OrderByDescending(x => x.Votes).ToList();
			if (votes.Count > 1 && votes[0].Votes > votes[1].Votes) Assert.Same(votes[0].Candidate, president);
			Assert.True(person.Checked);
			if (research.Research != null) Assert.Equal(research.Research.ID, researchID);
			else Assert.Equal(3, research.Mark.Position);
			Assert.Equal(fundraise.Data.Find(x => x.Party == Instance.Party).Value, Instance.Party.MoneyFundraise);
		}

		[Fact]
		public void NewbornsHoldTheCountrysIdeologies()
		{
			Play.Standard();
			// 200 newborns, as the developer console's key 72 adds them, drawn from a seeded source.
			_Random.Value = new System.Random(1);
			for (int i = 0; i < 200; i++) Instance.Country.AddCitizenRandom();
			Play.Do("call UIGame.ButtonTurn");
			Idle();
			// The population tab's ideologies count every citizen.
			Assert.Equal(Instance.Country.Population, Instance.Country.Ideologies.Sum(x => x.Number));
		}

		[Fact]
		public void MajorityBonusGivesTheWinnerHalfTheSeatsAndTheOthersTheirShareOfTheRest()
		{
			Play.Standard();
			// Half the seats for the winner (law 123, amendment 53), as a passed amendment leaves it.
			var law = new _Law(Lib.Laws[123]);
			law.Amendments[0] = new _Amendment(Lib.Amendments[52]);
			Instance.Country.AddLaw(law);
			var election = (_Election)Instance.Country.Calendar.Year.Weeks.First(x => x.Element is _Election).Element;
			while (Instance.Turn < election.Turn)
			{
				Play.Do("Return");
				Idle();
				if (Window && Window.currentPage && Window.currentPage.ID == 2 && !Window.Week.Element.Checked)
				{
					Play.Do("Alpha1");
					Idle();
				}
			}
			Assert.Equal(53, Instance.Country.CheckAmendment(123));
			// The votes of the week: a winner short of a majority, every party above any threshold.
			var shares = new[] { 45f, 25, 10, 10, 10 };
			var parties = Instance.Country.PartiesActive;
			Assert.Equal(shares.Length, parties.Count);
			for (int i = 0; i < shares.Length; i++) parties[i].Voters = shares[i];
			Play.Do("Return");
			Idle();

			Assert.True(election.Checked);
			var first = election.Data.Single(x => x.Percent == 45);
			var rest = election.Seats - first.Lawmakers;
			Assert.Equal((election.Seats + 1) / 2, first.Lawmakers);
			// Each other party's seats round its share of the remaining seats, as the votes without the winner's give it.
			Assert.All(election.Data.Where(x => x != first), x => Assert.True(Math.Abs(x.Lawmakers - rest * x.Percent / 55) < 1, x.Percent + "%: " + x.Lawmakers + " of " + rest));
		}

		/// <summary>
		/// What `call` names for the calendar strip's week of an element.
		/// </summary>
		static string Element(_Element element)
		{
			var all = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).SelectMany(t => t.gameObject.GetComponentsInChildren<UICalendarElement>()).ToList();
			return "UICalendarElement." + all.FindIndex(x => x.Week != null && x.Week.Element == element);
		}

		[Fact]
		public void VictoryAndDefeatEndTheGame()
		{
			// Mission 12: the first country at 100 points wins.
			Play.Standard();
			// Week 2 may hold a fundraiser, whose first Return opens it instead of ending the week.
			Instance.Country.Calendar.RemoveAll();
			Instance.Country.Points = 100;
			Play.Do("call UIGame.ButtonTurn");
			Idle();
			Assert.Equal(Instance._Status.Victory, Instance.Data.Status);
			Assert.Equal(4, Instance.Data.StatusID);
			Play.Do("Return");
			Play.Until(() => Lib.UI.End.gameObject.activeInHierarchy && Commands.Ready());
			Assert.True(Lib.UI.End.ResumeButton.activeSelf);
			Play.Do("call UIEnd.Continue", "Return");
			Idle();
			Assert.Equal(3, Instance.Turn);

			// A budget below the minimum loses the game: the board may be viewed, not resumed.
			Play.Standard();
			Instance.Country.Budget = -1000;
			Play.Do("call UIGame.ButtonTurn");
			Idle();
			Assert.Equal(Instance._Status.Defeat, Instance.Data.Status);
			Assert.Equal(2, Instance.Data.StatusID);
			Play.Do("Return");
			Play.Until(() => Lib.UI.End.gameObject.activeInHierarchy && Commands.Ready());
			Assert.False(Lib.UI.End.ResumeButton.activeSelf);
			Play.Do("call UIEnd.View", "Return");
			Play.Until(() => Lib.UI.End.gameObject.activeInHierarchy && Commands.Ready());
			Assert.Equal(2, Instance.Turn);
			Play.Do("call UIEnd.Exit");
			Play.Until(() => Lib.UI.Main.gameObject.activeInHierarchy && Commands.Ready());
			Assert.False(Lib.UI.Game.gameObject.activeInHierarchy);
		}
	}
}
