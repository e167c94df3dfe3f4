/*
 * Pause window for a running game: it shows the current country, party and difficulty. On mobile
 * it also shows the hint, vibration and sound toggles taken from Settings, while on desktop it
 * shows a settings button instead. Resume, Exit, Settings and Feedback move to other windows
 * through UI.Navigation.Move, passing callbacks that set sibling order, locks, canvases and the
 * game instance around the move. DebugStart launches a coroutine that, unless DebugStop cancels it
 * first, waits and then switches the debug window.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace Politics {
	public class UIPause : UIWindow {
		public Text PauseName;
		public Image CountryFlag;
		public Text CountryName;
		public Image PartyIcon;
		public Text PartyName;
		public Text DifficultyName;
		public Text DifficultyValue;
		
		public Text HintName;
		public Toggle HintToggle;
		public Text BatteryName;
		public Toggle BatteryToggle;
		public Text SoundName;
		public Toggle SoundToggle;
		public Text VibrationName;
		public Toggle VibrationToggle;
		public Text SettingsName;
		public GameObject SettingsButton;
		public Transform SettingsDirectory;
		
		public Text FeedbackName;
		public GameObject Sandbox;
		public Text ResumeName;
		public Text ExitName;
		
		/// <summary>
		/// The running debug coroutine, or null. It stops a second one from starting and lets
		/// DebugStop cancel it.
		/// </summary>
		IEnumerator Routine;
		
		
		internal override void RefreshDesktop () {
			Background.gameObject.SetActive(true);
			Border.gameObject.SetActive(true);
			// Only the desktop layout forces a fixed 700 by 1000 size; mobile leaves sizeDelta
			// unchanged.
			Transform.sizeDelta = new Vector2(700, 1000);
		}
		internal override void RefreshMobile () {
			Background.gameObject.SetActive(false);
			Border.gameObject.SetActive(false);
		}
		internal override void RefreshAlways () {
			CountryName.text			= Language.Countries[Instance.Country.ID];
			CountryFlag.sprite			= Instance.Country.Data.Flag;
			PartyName.text				= Instance.Party.Fullname;
			PartyIcon.sprite			= Instance.Party.ColorData.Party;
			DifficultyValue.text		= Instance.Difficulty.Value.ToString();
			// This switch reads UI.ModeReference, while Resume, ButtonSettings and Exit switch on
			// UI.Mode. Desktop also activates the game window.
			switch (UI.ModeReference) {
				case _Mode.Mobile :
					HintToggle.isOn			= Settings.Data.Help;
					VibrationToggle.isOn	= Settings.Data.Vibration;
					SoundToggle.isOn		= Settings.Data.Sound;
					SettingsButton.SetActive(false);
					SettingsDirectory.gameObject.SetActive(true);
					break;
				case _Mode.Desktop :
					SettingsButton.SetActive(true);
					SettingsDirectory.gameObject.SetActive(false);
					Lib.UI.Game.gameObject.SetActive(true);
					break;
			}
			if (Instance.Data.sandbox) {
				Sandbox.SetActive(true);
			}
			else {
				Sandbox.SetActive(false);
			}
		}
		internal override void RefreshLanguage () {
			PauseName.text				= Language.System.Pause;
			DifficultyName.text			= Language.System.Difficulty;
			HintName.text				= Language.System.Hints;
			SoundName.text				= Language.System.Sound;
			VibrationName.text			= Language.System.Vibration;
			FeedbackName.text			= Language.System.Feedback.ToUpper();
			SettingsName.text			= Language.System.Settings.ToUpper();
			ResumeName.text				= Language.System.Resume.ToUpper();
			ExitName.text				= Language.System.Exit.ToUpper();
		}
		
		/// <summary>
		/// Mobile moves back to the game and tutorial windows. Desktop moves the current navigation
		/// window, which need not be this one, with ShiftAlphaNext, unlocks navigation, clears the
		/// game and tutorial locks and puts the tutorial at sibling index 3. Both modes hide the
		/// menu canvas in the second callback.
		/// </summary>
		public void Resume () {
			switch (UI.Mode) {
				case _Mode.Mobile :
					UI.Navigation.Move(new UIWindow[] {this}, UI.Direction.BACK, new UIWindow[] {
						Lib.UI.Game, Lib.UI.Tutorial}, () => {
					}, () => {
						Lib.UI.MenuCanvas.gameObject.SetActive(false);
					});
				break;
				case _Mode.Desktop :
					UI.Navigation.Move(new UIWindow[] {UI.Navigation.Current}, UI._Animation.ShiftAlphaNext, UI.Direction.BACK, new UIWindow[] {
						Lib.UI.Game, Lib.UI.Tutorial}, () => {
						UI.Navigation.Unlock();
						Lib.UI.Game.Lock.gameObject.SetActive(false);
						Lib.UI.Tutorial.Lock.gameObject.SetActive(false);
						Lib.UI.Tutorial.Transform.SetSiblingIndex(3);
					}, () => {
						Lib.UI.MenuCanvas.gameObject.SetActive(false);
					});
				break;
			}
		}
		/// <summary>
		/// Each mode opens a different settings window, and that window is told to return here
		/// through BackWindow.
		/// </summary>
		public void ButtonSettings () {
			switch (UI.Mode) {
				case _Mode.Mobile :
					UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Settings, () => {
						Lib.UI.Settings.BackWindow = this;
					});
				break;
				case _Mode.Desktop :
					UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.SettingsDesktop, () => {
						Lib.UI.SettingsDesktop.BackWindow = this;
					});
				break;
			}
		}
		public void Feedback () {
			UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Feedback, () => {
				Lib.UI.Feedback.BackWindow = this;
			});
		}
		public void DebugStart () {
			if (Routine == null) {
				StartCoroutine(Routine = DebugRoutine());
			}
		}
		IEnumerator DebugRoutine () {
			yield return _Routine.Wait3;
			Log.ENGINE("Debug");
			Lib.UI.Debug.Switch();
			// Clearing the field after the switch lets the next DebugStart run again.
			Routine = null;
		}
		public void DebugStop () {
			if (Routine != null) {
				StopCoroutine(Routine);
				Routine = null;
			}
		}
		/// <summary>
		/// Both modes call Instance.Update with the current data before Instance.Reset. On desktop,
		/// Update runs in the first callback, after the overlay and system windows are reordered
		/// and the desktop view is shown. The game window is hidden, locks are cleared and Reset
		/// runs in the second callback.
		/// </summary>
		public void Exit () {
			switch (UI.Mode) {
				case _Mode.Mobile :
					UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Main, () => {
						Instance.Update(Instance.Data);
						Instance.Reset();
					});
				break;
				case _Mode.Desktop :
					UI.Navigation.Move(new UIWindow[] {this}, UI.Direction.BACK, new UIWindow[] {
						Lib.UI.Main, Lib.UI.System, Lib.UI.Overlay}, () => {
						Lib.UI.Overlay.Transform.SetSiblingIndex(5);
						Lib.UI.System.Transform.SetSiblingIndex(2);
						Lib.UI.Desktop.gameObject.SetActive(true);
						UI.Navigation.Unlock();
						Instance.Update(Instance.Data);
					}, () => {
						Lib.UI.System.Transform.SetSiblingIndex(0);
						Lib.UI.Game.gameObject.SetActive(false);
						Lib.UI.Game.Lock.gameObject.SetActive(false);
						Lib.UI.Tutorial.Lock.gameObject.SetActive(false);
						Lib.UI.Tutorial.Transform.SetSiblingIndex(3);
						Instance.Reset();
					});
				break;
			}
		}
	}
}
