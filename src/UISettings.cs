/*
 * Settings window with two layouts. On mobile it shows inline hint, sound and vibration toggles
 * that write to Settings.Data and save at once. On desktop it hides those toggles and shows
 * buttons to the general, video, audio and controls windows, each of which receives this window's
 * Mode. Back returns to BackWindow, which the opening window sets.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Politics {
	public class UISettings : UIWindow {
		public GameObject Logo;
		
		public Text HintName;
		public Toggle HintToggle;
		public Text SoundName;
		public Toggle SoundToggle;
		public Text VibrationName;
		public Toggle VibrationToggle;
		
		public GameObject General;
		public Text GeneralName;
		public GameObject Audio;
		public Text AudioName;
		public GameObject Video;
		public Text VideoName;
		public GameObject Controls;
		public Text ControlsName;
		public GameObject Description;
		public Text DescriptionName;
		public RectTransform Vertical;
		
		/// <summary>
		/// Set by whichever window opens this one (the pause window does so); Back navigates to it.
		/// </summary>
		internal UIWindow BackWindow;
		public Text BackName;
		
		
		
		#region Refresh
		/// <summary>
		/// Mode 0 gives the full-size layout: content at -500, 720 by 1280, with no background,
		/// border or description. Mode 1 gives a framed 650 by 800 layout with content at -100. Any
		/// other value only hides the logo.
		/// </summary>
		internal override void RefreshDesktop () {
			Logo.SetActive(false);
			switch (Mode) {
				case 0 :
					Vertical.anchoredPosition	= new Vector2(Vertical.anchoredPosition.x, -500);
					Transform.sizeDelta			= new Vector2(720, 1280);
					Background.gameObject.SetActive(false);
					Border.gameObject.SetActive(false);
					Description.SetActive(false);
				break;
				case 1 :
					Vertical.anchoredPosition	= new Vector2(Vertical.anchoredPosition.x, -100);
					Transform.sizeDelta			= new Vector2(650, 800);
					Background.gameObject.SetActive(true);
					Border.gameObject.SetActive(true);
					Description.SetActive(true);
				break;
			}
		}
		internal override void RefreshMobile () {
			Logo.SetActive(true);
			Background.gameObject.SetActive(false);
			Border.gameObject.SetActive(false);
		}
		/// <summary>
		/// Hint and sound states are always loaded, but vibration is loaded only on mobile. Mobile
		/// hides Description, while on desktop RefreshDesktop decides it.
		/// </summary>
		internal override void RefreshAlways () {
			HintToggle.isOn				= Settings.Data.Help;
			SoundToggle.isOn			= Settings.Data.Sound;
			switch (UI.ModeReference) {
				case _Mode.Mobile :
					HintToggle.gameObject.SetActive(true);
					SoundToggle.gameObject.SetActive(true);
					VibrationToggle.gameObject.SetActive(true);
					VibrationToggle.isOn= Settings.Data.Vibration;
					Description.SetActive(false);
					General.SetActive(false);
					Video.SetActive(false);
					Audio.SetActive(false);
					Controls.SetActive(false);
					break;
				case _Mode.Desktop :
					HintToggle.gameObject.SetActive(false);
					SoundToggle.gameObject.SetActive(false);
					VibrationToggle.gameObject.SetActive(false);
					switch (Mode) {
						case 0 :
							Background.gameObject.SetActive(false);
							break;
						case 1 :
							Background.gameObject.SetActive(true);
							break;
					}
					General.SetActive(true);
					Video.SetActive(true);
					Audio.SetActive(true);
					Controls.SetActive(true);
					break;
			}
		}
		#endregion
		
		
		
		#region Language
		internal override void RefreshLanguage () {
			HintName.text				= Language.System.Hints;
			SoundName.text				= Language.System.Sound;
			VibrationName.text			= Language.System.Vibration;
			DescriptionName.text		= Language.System.Settings;
			GeneralName.text			= Language.System.General.ToUpper();
			AudioName.text				= Language.System.Audio.ToUpper();
			VideoName.text				= Language.System.Video.ToUpper();
			ControlsName.text			= Language.System.Controls.ToUpper();
			BackName.text				= Language.System.Back.ToUpper();
		}
		#endregion
		
		
		
		#region Callback
		/// <summary>
		/// Each toggle callback saves immediately, so a change persists without any confirm step.
		/// </summary>
		public void Hint (Toggle t) {
			Settings.Data.Help			= t.isOn;
			Settings.Save();
		}
		public void Sound (Toggle t) {
			Settings.Data.Sound			= t.isOn;
			Settings.Save();
		}
		public void Vibration (Toggle t) {
			Settings.Data.Vibration		= t.isOn;
			Settings.Save();
		}
		/// <summary>
		/// Each sub-window gets the same Mode, so its layout matches this one.
		/// </summary>
		public void ButtonGame () {
			UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.General, () => {
				Lib.UI.General.Mode = Mode;
			});
		}
		public void ButtonVideo () {
			UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Video, () => {
				Lib.UI.Video.Mode = Mode;
			});
		}
		public void ButtonAudio () {
			UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Audio, () => {
				Lib.UI.Audio.Mode = Mode;
			});
		}
		public void ButtonControls () {
			UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Controls, () => {
				Lib.UI.Controls.Mode = Mode;
			});
		}
		public void Back () {
			UI.Navigation.Move(this, UI.Direction.BACK, BackWindow);
		}
		#endregion
	}
}
