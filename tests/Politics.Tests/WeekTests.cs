using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Politics.Start;
using Xunit;

namespace Politics.Tests
{
	public class WeekTests
	{
		[Fact]
		public void Explore()
		{
			Play.Standard();
			var log = new System.Collections.Generic.List<string>();
			for (int i = 0; i < 400 && Instance.Turn < 70; i++)
			{
				var turn = Instance.Turn;
				var before = Play.Output.Count;
				Commands.Run("Return"); Play.Frames(30);
				var w = Lib.UI.Game.Calendar.currentWindow;
				var el = Instance.Country.Calendar.Week.Element;
				log.Add($"T{turn}->{Instance.Turn} el={el?.GetType().Name} chk={el?.Checked} win={(w != null && w.isOpen)} page={w?.currentPage?.ID} wins={w?.Windows.Count} nav={UI.Navigation.Locked}");
				if (el != null && !el.Checked && w != null && w.isOpen)
				{
					Commands.Run("Alpha1"); Play.Frames(60);
					log.Add($"  after 1: chk={el.Checked}");
				}
				Play.Frames(30);
				if (el != null && w != null && w.isOpen) { Play.Frames(600);
					log.Add($"  result {el.GetType().Name}: seats={string.Join(",", Instance.Country.Parliament.Parties.Select(p => p.ID + ":" + p.Lawmakers.Count))} pres={Instance.Country.Parliament.Government.President?.Name} research={Instance.Country.ResearchCurrent?.ID} money={Instance.Party.Money} fund={Instance.Party.MoneyFundraise} mark={el.Mark?.Position}"); }
				log.Add($"  points={Instance.Country.Points} yearbooks={Instance.World.Yearbooks.Count} year={Instance.Year} week={Instance.Week} missions={string.Join(",", Instance.Party.Missions.Select(m => m.ID + ":" + m.Status))} alerts={Instance.Game.Alerts.Elements.Count}");
				log.AddRange(Play.Output.Skip(before));
			}
			File.WriteAllLines("/tmp/week-explore.txt", log);
		}

		static void Log(System.Collections.Generic.List<string> log, string what)
		{
			log.Add("== " + what + ": " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<UIWindow>().Where(w => w.gameObject.activeInHierarchy).Select(w => w.GetType().Name)) + " nav=" + UI.Navigation.Current?.GetType().Name);
		}

		[Fact]
		public void Explore2()
		{
			Play.Standard();
			var log = new System.Collections.Generic.List<string>();
			foreach (var k in new[] { "P", "N", "W", "C", "Space", "LeftAlt", "Escape" })
			{
				var before = Play.Output.Count;
				Commands.Run(k); Play.Frames(60);
				Log(log, k);
				log.AddRange(Play.Output.Skip(before));
			}
			foreach (var k in new[] { "call UIPause.ButtonSettings", "call UISettingsDesktop.Back", "call UIPause.Feedback", "call UIFeedback.Back", "call UIPause.Resume", "Escape", "call UIPause.Exit" })
			{
				var before = Play.Output.Count;
				Commands.Run(k); Play.Frames(90);
				Log(log, k);
				log.AddRange(Play.Output.Skip(before));
			}
			File.WriteAllLines("/tmp/week-explore2.txt", log);
		}

		[Fact]
		public void Explore3()
		{
			var log = new System.Collections.Generic.List<string>();
			for (int g = 0; g < 6; g++)
			{
				Play.Standard();
				var keys = new[] { "Alpha1", "Alpha2", "Alpha3" };
				for (int i = 0; i < 600 && Instance.Turn < 160; i++)
				{
					var before = Play.Output.Count;
					Commands.Run("Return"); Play.Frames(20);
					var w = Lib.UI.Game.Calendar.currentWindow;
					var el = Instance.Country.Calendar.Week.Element;
					if (el != null && !el.Checked && w != null && w.isOpen) { Commands.Run(keys[i % 3]); Play.Frames(20); }
					if (i % 7 == 0) Play.Frames(400);
					foreach (var o in Play.Output.Skip(before).Where(x => !x.Contains("ANALYTICS") && !x.Contains("genuine")))
						log.Add($"G{g} T{Instance.Turn} {el?.GetType().Name}: {o}");
					if (Instance.Data.StatusID > 0 && !Instance.Data.Continue) { log.Add($"G{g} T{Instance.Turn} end {Instance.Data.Status} {Instance.Data.StatusID}"); break; }
				}
				log.Add($"G{g} done T{Instance.Turn}");
				File.WriteAllLines("/tmp/week-explore3.txt", log);
			}
		}
	}
}
