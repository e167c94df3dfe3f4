/*
 * Plays a Standard game through the party window, the person windows and the chairs, and checks
 * that each button moves money, black money, the budget, corruption, loyalty or the country's
 * lists by the right amount. Each test takes a snapshot of a value, runs command lines through
 * Play.Do, and compares the result with the snapshot plus or minus the person's or law's cost. The
 * helpers share Play's static state. Start boots a new game and Turn waits until the game takes
 * input again. Target turns a component into an indexed call target, Open uses it to reach a
 * person's window, and Show captures the output of one show command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Politics.Start;
using UnityEngine;
using Xunit;

namespace Politics.Tests
{
	public class PartyTests
	{
		/// <summary>
		/// A Standard game with the party window open on the tab.
		/// </summary>
		static _Party Start(string tab)
		{
			Play.Standard();
			// The P key opens the party window, and the Open call then switches it to the named
			// tab.
			Play.Do("P", "call UIParty.Open " + tab);
			return Instance.Party;
		}

		/// <summary>
		/// Ends the week; a vote of the week that opens is voted with key 1.
		/// </summary>
		static void Turn()
		{
			Play.Do("call UIGame.ButtonTurn");
			// The first wait covers the turn's own work, since RTurn stays set until the week has
			// been computed.
			Play.Until(() => Commands.Ready() && Instance.RTurn == null);
			// Alpha1 is pressed only for an unchecked vote whose calendar window is showing. The
			// second wait then leaves the caller with a settled week, whether or not a vote was
			// cast.
			if (Instance.Country.Calendar.Week.Element is _Vote v && !v.Checked && Lib.UI.Game.Calendar.currentWindow != null) Play.Do("Alpha1");
			Play.Until(() => Commands.Ready() && Instance.RTurn == null);
		}

		/// <summary>
		/// The call target of the active component that fits, as the start program counts them.
		/// </summary>
		static string Target<T>(Func<T, bool> which) where T : Component
		{
			// FindObjectsOfType and GetComponentsInChildren return only active objects by default,
			// so the list holds the active components, root by root in hierarchy order. For
			// example, if the match is the third UIChair in that list, the result is "call
			// UIChair.2".
			var all = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).SelectMany(t => t.GetComponentsInChildren<T>()).ToList();
			// Asserting first gives a clear failure. Otherwise FindIndex would return -1 and build
			// a call target that hits nothing.
			Assert.Contains(all, x => which(x));
			return "call " + typeof(T).Name + "." + all.FindIndex(x => which(x));
		}

		/// <summary>
		/// Opens the person's window from their chair, or from the members tab of the open party window.
		/// </summary>
		static void Open(_Person p)
		{
			// A seated person is reached through their chair. Anyone without a seat, including a
			// citizen who is not yet hired, is reached through the list on the members tab.
			if (p.Seat != null) Play.Do(Target<UIChair>(c => c.Seat.Person == p) + ".Open");
			else
			{
				Play.Do("call UIParty.Open Members");
				Play.Do(Target<UIPersonBox>(b => b.Person == p) + ".Select");
			}
			// Single fails on zero or several active person windows, so this also proves that
			// exactly one window opened, for the right person.
			Assert.Equal(p, UnityEngine.Object.FindObjectsOfType<UIPerson>().Single(w => w.gameObject.activeInHierarchy).Person);
		}

		static List<string> Show()
		{
			// Only the lines added after this count are returned, so earlier output cannot satisfy
			// a Contains check on the result.
			var before = Play.Output.Count;
			Play.Do("show");
			return Play.Output.Skip(before).Select(x => x.Trim()).ToList();
		}

		[Fact]
		public void MemberActions()
		{
			var p = Start("Members");
			var citizen = Instance.Country.AvailableCitizens.First();
			var money = p.Money;
			Open(citizen);
			Play.Do("call UIPerson.ButtonHire", "call UIPerson.Close");
			Assert.Contains(citizen, p.Members);
			// Hiring moves the citizen into Members and takes exactly CostHire from the party's
			// money.
			Assert.Equal(money - citizen.CostHire, p.Money);

			// The new leader is picked from members other than the current leader and the citizen
			// just hired.
			var member = p.Members.First(x => !x.Leader && x != citizen);
			var loyalty = member.Loyalty.Value;
			Open(member);
			Play.Do("call UIPerson.ButtonLeader");
			Assert.Equal(member, p.Leader);
			money = p.Money;
			var bonus = member.CostBonus;
			Play.Do("call UIPerson.ButtonBonus");
			// A bonus adds exactly one loyalty point. Money was snapshot before the bonus, so the
			// flyer check below subtracts both costs: with 100 money, a bonus of 10 and a flyer of
			// 5, the party ends at 85.
			Assert.Equal(loyalty + 1, member.Loyalty.Value);
			Assert.Equal(money - bonus, p.Money);
			Play.Do("call UIPerson.ButtonFlyer");
			// The flyer keeps the member busy for 8 weeks.
			Assert.Equal(8, member.Busy);
			Assert.Equal(money - bonus - member.CostFlyer, p.Money);
			Play.Do("call UIPerson.InputName.Select", "type Ann Example", "call UIPerson.Ok", "call UIPerson.Close");
			Assert.Equal("Ann Example", member.Name);

			var fired = p.Members.First(x => !x.Leader);
			Open(fired);
			Play.Do("call UIPerson.ButtonFire");
			Assert.DoesNotContain(fired, p.Members);
			Assert.Contains(fired, p.FormerMembers);
			// Firing also closes the person window, so no UIPerson is left active.
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UIPerson>(), w => w.gameObject.activeInHierarchy);
		}

		[Fact]
		public void OfficeActions()
		{
			var p = Start("Members");
			// A lawmaker and a president of the party, as an election and the president vote make them.
			var lawmaker = p.AddLawmaker();
			var president = p.Members.First(x => x != lawmaker);
			// AddPresident is called directly so the Steal and Resign buttons have a president to
			// act on.
			Instance.Country.Parliament.Government.AddPresident(president);

			var money = p.Money;
			Open(lawmaker);
			Play.Do("call UIPerson.ButtonMission", "call UIPerson.Close");
			// The mission keeps the lawmaker busy for 5 weeks and adds an entry keyed by their ID
			// to the country's mission list.
			Assert.Equal(5, lawmaker.Busy);
			Assert.Contains(Instance.Country.PersonsMission, x => x[0] == lawmaker.ID);
			Assert.Equal(money - lawmaker.CostMission, p.Money);

			var (budget, black, corruption) = (Instance.Country.Budget, p.Black, Instance.Country.Corruption);
			Open(president);
			Play.Do("call UIPerson.ButtonSteal");
			// Stealing takes CostSteal from the country's budget, not from the party, and adds 10
			// black money and 2 corruption.
			Assert.Equal(budget - president.CostSteal, Instance.Country.Budget);
			Assert.Equal(black + 10, p.Black);
			Assert.Equal(corruption + 2, Instance.Country.Corruption);
			Play.Do("call UIPerson.ButtonResign");
			Assert.Equal(_Person._Degree.Activist, president.Degree);
			Assert.Null(p.President);

			// Prison is called directly so the Free button has a prisoner. Freeing clears Busy,
			// removes the prison entry and costs CostFree.
			president.Prison(10);
			money = p.Money;
			Open(president);
			Play.Do("call UIPerson.ButtonFree");
			Assert.Equal(0, president.Busy);
			Assert.DoesNotContain(Instance.Country.PersonsPrison, x => x[0] == president.ID);
			Assert.Equal(money - president.CostFree, p.Money);
		}

		[Fact]
		public void EmptyChairOpensNothingAndTheWeekGoesOn()
		{
			Play.Standard();
			var turn = Instance.Turn;
			// The first chair without a person is opened. No window may appear, and the following
			// Turn must still advance the week by one.
			Play.Do(Target<UIChair>(c => c.Seat.Person == null) + ".Open");
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UIPerson>(), w => w.gameObject.activeInHierarchy);
			Turn();
			Assert.Equal(turn + 1, Instance.Turn);
		}

		[Fact]
		public void Corruption()
		{
			var p = Start("Main");
			while (Instance.Country.Parliament.Plenary.Lawmakers.Count == 0) Turn();
			// Black money is added up front to pay for the buy, scandal and assassination below.
			p.AddBlack(600);
			// A party without a seat takes one from a rival, as the developer console's key 73 moves seats: a lawmaker
			// added beside the full plenary would push a rival out of their chair at the next seating.
			if (p.Lawmakers.Count == 0)
			{
				// The seat is taken from a rival with more than one lawmaker, so that rival keeps
				// at least one. Refresh then seats the plenary again.
				p.Competitors.First(x => x.Lawmakers.Count > 1).RemoveLawmaker();
				p.AddLawmaker();
				Instance.Country.Parliament.Plenary.Refresh();
			}
			// The rival list is taken once, so later steps index into it even as the people in it
			// change: the bought member joins the party and the victim dies.
			var rivals = Instance.Country.Parliament.Plenary.Lawmakers.Where(x => x.Party != p && !x.Leader && x.Busy == 0).ToList();

			// Only a rival with loyalty 4 or less is chosen for buying.
			var bought = rivals.First(x => x.Loyalty.Value <= 4);
			var (black, corruption) = (p.Black, Instance.Country.Corruption);
			var cost = bought.CostBuy;
			Open(bought);
			// Bought, the member is the party's own: the window offers no scandal against them any more.
			Play.Do("call UIPerson.ButtonBuy", "call UIPerson.ButtonScandal", "call UIPerson.Close");
			Assert.Equal(p, bought.Party);
			Assert.False(bought.createScandal);
			Assert.Equal(black - cost, p.Black);
			// Buying costs CostBuy in black money and adds 2 corruption. The scandal click after
			// the buy must leave createScandal false.
			Assert.Equal(corruption + 2, Instance.Country.Corruption);

			var target = rivals.Last();
			black = p.Black;
			cost = target.CostScandal;
			Open(target);
			Play.Do("call UIPerson.ButtonScandal");
			Assert.True(target.createScandal);
			// The scandal is recorded both on the person and in the country's scandal list under
			// their ID.
			Assert.Contains(Instance.Country.PersonsScandal, x => x[0] == target.ID);
			Assert.Equal(black - cost, p.Black);

			var victim = rivals[1];
			black = p.Black;
			cost = victim.CostAssassinate;
			Open(victim);
			Play.Do("call UIPerson.ButtonAssassinate", "call UIPerson.Close");
			Assert.Contains(Instance.Country.PersonsAssassination, x => x[0] == victim.ID);
			Assert.Equal(black - cost, p.Black);
			while (victim.Status != _Person._Status.Dead) Turn();
			var money = p.Money;
			Open(victim);
			Play.Do("call UIPerson.ButtonCommemorate", "call UIPerson.Close");
			Assert.True(victim.Commemorated);
			Assert.Equal(money - victim.CostCommemorate, p.Money);

			// A rival's law comes to the vote, as the parties' trend plans it.
			var law = new _Law(Instance.Country.AvailableLawsWrite.First().Data) { Lawmaker = rivals.First(x => x.Status == _Person._Status.Active) };
			var vote = new _VoteLaw(_Law._Mode.Write, law, law.Lawmaker);
			Instance.Country.Calendar.Add(vote, Instance.Turn + 1, _Calendar.Mode.Shift);
			while (Instance.Country.Calendar.Week.Element != vote) Turn();
			// Locked == 0 and loyalty 3 or less are added to the rival filter so that the vote can
			// be bought.
			var voter = Instance.Country.Parliament.Plenary.Lawmakers.First(x => x.Party != p && !x.Leader && x.Busy == 0 && x.Locked == 0 && x.Loyalty.Value <= 3);
			corruption = Instance.Country.Corruption;
			Open(voter);
			Play.Do("call UIPerson.ButtonBuyVote", "call UIPerson.Close");
			// A bought vote is stored as the buyer's party ID in nextVotePartyID and adds 1
			// corruption.
			Assert.Equal(p.ID, voter.nextVotePartyID);
			Assert.Equal(corruption + 1, Instance.Country.Corruption);
			// A rival leader sells the party's vote at loyalty 3 or less: the leader's loyalty wears down, as buying takes it.
			var leader = p.Competitors.First(x => x.Lawmakers.Count(y => y.Busy == 0) > 1 && x.Leader.Degree == _Person._Degree.Lawmaker && x.Leader.Busy == 0).Leader;
			while (leader.Loyalty.Value > 3) leader.Loyalty.Remove(1);
			Open(leader);
			Play.Do("call UIPerson.ButtonBuyPartyVote");
			// Every free lawmaker of the leader's party, not just the leader, is set to vote with
			// the buyer.
			Assert.All(leader.Party.Lawmakers.Where(x => x.Busy == 0), x => Assert.Equal(p.ID, x.nextVotePartyID));
		}

		[Fact]
		public void Money()
		{
			var p = Start("Money");
			var money = p.Money;
			Play.Do("call UIBankElement.Button");
			var loan = p.Credits.Single();
			// The loan pays out Data.Money and starts the debt at Data.Total. One week later the
			// debt has fallen by Data.Cost: with a Total of 110 and a Cost of 11, the debt is 99.
			Assert.Equal(money + loan.Data.Money, p.Money);
			Assert.Equal(loan.Data.Total, loan.Debt);
			Assert.Contains(loan.Data.Cost.ToString(), Show());
			Turn();
			Assert.Equal(loan.Data.Total - loan.Data.Cost, loan.Debt);
			money = p.Money;
			Play.Do("call UIBankElement.Button");
			Assert.Empty(p.Credits);
			// Clicking the bank again repays the rest of the debt (Total minus one Cost) and
			// removes the credit.
			Assert.Equal(money - loan.Data.Total + loan.Data.Cost, p.Money);

			Play.Do("call UIParty.Open Black");
			var (black, corruption) = (p.Black, Instance.Country.Corruption);
			// The wash amount is read from the tab's own text, so the test follows whatever the
			// tab offers. Washing turns that much black money into 10 money and adds 2 corruption.
			var wash = int.Parse(Lib.UI.Game.Party.Black.WashValue.text);
			money = p.Money;
			Play.Do("call UIPartyBlack.Wash");
			Assert.Equal(black - wash, p.Black);
			Assert.Equal(money + 10, p.Money);
			Assert.Equal(corruption + 2, Instance.Country.Corruption);

			Play.Do("call UIPartyBlack.Watch", "call UIParty.Open Money", "call UIPartyMoney.Watch");
			// Watching an ad on the black tab gives 30 black money, and on the money tab it gives
			// 40 money. Each sets its own ad flag in Settings.
			Assert.Equal(black - wash + 30, p.Black);
			Assert.Equal(money + 10 + 40, p.Money);
			Assert.True(Settings.Data.Ad1 && Settings.Data.Ad2);

			// The anti-laundering law (124) takes washing off the tab while in force; repealed, it gives it back.
			var law = new _Law(Lib.Laws[124]);
			Instance.Country.AddLaw(law);
			while (law.Time > 0) Turn();
			// Switching to Main and back makes the Black tab show the current laws.
			Play.Do("call UIParty.Open Main", "call UIParty.Open Black");
			Assert.False(Lib.UI.Game.Party.Black.WashObject.activeSelf);
			Instance.Country.RemoveLaw(law);
			Play.Do("call UIParty.Open Main", "call UIParty.Open Black");
			Assert.True(Lib.UI.Game.Party.Black.WashObject.activeSelf);
		}

		[Fact]
		public void MistakesCostNothing()
		{
			var p = Start("Money");
			// The loan and the ad are used once while the party still has money, so the second
			// clicks below hit their limits.
			Play.Do("call UIBankElement.Button", "call UIPartyMoney.Watch");
			// A party that has spent all it had.
			(p.Money, p.Black) = (0, 0);
			Play.Do("call UIBankElement.Button", "call UIPartyMoney.Watch", "call UIParty.Open Black", "call UIPartyBlack.Wash");
			Open(Instance.Country.AvailableCitizens.First());
			Play.Do("call UIPerson.ButtonHire", "call UIPerson.Close");
			// The member is picked with loyalty below its maximum, so an unchanged loyalty shows
			// that the bonus was refused rather than capped.
			var member = p.Members.First(x => x.Loyalty.Value < x.Loyalty.Max);
			var loyalty = member.Loyalty.Value;
			Open(member);
			Play.Do("call UIPerson.ButtonBonus", "call UIPerson.ButtonFlyer");

			Assert.Single(p.Credits);
			Assert.Equal((0, 0), (p.Money, p.Black));
			Assert.DoesNotContain(p.Members, x => Instance.Country.AvailableCitizens.Contains(x));
			Assert.Equal((loyalty, 0), (member.Loyalty.Value, member.Busy));
			// Five of the refused clicks are expected to print the "is off" line.
			Assert.Equal(5, Play.Output.Count(x => x.EndsWith("is off: the click does nothing")));
		}

		[Fact]
		public void MissionsAndMessages()
		{
			var p = Start("Missions");
			var corruption = Instance.Country.Corruption;
			// A proposal, as the country's mission trend makes it.
			_Mission.Add(6, true);
			// Switching tabs makes the Missions tab show the mission just added.
			Play.Do("call UIParty.Open Main", "call UIParty.Open Missions");
			Play.Do(Target<UIMissionBox>(b => b.Mission.ID == 6) + ".Select", "call UIMission.Decline");
			Assert.DoesNotContain(p.Missions, x => x.ID == 6);
			// Declining a proposal removes it and takes 2 corruption off. Accepting a new copy
			// makes it Active and adds 5 corruption.
			Assert.Equal(corruption - 2, Instance.Country.Corruption);
			_Mission.Add(6, true);
			Play.Do("call UIParty.Open Main", "call UIParty.Open Missions");
			Play.Do(Target<UIMissionBox>(b => b.Mission.ID == 6) + ".Select", "call UIMission.Accept");
			Assert.Equal(_Mission._Status.Active, p.Missions.Single(x => x.ID == 6).Status);
			Assert.Equal(corruption - 2 + 5, Instance.Country.Corruption);
			// Declining a mission that is already active does nothing, so the mission stays in the
			// list.
			Play.Do(Target<UIMissionBox>(b => b.Mission.ID == 6) + ".Select", "call UIMission.Decline", "call UIMission.Close");
			Assert.Contains(p.Missions, x => x.ID == 6);

			_Message.Add(10, p.Leader.ID);
			_Message.Add(7, p.Leader.ID, 40);
			// The window, opened again, turns its Messages tab on.
			Play.Do("P", "P", "call UIParty.Open Messages");
			Play.Do(Target<UIMessageBox>(b => b.Message.ID == 10) + ".Open");
			// Opening message 10 marks it Red. Its text, as shown, carries the leader's name that
			// was passed to Add.
			Assert.True(p.Messages.Single(x => x.ID == 10).Red);
			Assert.Contains(p.Leader.Name, Show());
			Play.Do("call UIMessage.Remove");
			// Remove deletes only the open message, leaving 7. DeleteMessages then clears the
			// rest.
			Assert.Equal(new[] { 7 }, p.Messages.Select(x => x.ID));
			Play.Do("call UIParty.DeleteMessages");
			Assert.Empty(p.Messages);
		}

		[Fact]
		public void PartyTabs()
		{
			var p = Start("Main");
			_Message.Add(10, p.Leader.ID);
			// The window is closed and opened again so the Messages tab includes the new message.
			Play.Do("P", "P");
			var tabs = new Dictionary<string, IEnumerable<string>> {
				{ "Main", new[] { p.Fullname, p.Members.Count.ToString() } },
				{ "Members", p.Members.Concat(Instance.Country.AvailableCitizens).Select(x => x.Name) },
				{ "Relations", p.Competitors.Select(x => x.Fullname) },
				{ "Messages", new[] { Language.Messages[10].Elements[0] } },
				{ "Missions", p.Missions.Single(x => x.ID == 12).GetName(Instance.Country.ID).Split(' ') },
				{ "Money", Instance.Country.Banks.Where(x => x.Type == _BankData._Type.Party).Select(x => Language.Banks[x.ID]) },
				{ "Black", new[] { Language.System.Wash, Language.Description.Watch } } };
			foreach (var tab in tabs)
			{
				Play.Do("call UIParty.Open " + tab.Key);
				var shown = Show();
				// Show returns whole trimmed lines, so each expected string must equal one line.
				// The mission's name is therefore split at spaces, and each word must be a line of
				// its own.
				Assert.All(tab.Value, x => Assert.Contains(x, shown));
				// The public UIElement fields of UIParty are the tab pages, and exactly one of
				// them, the opened tab, may be active.
				Assert.Single(typeof(UIParty).GetFields().Select(f => f.GetValue(Lib.UI.Game.Party)).OfType<UIElement>(), x => x.gameObject.activeSelf);
			}
		}
	}
}
