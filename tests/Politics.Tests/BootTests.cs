using System.IO;
using Politics.Start;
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
			Host.Reset();
			Scenes.Register(Directory.CreateTempSubdirectory("politics").FullName);
			Host.LoadScene(0);
			for (int i = 0; i < 600 && (Lib.UI == null || !Lib.UI.Main.gameObject.activeInHierarchy); i++) Host.Frame();

			Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
			Assert.True(Lib.UI.Main.gameObject.activeInHierarchy);
			Assert.Contains(Application.version, Lib.UI.Main.Version.text);
		}
	}
}
