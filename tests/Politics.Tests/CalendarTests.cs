using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Politics.Tests
{
	public class CalendarTests
	{
		readonly ITestOutputHelper o;
		public CalendarTests(ITestOutputHelper o) { this.o = o; }

		[Fact]
		public void Explore()
		{
			Play.Standard();
			o.WriteLine("lawmakers " + Instance.Party.Lawmakers.Count + " money " + Instance.Party.Money + " turn " + Instance.Turn);
			for (int w = 1; w < 52; w++) { var e = Instance.Country.Calendar.Year.Weeks[w-1].Element; if (e != null) o.WriteLine(w + " " + e.GetType().Name); }
			var sw = System.Diagnostics.Stopwatch.StartNew();
			for (int i = 0; i < 20 && Instance.Party.Lawmakers.Count == 0; i++)
			{
				var el = Instance.Country.Calendar.Week.Element;
				Play.Do("Return");
				Play.Until(() => Instance.RTurn == null && Instance.Country.Parliament.currentRoutine == null && Commands_Ready(), 3000);
				o.WriteLine("turn " + Instance.Turn + " el " + el?.GetType().Name + " checked " + el?.Checked + " lawmakers " + Instance.Party.Lawmakers.Count + " t " + sw.ElapsedMilliseconds);
			}
			Play.Do("Return"); Play.Until(() => Instance.RTurn == null, 3000);
			var week = Instance.Country.Calendar.Year.Weeks.First(x => x.Turn > Instance.Turn + 1 && x.Element == null);
			o.WriteLine("plan week " + week.ID + " money " + Instance.Party.Money);
			int n0 = Play.Output.Count;
			Play.Do("call UIGame.ButtonCalendar", "call UICalendarElement." + (week.ID - 1) + ".Open", "call UICalendarWindow.PrepareLaw 0",
				"call UICalendarLaw.OpenPersons", "call UIPersonBox.Select", "call UICalendarLaw.OpenLaws", "show");
			Play.Do("call UILawBox.2.Select", "call UILaw.Confirm", "show");
			o.WriteLine("req " + Lib.UI.Game.Calendar.SelectedRequirements?.Invoke());
			Play.Do("Return", "show");
			o.WriteLine("el " + week.Element?.GetType().Name + " money " + Instance.Party.Money + " ordinary " + string.Join(",", Instance.Country.Ordinary.Select(x => x.ID)));
			while (Instance.Turn < week.Turn) { Week(); o.WriteLine("turn " + Instance.Turn); }
			Play.Do("Return", "show");
			o.WriteLine("page " + Lib.UI.Game.Calendar.currentWindow?.currentPage?.ID);
			var vl = (_VoteLaw)week.Element; var cw = Lib.UI.Game.Calendar.currentWindow;
			o.WriteLine("checked " + vl.Checked + " windows " + cw.Windows.Count + " lawmakers " + Instance.Country.Parliament.Plenary.Lawmakers.Count + " present " + Instance.Country.Parliament.Plenary.Present.Count);
			Play.Do("Alpha2");
			o.WriteLine("checked " + vl.Checked + " routine " + Instance.Country.Parliament.currentRoutine);
			Play.Until(() => Instance.Country.Parliament.currentRoutine == null, 3000);
			Play.Do("show");
			o.WriteLine(string.Join(" ", vl.Data.Select(d => d.Mode + ":" + d.Lawmakers.Count + "/" + string.Join(",", d.Parties))) + " mark " + vl.Mark?.Sprite);
			o.WriteLine("ordinary " + string.Join(",", Instance.Country.Ordinary.Select(x => x.ID)) + " laws active " + string.Join(",", Instance.Country.LawsActive.Select(x => x.ID)));
			foreach (var l in Play.Output.Skip(n0)) o.WriteLine(l);
		}
		void Dump(int n0) { foreach (var l in Play.Output.Skip(n0)) o.WriteLine(l); }
		_Week Plan(int after = 1)
		{
			var week = Instance.Country.Calendar.Year.Weeks.First(x => x.Turn > Instance.Turn + after - 1 && x.Element == null);
			Play.Do("call UIGame.ButtonCalendar", "call UICalendarElement." + (week.ID - 1) + ".Open");
			return week;
		}
		void Run(params string[] lines)
		{
			foreach (var l in lines) { try { Play.Do(l); } catch (Exception e) { o.WriteLine("FAIL " + l + ": " + e.Message); } }
		}
		[Fact]
		public void ExplorePoll()
		{
			Play.Standard(); int n0 = Play.Output.Count;
			var week = Plan();
			o.WriteLine("money " + Instance.Party.Money);
			Run("call UICalendarWindow.PreparePoll", "call UICalendarPoll.OpenPolls", "show", "call UIPollBox.Select", "show", "Return", "show");
			o.WriteLine("el " + week.Element?.GetType().Name + " money " + Instance.Party.Money);
			while (Instance.Turn < week.Turn) Week();
			Run("Return", "show");
			o.WriteLine("el " + week.Element?.GetType().Name + " checked " + week.Element?.Checked);
			Dump(n0);
		}
		[Fact]
		public void ExploreInterview()
		{
			Play.Standard(); int n0 = Play.Output.Count;
			var week = Plan();
			o.WriteLine("money " + Instance.Party.Money);
			Run("call UICalendarWindow.PrepareInterview", "call UICalendarInterview.OpenPersons", "call UIPersonBox.Select", "call UICalendarInterview.OpenMedia", "show", "call UIMediaBox.Select", "show", "Return", "show");
			o.WriteLine("el " + week.Element?.GetType().Name + " money " + Instance.Party.Money);
			while (Instance.Turn < week.Turn) Week();
			Run("Return", "show", "call UICalendarInterview.OpenMissions", "show", "call UIMissionBox.Select", "show", "Return", "show");
			o.WriteLine("el " + week.Element?.GetType().Name + " checked " + week.Element?.Checked + " missions " + string.Join(",", Instance.Party.Missions.Select(m => m.ID)));
			Dump(n0);
		}
		[Fact]
		public void ExploreEvent()
		{
			Play.Standard(); int n0 = Play.Output.Count;
			var week = Plan();
			o.WriteLine("money " + Instance.Party.Money);
			Run("call UICalendarWindow.PrepareEvent", "call UICalendarEvent.OpenEvents", "show", "call UIEventBox.Select", "show", "Return", "show");
			o.WriteLine("el " + week.Element?.GetType().Name + " money " + Instance.Party.Money);
			while (Instance.Turn < week.Turn) Week();
			Run("Return", "show", "call UICalendarEvent.Donate", "show");
			o.WriteLine("el " + week.Element?.GetType().Name + " checked " + week.Element?.Checked + " events " + Instance.Country.Events.Count + " money " + Instance.Party.Money);
			Dump(n0);
		}
		[Fact]
		public void ExploreReferendum()
		{
			Play.Standard(); int n0 = Play.Output.Count;
			var week = Plan();
			Run("call UICalendarWindow.PrepareReferendum 0", "call UICalendarReferendum.OpenLaws", "show", "call UILawBox.Select", "call UILaw.Confirm", "show", "Return", "show");
			o.WriteLine("el " + week.Element?.GetType().Name + " money " + Instance.Party.Money);
			while (Instance.Turn < week.Turn) Week();
			Run("Return");
			Play.Until(() => Instance.Country.Parliament.currentRoutine == null, 3000);
			Run("show");
			o.WriteLine("el " + week.Element?.GetType().Name + " checked " + week.Element?.Checked + " laws " + string.Join(",", Instance.Country.LawsActive.Select(x => x.ID)));
			Dump(n0);
		}
		[Fact]
		public void ExploreElection()
		{
			Play.Standard(); int n0 = Play.Output.Count;
			var week = Plan();
			o.WriteLine("budget " + Instance.Country.Budget + " btn " + Lib.UI.Game.Calendar.currentWindow.Menu.ElectionButton.interactable);
			Run("call UICalendarWindow.PrepareElection 0", "show", "Return", "show");
			o.WriteLine("el " + week.Element?.GetType().Name + " budget " + Instance.Country.Budget);
			Dump(n0);
		}
		[Fact]
		public void ExploreAdvanced()
		{
			Play.Boot(); int n0 = Play.Output.Count;
			Play.Do("call UIMain.ButtonNewgame", "call UINewgame.ButtonAdvanced");
			for (int i = 0; i < 22; i++) Play.Do("call UIAdvanced.AddVoters");
			o.WriteLine(string.Join(" ", Lib.Parties.Where(x => x.Country.ID == 1).Select(x => x.Name + ":" + x.Size)));
			Play.Do("call UIAdvanced.ButtonStart");
			Play.Until(() => Lib.UI.Game.gameObject.activeInHierarchy);
			if (Lib.UI.Tutorial.gameObject.activeInHierarchy) Play.Do("call UITutorial.SkipTutorial");
			o.WriteLine("voters " + Instance.Party.Voters);
			for (int w = 1; w < 52; w++) { var e = Instance.Country.Calendar.Year.Weeks[w-1].Element; if (e != null) o.WriteLine(w + " " + e.GetType().Name); }
			while (Instance.Party.President == null && Instance.Turn < 20) Week();
			o.WriteLine("turn " + Instance.Turn + " lawmakers " + Instance.Party.Lawmakers.Count + " president " + Instance.Party.President?.Name + " budget " + Instance.Country.Budget);
			Dump(n0);
		}
		void Elected()
		{
			Play.Standard();
			while (Instance.Party.Voters < 60) Instance.Party.AddVoters(50);
			o.WriteLine("voters " + Instance.Party.Voters);
			while (Instance.Party.President == null && Instance.Turn < 20) Week();
			o.WriteLine("turn " + Instance.Turn + " lawmakers " + Instance.Party.Lawmakers.Count + " president " + Instance.Party.President?.Name + " budget " + Instance.Country.Budget + " money " + Instance.Party.Money);
		}
		[Fact]
		public void ExplorePresident()
		{
			var sw = System.Diagnostics.Stopwatch.StartNew();
			Elected(); int n0 = Play.Output.Count;
			o.WriteLine("t " + sw.ElapsedMilliseconds);
			var week = Plan();
			o.WriteLine("menu election " + Lib.UI.Game.Calendar.currentWindow.Menu.ElectionButton.interactable);
			Run("call UICalendarWindow.PrepareElection 0", "show", "Return");
			o.WriteLine("el " + week.Element?.GetType().Name + " budget " + Instance.Country.Budget);
			for (int w = 1; w < 52; w++) { var e = Instance.Country.Calendar.Year.Weeks[w-1].Element; if (e != null) o.WriteLine(w + " " + e.GetType().Name); }
			Dump(n0);
		}
		static int Index<T>(Func<T, bool> match) where T : Component
		{
			var all = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).SelectMany(t => t.gameObject.GetComponentsInChildren<T>()).ToList();
			return all.FindIndex(x => match(x));
		}
		[Fact]
		public void ExploreVeto()
		{
			Elected(); int n0 = Play.Output.Count;
			var week = Plan(1);
			Run("call UICalendarWindow.PrepareLaw 0", "call UICalendarLaw.OpenPersons", "call UIPersonBox.Select", "call UICalendarLaw.OpenLaws", "call UILawBox.2.Select", "call UILaw.Confirm", "Return");
			o.WriteLine("el " + week.Element?.GetType().Name + " turn " + Instance.Turn + " week " + week.Turn);
			while (Instance.Turn < week.Turn) Week();
			Run("Return");
			var vl = (_VoteLaw)week.Element;
			o.WriteLine("checked " + vl.Checked + " budget " + Instance.Country.Budget);
			var pres = Instance.Party.President;
			Run("call UIChair." + Index<UIChair>(c => c.Seat != null && c.Seat.Person == pres) + ".Open", "show", "call UIPerson.ButtonVeto", "show");
			o.WriteLine("checked " + vl.Checked + " budget " + Instance.Country.Budget + " data " + vl.Data?.Count + " laws " + string.Join(",", Instance.Country.Laws.Select(x => x.ID)));
			Run("Return");
			o.WriteLine("turn " + Instance.Turn);
			Run("call UIGame.ButtonCountry", "call UICountry.Open Laws", "show");
			Run("call UILawBox.Select", "show", "call UILaw.ButtonSuspend", "show");
			o.WriteLine("budget " + Instance.Country.Budget + " laws " + string.Join(",", Instance.Country.Laws.Select(x => x.ID + ":" + x.Time)));
			Dump(n0);
		}
		[Fact]
		public void ExploreRemove()
		{
			Play.Standard(); int n0 = Play.Output.Count;
			o.WriteLine("black " + Instance.Party.Black + " money " + Instance.Party.Money);
			var week = Plan(2);
			Run("call UICalendarWindow.PreparePoll", "call UICalendarWindow.Back", "show");
			o.WriteLine("confirm " + (Lib.UI.Game.Calendar.SelectedConfirm != null) + " menu " + Lib.UI.Game.Calendar.currentWindow.Menu.gameObject.activeSelf);
			Run("call UICalendarWindow.PreparePoll", "call UICalendarPoll.OpenPolls", "call UIPollBox.Select", "Return");
			o.WriteLine("el " + week.Element?.GetType().Name + " money " + Instance.Party.Money);
			Run("call UICalendarElement." + (week.ID - 1) + ".Open", "show", "call UICalendarWindow.Remove", "show");
			o.WriteLine("el " + week.Element?.GetType().Name + " money " + Instance.Party.Money + " window " + (Lib.UI.Game.Calendar.currentWindow != null));
			Dump(n0);
		}
		void Vote(string key)
		{
			Play.Do("Return");
			Play.Do(key);
			Play.Until(() => Instance.Country.Parliament.currentRoutine == null, 3000);
		}
		[Fact]
		public void ExploreLaws()
		{
			Elected(); int n0 = Play.Output.Count;
			var w1 = Plan(1);
			Run("call UICalendarWindow.PrepareLaw 0", "call UICalendarLaw.OpenPersons", "call UIPersonBox.Select", "call UICalendarLaw.OpenLaws", "call UILawBox.3.Select", "call UILaw.Confirm", "show");
			o.WriteLine("req " + Lib.UI.Game.Calendar.SelectedRequirements());
			Run("call UICalendarLaw.OpenAmendments", "show", "call UIAmendmentBox.Select", "call UIAmendmentBox.1.Select", "show", "Return");
			o.WriteLine("el " + w1.Element?.GetType().Name + " " + ((w1.Element as _VoteLaw)?.Law.Amendments.FirstOrDefault()?.ID));
			var w2 = Plan(2);
			Run("call UICalendarWindow.PrepareLaw 1", "call UICalendarLaw.OpenPersons", "call UIPersonBox.Select", "call UICalendarLaw.OpenLaws", "show", "call UILawBox.Select", "call UILaw.Confirm", "Return");
			o.WriteLine("el " + w2.Element?.GetType().Name + " " + ((w2.Element as _VoteLaw)?.Law.ID));
			while (Instance.Turn < w1.Turn) Week();
			Vote("Alpha2");
			o.WriteLine(string.Join(" ", ((_VoteLaw)w1.Element).Data.Select(d => d.Mode + ":" + d.Lawmakers.Count)) + " constitution " + string.Join(",", Instance.Country.Constitution.Select(x => x.ID + "/" + x.Amendments[0].ID + ":" + x.Time)));
			while (Instance.Turn < w2.Turn) Week();
			Vote("Alpha2");
			o.WriteLine(string.Join(" ", ((_VoteLaw)w2.Element).Data.Select(d => d.Mode + ":" + d.Lawmakers.Count)) + " laws " + string.Join(",", Instance.Country.Laws.Select(x => x.ID + ":" + x.Time)));
			Dump(n0);
		}
		void Week()
		{
			int turn = Instance.Turn;
			for (int i = 0; i < 4 && Instance.Turn == turn; i++)
			{
				Play.Do("Return");
				Play.Until(() => Instance.RTurn == null && Instance.Country.Parliament.currentRoutine == null, 3000);
				var page = Lib.UI.Game.Calendar.currentWindow?.currentPage;
				o.WriteLine("  turn " + Instance.Turn + " page " + page?.GetType().Name + " " + page?.ID);
				if (page != null && page.ID == 2 && !Instance.Country.Calendar.Week.Element.Checked)
				{
					var vp = Instance.Country.Calendar.Week.Element as _VotePerson;
					int k = vp == null ? 0 : Math.Max(0, vp.Candidates.FindIndex(c => c.Party == Instance.Party));
					Play.Do("Alpha" + (k + 1));
					Play.Until(() => Instance.Country.Parliament.currentRoutine == null, 3000);
				}
			}
			Assert.NotEqual(turn, Instance.Turn);
		}
		static bool Commands_Ready() => Politics.Start.Commands.Ready();
	}
}
