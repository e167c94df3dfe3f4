using System;
using System.Linq;
using Xunit;

namespace Politics.Tests
{
	/// <summary>
	/// The country and world windows' tabs in a Standard game played past its first year (played once, for both tests).
	/// </summary>
	public class WorldTests : IClassFixture<WorldTests.Year>
	{
		public class Year
		{
			public Year()
			{
				Play.Standard();
				Play.Do("hold Return");
				// Return goes on past the week's calendar entry, key 1 votes where a vote waits; past the year, until a
				// research is under way (a finished one leaves none until the vote on the next).
				for (int i = 0; i < 500 && (Instance.Data.Turn < 53 || Instance.Country.ResearchCurrent == null); i++) { Play.Do("Return", "Alpha1"); Play.Frames(10); }
				Play.Do("release Return");
				Play.Until(() => Instance.RTurn == null);
				Assert.True(Instance.Data.Turn >= 53);
			}
		}

		[Fact]
		public void CountryTabsShowTheGame()
		{
			var country = Instance.Country;
			var window = Lib.UI.Game.Country;
			Play.Do("call UIGame.ButtonCountry");
			Assert.Equal(country.Population.ToString("N0"), window.Main.PopulationValue.text);

			// The laws in force are listed; a law's window tells it (a law is passed, as the year's votes may have repealed all).
			country.AddLaw(new _Law(Lib.Laws[2]));
			Play.Do("call UICountry.Open Laws");
			var laws = country.Ordinary.Select(x => x.GetName(country.ID)).OrderBy(x => x).ToList();
			Assert.Equal(laws, window.Laws.LawDirectory.GetComponentsInChildren<UILawBox>().Select(x => x.Name.text));
			Play.Do("call UILawBox.Select");
			Assert.Equal(laws[0], Open<UILaw>().Name.text);
			Play.Do("call UILaw.Close", "call UICountry.Open Constitution", "call UICountry.Open Events", "call UICountry.Open Happiness",
				"call UICountry.Open Population", "call UICountry.Open Research", "call UIResearchBox.Open");
			Assert.Equal(Language.Researches[country.ResearchCurrent.ID], Open<UIResearch>().Name.text);

			// A donation: 30 party money gives the budget 10.
			var (budget, money) = (country.Budget, Instance.Party.Money);
			Play.Do("call UIResearch.Close", "call UICountry.Open Budget", "call UICountryBudget.Donate");
			Assert.Equal((budget + 10).ToString(), Lib.UI.Game.BudgetValue.text);
			Assert.Equal(money - 30, Instance.Party.Money);

			// A state loan needs the presidency (the button is off without it); its debt falls by its cost each week, on the open tab.
			Play.Do("call UIBankElement.Button");
			Assert.Empty(country.Credits);
			country.Parliament.Government.AddPresident(Instance.Party.Leader);
			Play.Do("call UICountry.Open Main", "call UICountry.Open Budget", "call UIBankElement.Button");
			var bank = country.Credits.Single().Data;
			Assert.Equal((budget + 10 + bank.Money).ToString(), Lib.UI.Game.BudgetValue.text);
			var turn = Instance.Data.Turn;
			for (int i = 0; i < 5 && Instance.Data.Turn == turn; i++) { Play.Do("Return", "Alpha1"); Play.Until(() => Instance.RTurn == null); }
			Assert.True(window.isOpen);
			Assert.Equal(bank.Cost.ToString(), window.Budget.LoansValue.text);
			Assert.Equal((bank.Total - bank.Cost).ToString(), window.Budget.GetComponentsInChildren<UIBankElement>().Single().Money.text);
		}

		[Fact]
		public void WorldTabsShowTheGame()
		{
			var world = Lib.UI.Game.World;
			Play.Do("call UIGame.ButtonWorld");
			Assert.Equal(Instance.World.Countries.Count.ToString(), world.Main.NationsValue.text);

			Play.Do("call UIWorld.Open Rank");
			Assert.Equal(Instance.World.RankPoints.Select(x => Language.Countries[x.ID]), world.Rank.Vertical.GetComponentsInChildren<UIWorldRankElement>().Select(x => x.Nation.text));

			// A rival's supply of the year's parameter, as its weekly trend moves it, shows on its row; run out, the window
			// opened again shows none.
			var rival = Instance.World.Countries.First(x => x != Instance.Country);
			var supply = rival.AI.Parameters.First(x => x[0] == Instance.World.parameterID);
			supply[1] = 2;
			Play.Do("call UIWorld.Open Happiness");
			var row = world.Happiness.Vertical.GetComponentsInChildren<UIWorldRankElement>().Single(x => x.Country == rival);
			Assert.Equal("2", row.HappinessValue.text);
			supply[1] = 0;
			Play.Do("call UIGame.ButtonWorld", "call UIGame.ButtonWorld");
			Assert.False(row.Happiness.activeSelf);

			// The past year's yearbook, with the year's changes.
			Play.Do("call UIWorld.Open Happiness", "call UIWorld.Open Population", "call UIWorld.Open Yearbook", "call UIYearbookBox.Open");
			var year = Instance.Country.Calendar.Years[0];
			Assert.Equal(year.Date.ToString(), world.Yearbook.Vertical.GetComponentsInChildren<UIYearbookBox>().Single().Year.text);
			Assert.Equal(year.Date.ToString(), Open<UIYearbook>().Year.text);
			Assert.Equal(Math.Abs(Instance.Country.YearbookBudgetChange(year)).ToString(), Open<UIYearbook>().Budget.text);
		}

		static T Open<T>() where T : UIWindow
		{
			return UnityEngine.Object.FindObjectsOfType<T>().Single(x => x.isOpen);
		}
	}
}
