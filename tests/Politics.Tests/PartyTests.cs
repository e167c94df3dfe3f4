using System.Linq;
using UnityEngine;
using Politics.Start;
using Xunit;
using Xunit.Abstractions;

namespace Politics.Tests
{
	public class PartyTests
	{
		readonly ITestOutputHelper o;
		public PartyTests(ITestOutputHelper o) { this.o = o; }

		[Fact]
		public void Explore()
		{
			Play.Boot();
			Play.Do("call UIMain.ButtonNewgame", "call UINewgame.ButtonStandard", "call UIStandard.ButtonParties", "call UIPartyBox.1.Select", "call UIStandard.ButtonStart");
			Play.Until(() => Lib.UI.Game.gameObject.activeInHierarchy);
			if (Lib.UI.Tutorial.gameObject.activeInHierarchy) Play.Do("call UITutorial.SkipTutorial");
			var p = Instance.Party;
			o.WriteLine($"money {p.Money} black {p.Black} corr {Instance.Country.Corruption} budget {Instance.Country.Budget} lawmakers {p.Lawmakers.Count} members {p.Members.Count}");
			foreach (var x in Instance.Country.Parties) o.WriteLine($"party {x.ID} {x.Name} lawmakers {x.Lawmakers.Count} members {x.Members.Count} pres {x.President?.Name}");
			foreach (var x in Instance.Country.Persons.Take(30)) o.WriteLine($"{x.ID} {x.Name} {x.Degree} {x.Status} party {x.partyID} loy {x.Loyalty.Value} busy {x.Busy} costs buy {x.CostBuy} vote {x.CostVote} ass {x.CostAssassinate} scandal {x.CostScandal} bonus {x.CostBonus} flyer {x.CostFlyer} mission {x.CostMission} hire {x.CostHire}");
			o.WriteLine("banks " + string.Join(",", Instance.Country.Banks.Select(b => b.ID + ":" + b.Type)));
			o.WriteLine("week element " + Instance.Country.Calendar.Week.Element);
			o.WriteLine("missions " + string.Join(",", p.Missions.Select(m => m.ID + ":" + m.Status)));
			o.WriteLine("messages " + p.Messages.Count);
			foreach (var w in Instance.Country.Calendar.Years.SelectMany(y => y.Weeks).Where(w => w.Element != null).Take(15)) o.WriteLine($"week {w.ID} {w.Element}");
			var sw = System.Diagnostics.Stopwatch.StartNew();
			for (int i = 0; i < 14; i++) { if (Instance.Country.Calendar.Week.Element is _Vote v && !v.Checked) { Play.Do("Alpha1"); Play.Frames(300); } Play.Do("call UIGame.ButtonTurn"); Play.Until(() => Commands.Ready() && Instance.RTurn == null); o.WriteLine(string.Join("|", Play.Output.Skip(Play.Output.Count - 3))); o.WriteLine($"turn {Instance.Turn} {sw.ElapsedMilliseconds}ms lawmakers {p.Lawmakers.Count} pres {p.President?.Name} money {p.Money} black {p.Black} week {Instance.Country.Calendar.Week.Element} msgs {p.Messages.Count} missions {string.Join(",", p.Missions.Select(m => m.ID + ":" + m.Status))}"); }
			for (int i = 0; i < 0; i++) { if (Instance.Country.Calendar.Week.Element is _Vote v && !v.Checked) { Play.Do("Alpha1"); Play.Frames(300); } Play.Do("call UIGame.ButtonTurn"); Play.Until(() => Commands.Ready() && Instance.RTurn == null); if (Instance.Country.Calendar.Week.Element != null) o.WriteLine($"turn {Instance.Turn} {Instance.Country.Calendar.Week.Element} msgs {p.Messages.Count} missions {string.Join(",", p.Missions.Select(m => m.ID + ":" + m.Status))}"); }
			o.WriteLine("PRESIDENT " + Instance.Country.Parliament.Government.President?.partyID);
			var chairs = Object.FindObjectsOfType<UIChair>().Where(c => c.gameObject.activeInHierarchy).ToList();
			o.WriteLine("chairs " + chairs.Count);
			foreach (var c in chairs) o.WriteLine($"chair {c.Seat?.Person?.Name} {c.Seat?.Person?.Degree} party {c.Seat?.Person?.partyID} loy {c.Seat?.Person?.Loyalty.Value} leader {c.Seat?.Person?.Leader}");
		}
	}
}
