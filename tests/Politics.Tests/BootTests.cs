/*
 * Checks that booting reaches build index 1 with the main menu active and showing the application
 * version, and that starting a Standard game sets that mode and hides the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Politics.Tests
{
	public class BootTests
	{
		[Fact]
		public void BootOpensTheMainMenu()
		{
			Play.Boot();

			Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
			Assert.True(Lib.UI.Main.gameObject.activeInHierarchy);
			Assert.Contains(Application.version, Lib.UI.Main.Version.text);
		}

		[Fact]
		public void StandardGameStarts()
		{
			Play.Standard();

			Assert.Equal(Instance._Mode.Standard, Instance.Data.Mode);
			Assert.False(Lib.UI.Main.gameObject.activeInHierarchy);
		}
	}
}
