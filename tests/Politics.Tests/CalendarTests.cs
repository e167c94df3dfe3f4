using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Politics.Tests
{
	/// <summary>
	/// The calendar's actions (jobs D1-D7): planned in a future week from the calendar, carried out in their week.
	/// </summary>
	public class CalendarTests
	{
		static UICalendar Calendar => Lib.UI.Game.Calendar;
		static UICalendarWindow Window => Calendar.currentWindow;

		/// <summary>
		/// The first active component that matches, and what `call` names it (the start lists them in hierarchy order).
		/// </summary>
		static T Pick<T>(Func<T, bool> match) where T : Component
		{
			var found = All<T>().FirstOrDefault(match);
			Assert.True(found != null, "no such " + typeof(T).Name);
			return found;
		}

		static string At<T>(Func<T, bool> match) where T : Component => typeof(T).Name + "." + All<T>().IndexOf(Pick(match));

		static System.Collections.Generic.List<T> All<T>() where T : Component =>
			UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).SelectMany(t => t.gameObject.GetComponentsInChildren<T>()).ToList();

		/// <summary>
		/// Opens, from the calendar, the first empty week at least `ahead` weeks away.
		/// </summary>
		static _Week Open(int ahead = 1)
		{
			return Open(Instance.Country.Calendar.Year.Weeks.First(x => x.Turn >= Instance.Turn + ahead && x.Element == null));
		}

		static _Week Open(_Week week)
		{
			if (!Calendar.isOpen) Play.Do("call UIGame.ButtonCalendar");
			Play.Do("call " + At<UICalendarElement>(x => x.Week == week) + ".Open");
			return week;
		}

		static void Idle() => Play.Until(() => Instance.RTurn == null && Instance.Country.Parliament.currentRoutine == null, 3000);

		/// <summary>
		/// Ends the week with Return; this week's element opens first, and a vote gets the party's choice (its own
		/// candidate in a person vote).
		/// </summary>
		static void Week()
		{
			var turn = Instance.Turn;
			for (int i = 0; i < 4 && Instance.Turn == turn; i++)
			{
				Play.Do("Return");
				Idle();
				var element = Instance.Country.Calendar.Week.Element;
				if (Window && Window.currentPage && Window.currentPage.ID == 2 && !element.Checked)
				{
					Play.Do("Alpha" + (1 + Math.Max(0, (element as _VotePerson)?.Candidates.FindIndex(x => x.Party == Instance.Party) ?? 0)));
					Idle();
				}
			}
			Assert.NotEqual(turn, Instance.Turn);
		}

		static void Until(_Week week)
		{
			while (Instance.Turn < week.Turn) Week();
		}

		/// <summary>
		/// Its week opens with Return; the party votes with a key (Alpha2: for, or abolish).
		/// </summary>
		static void Vote(_Week week, string key)
		{
			Until(week);
			Play.Do("Return", key);
			Idle();
		}

		/// <summary>
		/// A Standard game whose party wins the first election and the person vote after it: up to that vote it
		/// keeps 70 % of the voters, as the developer console's key 11 gives them.
		/// </summary>
		static void Elected()
		{
			Play.Standard();
			var vote = Instance.Country.Calendar.GetNextWeeks().First(x => x.Element is _VotePerson);
			while (Instance.Party.President == null && Instance.Turn <= vote.Turn)
			{
				while (Instance.Party.Voters < 70) Instance.Party.AddVoters(50);
				Week();
			}
			Assert.True(Instance.Party.President != null, "no presidency by turn " + Instance.Turn);
		}

		/// <summary>
		/// Every law may be written: no rival's bill is planned and no law waits out its cooldown.
		/// </summary>
		static void Free()
		{
			foreach (var week in Instance.Country.Calendar.GetNextWeeks().Where(x => x.Element is _VoteLaw)) week.Element = null;
			Instance.Country.VotesCooldown.Clear();
		}

		/// <summary>
		/// A lawmaker of the party who is free to sponsor a bill.
		/// </summary>
		static void Lawmaker()
		{
			Play.Do("call UICalendarLaw.OpenPersons");
			Play.Do("call " + At<UIPersonBox>(x => x.Person.Busy == 0) + ".Select");
		}

		/// <summary>
		/// Picks the interview's promise, then two targets for it in turn from the list that `open` shows: the promise
		/// keeps the second.
		/// </summary>
		static void Retarget<T>(int mission, string open, Func<T, int> id) where T : Component
		{
			Play.Do("call UICalendarInterview.OpenMissions");
			Play.Do("call " + At<UIMissionBox>(x => x.Mission.ID == mission) + ".Select");
			var picked = -1;
			for (int i = 0; i < 2; i++)
			{
				Play.Do("call UICalendarInterview." + open);
				var box = Pick<T>(x => id(x) != picked);
				Play.Do("call " + At<T>(x => x == box) + ".Select");
				picked = id(box);
			}
			Assert.Equal(new float[] { picked }, Window.currentPage.GetComponent<UICalendarInterview>().prepareMission.Settings.Data);
		}

		[Fact]
		public void WrittenAmendmentAndRepealTakeEffectOnceParliamentApproves()
		{
			Elected();
			Free();
			var money = Instance.Party.Money;
			var write = Open();
			Play.Do("call UICalendarWindow.PrepareLaw 0");
			Lawmaker();
			Play.Do("call UICalendarLaw.OpenLaws");
			// A law of the constitution that no other bill has on the calendar.
			var law = Pick<UILawBox>(x => x.Button.interactable && x.Law.Data.Type == _Law._Type.CONSTITUTIONAL).Law.ID;
			Play.Do("call " + At<UILawBox>(x => x.Law.ID == law) + ".Select", "call UILaw.Confirm", "call UICalendarLaw.OpenAmendments");
			var page = Window.currentPage.GetComponent<UICalendarLaw>();
			// The amendment in force cannot be chosen again.
			var inForce = Instance.Country.Constitution.Single(x => x.ID == law).Amendments[0].ID;
			Play.Do("call " + At<UIAmendmentBox>(x => x.Amendment.ID == inForce) + ".Select");
			Assert.Null(page.prepareAmendment);
			var amendment = Pick<UIAmendmentBox>(x => x.Button.interactable).Amendment.ID;
			Play.Do("call " + At<UIAmendmentBox>(x => x.Amendment.ID == amendment) + ".Select");
			var cost = int.Parse(page.CostMoney.text);
			Play.Do("Return");
			var repeal = Open(2);
			Play.Do("call UICalendarWindow.PrepareLaw 1");
			Lawmaker();
			Play.Do("call UICalendarLaw.OpenLaws");
			// The Public Hospitals Act, in force from the start and favoured by the People's Alliance.
			var removed = 2;
			Play.Do("call " + At<UILawBox>(x => x.Law.ID == removed) + ".Select", "call UILaw.Confirm");
			cost += int.Parse(Window.currentPage.GetComponent<UICalendarLaw>().CostMoney.text);
			Play.Do("Return");

			Assert.Equal(money - cost, Instance.Party.Money);
			Assert.Equal(amendment, ((_VoteLaw)write.Element).Law.Amendments.Single().ID);
			Assert.Equal(_Law._Mode.Remove, ((_VoteLaw)repeal.Element).Mode);
			Vote(write, "Alpha2");
			Assert.Equal(amendment, Instance.Country.Constitution.Single(x => x.ID == law).Amendments[0].ID);
			Assert.Contains(Instance.Country.Laws, x => x.ID == removed);
			Vote(repeal, "Alpha2");
			Assert.DoesNotContain(Instance.Country.Laws, x => x.ID == removed);
			// The People's Alliance voted to keep the law it favours.
			Assert.Contains(2, ((_VoteLaw)repeal.Element).Data[0].Parties);
		}

		[Fact]
		public void WithoutLawmakerOrEnoughMoneyNothingIsPlanned()
		{
			Play.Standard();
			var week = Open();
			// The menu offers no bill without a lawmaker and no early election without the presidency.
			Assert.False(Window.Menu.WriteButton.interactable);
			Assert.False(Window.Menu.RemoveButton.interactable);
			Assert.False(Window.Menu.ElectionButton.interactable);
			Play.Do("call UICalendarWindow.PrepareLaw 0", "call UICalendarWindow.PrepareElection 0");
			Assert.Equal(2, Play.Output.Count(x => x.EndsWith("is off: the click does nothing")));
			Assert.Null(week.Element);

			Play.Do("call UICalendarWindow.Back", "call UICalendarWindow.PreparePoll", "call UICalendarPoll.OpenPolls");
			Play.Do("call " + At<UIPollBox>(x => x.Poll.ID == 3) + ".Select");
			// The party has less money left than the poll costs.
			Instance.Party.Money = int.Parse(Window.currentPage.GetComponent<UICalendarPoll>().MoneyCost.text) - 1;
			var money = Instance.Party.Money;
			Play.Do("Return");
			Assert.Null(week.Element);
			Assert.Equal(money, Instance.Party.Money);
			Assert.Equal(1, Instance.Turn);
		}

		[Fact]
		public void RivalsBillIsWithdrawnForBlackMoney()
		{
			Play.Standard();
			while (Instance.Country.Parliament.Plenary.Lawmakers.Count == 0) Week();
			// A rival's lawmaker writes a bill, as the country's trend for the parties' laws has them do.
			Func<_Week> bill = () => Instance.Country.Calendar.GetNextWeeks(Instance.Turn + 1).FirstOrDefault(x => x.Element is _VoteLaw v && v.Person.Party != Instance.Party);
			for (int i = 0; i < 100 && bill() == null; i++) Instance.Country.Trends.Set(2);
			var week = bill();
			Assert.NotNull(week);
			var sponsor = ((_VoteLaw)week.Element).Person;
			Open(week);
			var black = Instance.Party.Black;
			var cost = int.Parse(Window.currentPage.GetComponent<UICalendarLaw>().WithdrawValue.text);
			Play.Do("call UICalendarLaw.ButtonWithdraw");

			Assert.Null(week.Element);
			Assert.Equal(black - cost, Instance.Party.Black);
			Assert.Equal(0, sponsor.Busy);
		}

		[Fact]
		public void PresidentVetoesTheBillOfTheWeekAndSuspendsALaw()
		{
			Elected();
			Free();
			var president = Instance.Party.President;
			var week = Open();
			Play.Do("call UICalendarWindow.PrepareLaw 0");
			Lawmaker();
			Play.Do("call UICalendarLaw.OpenLaws");
			var law = Pick<UILawBox>(x => x.Button.interactable && x.Law.Data.Type != _Law._Type.CONSTITUTIONAL).Law.ID;
			Play.Do("call " + At<UILawBox>(x => x.Law.ID == law) + ".Select", "call UILaw.Confirm", "Return");
			Until(week);
			Play.Do("Return");
			var budget = Instance.Country.Budget;
			// A president away this week (StartAbsence) vetoes nothing: he is back, as the absence's end brings him.
			president.EndAbsence();
			// A vote is vetoed once, before it is held.
			Play.Do("call " + At<UIChair>(x => x.Seat != null && x.Seat.Person == president) + ".Open", "call UIPerson.ButtonVeto", "call UIPerson.ButtonVeto");
			var vote = (_VoteLaw)week.Element;
			Assert.True(vote.Checked);
			Assert.Empty(vote.Data);
			Assert.Equal(budget - vote.CostVeto, Instance.Country.Budget);
			Week();
			Assert.DoesNotContain(Instance.Country.Laws, x => x.ID == law);

			budget = Instance.Country.Budget;
			Play.Do("call UIGame.ButtonCountry", "call UICountry.Open Laws");
			var suspended = Pick<UILawBox>(x => x.Law.Time == 0).Law;
			Play.Do("call " + At<UILawBox>(x => x.Law == suspended) + ".Select", "call UILaw.ButtonSuspend");
			Assert.Equal(suspended.CostSuspend, suspended.Time);
			Assert.DoesNotContain(suspended, Instance.Country.LawsActive);
			Assert.Equal(budget - suspended.CostSuspend, Instance.Country.Budget);
		}

		[Fact]
		public void ReferendumDecidesTheLawInItsWeek()
		{
			Play.Standard();
			var week = Open();
			Play.Do("call UICalendarWindow.PrepareReferendum 0", "call UICalendarReferendum.OpenLaws");
			Play.Do("call " + At<UILawBox>(x => x.Law.ID == 5) + ".Select");
			// The law's window shows the parties' votes on it: the Heritage Party for the Neighbourhood Watch, which it favours.
			var window = Pick<UILaw>(x => x.Law.ID == 5);
			var heritage = Instance.Party.Competitors.OrderBy(x => x.ID).ToList().FindIndex(x => x.ID == 3);
			Assert.Same(window.For3, window.PartyDirectory.GetComponentsInChildren<UILawVote>()[heritage].Vote.sprite);
			Play.Do("call UILaw.Confirm", "Return");
			var referendum = (_Referendum)week.Element;
			Assert.Equal(5, referendum.Law.ID);
			Assert.Same(Instance.Party.Leader, referendum.Person);
			Until(week);
			Play.Do("Return");
			Idle();

			Assert.True(referendum.Checked);
			Assert.Equal(referendum.Turnout, referendum.Yes + referendum.No);
			Assert.Equal(referendum.Yes > referendum.No, Instance.Country.Laws.Any(x => x.ID == 5));

			// A removal referendum on a law that no ideology opposes: the Transit Grant, once passed.
			var transit = new _Law(Lib.Laws[12]);
			Instance.Country.AddLaw(transit);
			while (transit.Time > 0) Week();
			week = Open();
			Play.Do("call UICalendarWindow.PrepareReferendum 1", "call UICalendarReferendum.OpenLaws");
			Play.Do("call " + At<UILawBox>(x => x.Law.ID == 12) + ".Select", "call UILaw.Confirm", "Return");
			var removal = (_Referendum)week.Element;
			Until(week);
			// The trends want it removed, as a poll of the laws to remove (poll 5) leaves them: that wish alone speaks for the
			// removal, and takes it over a quarter of the votes.
			Instance.Country.Trends.lawsApprove.Remove(12);
			Instance.Country.Trends.lawsRemove.Clear();
			Instance.Country.Trends.lawsRemove.Add(12);
			Play.Do("Return");
			Idle();
			Assert.True(removal.Checked);
			Assert.True(removal.Yes > removal.Turnout / 4, removal.Yes + " of " + removal.Turnout);
		}

		[Fact]
		public void PresidentCallsAnEarlyElectionPaidFromTheBudget()
		{
			Elected();
			var week = Open();
			Assert.True(Window.Menu.ElectionButton.interactable);
			var budget = Instance.Country.Budget;
			Play.Do("call UICalendarWindow.PrepareElection 0");
			var cost = int.Parse(Window.currentPage.GetComponent<UICalendarElection>().MoneyCost.text);
			Play.Do("Return");

			Assert.Equal(budget - cost, Instance.Country.Budget);
			Assert.IsType<_Election>(week.Element);
			// It replaces the elections and person votes planned after it; the person vote follows it.
			Assert.Single(Instance.Country.Calendar.GetNextWeeks(), x => x.Element is _Election);
			Assert.True(Instance.Country.Calendar.GetNextWeeks().Single(x => x.Element is _VotePerson).Turn >= week.Turn + 2);

			// One may be called in the year's last week too (cleared of what the year planned there).
			var last = Instance.Country.Calendar.Year.Weeks.Last();
			last.Element = null;
			Open(last);
			Play.Do("call UICalendarWindow.PrepareElection 0", "Return");
			Assert.IsType<_Election>(last.Element);

			// A state of emergency (law 84, passed as the console's key 60 passes it) cancels them and bars an early one.
			Instance.Country.AddLaw(new _Law(Lib.Laws[84]));
			Open();
			Assert.False(Window.Menu.ElectionButton.interactable);
			Assert.DoesNotContain(Instance.Country.Calendar.GetNextWeeks(), x => x.Element is _Election || x.Element is _VotePerson);
		}

		[Fact]
		public void PollIsPaidAndShowsItsFiguresInItsWeek()
		{
			Play.Standard();
			var money = Instance.Party.Money;
			var week = Open();
			Play.Do("call UICalendarWindow.PreparePoll", "call UICalendarPoll.OpenPolls");
			Play.Do("call " + At<UIPollBox>(x => x.Poll.ID == 3) + ".Select");
			var cost = int.Parse(Window.currentPage.GetComponent<UICalendarPoll>().MoneyCost.text);
			Play.Do("Return");
			Assert.Equal(money - cost, Instance.Party.Money);
			Until(week);
			Play.Do("Return", "show");

			var poll = (_Poll)week.Element;
			var parties = Instance.Country.PartiesActive.OrderByDescending(x => x.Voters).ToList();
			Assert.Equal(parties.Select(x => x.ID), poll.intData.Select(x => x[0]));
			Assert.Equal(parties.Select(x => x.Voters), poll.floatData);
			Assert.Contains("  " + parties[0].Voters.ToString("F1") + "%", Play.Output);
		}

		[Fact]
		public void InterviewIsPaidAndItsPromiseBecomesAMission()
		{
			Play.Standard();
			var money = Instance.Party.Money;
			var week = Open();
			Play.Do("call UICalendarWindow.PrepareInterview", "call UICalendarInterview.OpenPersons");
			Play.Do("call " + At<UIPersonBox>(x => x.Person.Busy == 0) + ".Select", "call UICalendarInterview.OpenMedia");
			Play.Do("call " + At<UIMediaBox>(x => x.Media.ID == 1) + ".Select");
			var cost = int.Parse(Window.currentPage.GetComponent<UICalendarInterview>().CostValue.text);
			Play.Do("Return");
			var interview = (_Interview)week.Element;
			Assert.Equal(money - cost, Instance.Party.Money);
			Assert.Equal(1, interview.Member.Busy);
			Until(week);
			Play.Do("Return");
			// A party or ideology picked again for the promise replaces the first pick as its target.
			Retarget<UIPartyBox>(2, "OpenParties", x => x.Party.ID);
			Retarget<UIIdeologyBox>(19, "OpenIdeologies", x => x.Ideology.ID);
			Play.Do("call UICalendarInterview.OpenMissions");
			Play.Do("call " + At<UIMissionBox>(x => x.Mission.ID == 3) + ".Select");
			var target = Window.currentPage.GetComponent<UICalendarInterview>().prepareMission.Settings.Value;
			Play.Do("Return");

			Assert.Same(interview.Mission, Instance.Party.Missions.Single(x => x.ID == 3));
			Assert.Equal(target, interview.Mission.Settings.Value);
			Assert.Equal(0, interview.Member.Busy);
		}

		[Fact]
		public void CampaignEventIsPaidRunsInItsWeekAndTakesOneDonation()
		{
			Play.Standard();
			var money = Instance.Party.Money;
			var week = Open();
			Play.Do("call UICalendarWindow.PrepareEvent", "call UICalendarEvent.OpenEvents");
			Play.Do("call " + At<UIEventBox>(x => x.Event.ID == 1) + ".Select");
			// The campaign's duration is chosen on the slider shown for it.
			Assert.True(Window.currentPage.GetComponent<UICalendarEvent>().SliderObject.activeInHierarchy);
			var cost = int.Parse(Window.currentPage.GetComponent<UICalendarEvent>().CostMoney.text);
			Play.Do("Return");
			Assert.Equal(money - cost, Instance.Party.Money);
			var campaign = (_Event)week.Element;
			Until(week);
			Play.Do("Return");
			Assert.Contains(campaign, Instance.Country.Events);

			money = Instance.Party.Money;
			var budget = Instance.Country.Budget;
			// Fixing is the president's answer; each event takes one answer.
			Play.Do("call UICalendarEvent.Fix", "call UICalendarEvent.Donate", "call UICalendarEvent.Donate");
			Assert.Equal(money - campaign.CostDonate, Instance.Party.Money);
			Assert.Equal(budget, Instance.Country.Budget);
			Assert.True(campaign.donated);
		}

		[Fact]
		public void PresidentFixesStealsFromAndSupressesRunningEvents()
		{
			Elected();
			while (Instance.Country.Calendar.Week.Element != null) Week();
			// A heat wave breaks out this week, as the country's event trend adds one.
			var heat = _Event.Add(Lib.Events[1], 0);
			var week = Open();
			Play.Do("call UICalendarWindow.PrepareEvent", "call UICalendarEvent.OpenEvents");
			// A campaign that the list offers: the weeks played may have turned one off (a rival's copy running, law 49).
			Play.Do("call " + At<UIEventBox>(x => x.Button.interactable && x.Event.Data.CostBlack == 0) + ".Select", "Return", "Return");
			var (budget, black, turns) = (Instance.Country.Budget, Instance.Party.Black, heat.TurnsLeft);
			Play.Do("call UICalendarEvent.Fix", "call UICalendarEvent.Steal");
			Assert.Equal(budget - heat.CostDonate, Instance.Country.Budget);
			Assert.Equal(_Math.RoundUp(turns * 0.7f), heat.TurnsLeft);
			Assert.Equal(black, Instance.Party.Black);

			var campaign = (_Event)week.Element;
			Until(week);
			Play.Do("Return");
			(budget, turns) = (Instance.Country.Budget, campaign.TurnsLeft);
			Play.Do("call UICalendarEvent.Supress");
			Assert.DoesNotContain(campaign, Instance.Country.Events);
			Assert.Equal(budget - 5 * turns, Instance.Country.Budget);

			Week();
			while (Instance.Country.Calendar.Week.Element != null) Week();
			var boom = _Event.Add(Lib.Events[2], 0);
			Play.Do("Return");
			(budget, black, turns) = (Instance.Country.Budget, Instance.Party.Black, boom.TurnsLeft);
			Play.Do("call UICalendarEvent.Steal");
			Assert.Equal(budget - boom.CostDonate, Instance.Country.Budget);
			Assert.Equal(black + _Math.RoundUp(boom.CostDonate * 0.7f), Instance.Party.Black);
			Assert.Equal(_Math.RoundUp(turns * 1.2f), boom.TurnsLeft);
		}

		[Fact]
		public void FundraisePageBuiltAgainListsEachPartyOnce()
		{
			Play.Standard();
			// A coming fundraise opens on its wash page, one row a party.
			Open(Instance.Country.Calendar.GetNextWeeks(Instance.Turn + 1).First(x => x.Element is _Fundraise));
			var page = Window.currentPage.GetComponent<UICalendarFundraise>();
			page.Initialize(page.Fundraise);
			Play.Frames(1);
			Assert.Equal(Instance.Country.Parties.Count, page.ElementsDirectory.childCount);
		}

		[Fact]
		public void BackLeavesThePageAndRemoveClearsThePlannedWeek()
		{
			Play.Standard();
			var week = Open();
			Play.Do("call UICalendarWindow.PreparePoll", "call UICalendarWindow.Back");
			Assert.True(Window.Menu.gameObject.activeSelf);
			Assert.Null(Calendar.SelectedConfirm);
			Play.Do("call UICalendarWindow.PreparePoll", "call UICalendarPoll.OpenPolls");
			Play.Do("call " + At<UIPollBox>(x => true) + ".Select", "Return");
			Assert.IsType<_Poll>(week.Element);

			Open(week);
			Play.Do("call UICalendarWindow.Remove");
			Assert.Null(week.Element);
			Assert.Null(Window);
		}
	}
}
