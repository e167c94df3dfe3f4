/*
 * Benchmark window that shows a wait label while a benchmark runs. Exit turns off the automatic
 * benchmark and navigates back from the game window to the main menu, doing extra cleanup on
 * desktop.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.Networking;
using UnityEngine.UI;
#pragma warning disable 618
namespace Politics
{
	public class UIBenchmarking : UIWindow
	{
		public Text BenchmarkName;
		internal override void RefreshLanguage ()
		{
			BenchmarkName.text = Language.System.Benchmark + " | PLEASE WAIT ...";
		}
		public void Exit ()
		{
			Lib.UI.Debug.SwitchAuto (UIDebug._AutoType.Benchmark);
			Lib.UI.MenuCanvas.gameObject.SetActive (true);
			switch (UI.Mode)
			{
				case _Mode.Mobile:
					// On mobile only the main window comes back, and the instance is reset in the
					// final callback.
					UI.Navigation.Move (new UIWindow[] { Lib.UI.Game }, UI.Direction.BACK, new UIWindow[] { Lib.UI.Main }, null, () => {
						Instance.Reset ();
					});
				break;
				case _Mode.Desktop:
					// On desktop, the first callback reorders System, shows the desktop layer,
					// unlocks navigation and updates the instance. The second callback hides the
					// game window and locks, then resets.
					UI.Navigation.Move (new UIWindow[] { Lib.UI.Game }, UI.Direction.BACK, new UIWindow[] { Lib.UI.Main, Lib.UI.System, Lib.UI.Overlay },
					() => {
						Lib.UI.System.Transform.SetSiblingIndex (1);
						Lib.UI.Desktop.gameObject.SetActive (true);
						UI.Navigation.Unlock ();
						Instance.Update (Instance.Data);
					},
					() => {
						Lib.UI.System.Transform.SetSiblingIndex (0);
						Lib.UI.Game.gameObject.SetActive (false);
						Lib.UI.Game.Lock.gameObject.SetActive (false);
						Lib.UI.Tutorial.Lock.gameObject.SetActive (false);
						Lib.UI.Tutorial.Transform.SetSiblingIndex (3);
						Instance.Reset ();
					});
				break;
			}
		}
	}
}
