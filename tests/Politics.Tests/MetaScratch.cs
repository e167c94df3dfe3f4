using System.IO;
using Xunit;
namespace Politics.Tests {
public class MetaScratch {
	[Fact] public void Look() {
		Play.Boot("/tmp/meta-g2");
		Play.Do("call UIMain.ButtonStatistics");
		var w = Lib.UI.Statistics;
		File.WriteAllText("/tmp/meta/look.txt", $"pop='{w.HighestPopulationNumber.text}' {Statistics.Data.MaxPopulation} hap='{w.HighestHappinessValue.text}' {Statistics.Data.MaxHappiness} same={ReferenceEquals(w.HighestPopulationNumber, w.HighestHappinessValue)} help={Settings.Data.Help} sound={Settings.Data.Sound} vsync={Settings.Data.VSync} fs={Settings.Data.Fullscreen} party={Settings.Data.Keyboard.Party.key} mode={Settings.Data.Mode}");
	}
}}
