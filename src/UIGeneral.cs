/*
 * A settings panel whose hints and debug toggles RefreshAlways syncs from the stored help setting
 * and from whether the debug window is active.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace Politics
{
	public class UIGeneral : UIWindow
	{
		public Text Description;
		public Text HintsName;
		public Toggle HintsToggle;
		public Text DebugName;
		public Toggle DebugToggle;



		internal override void RefreshAlways()
		{
			HintsToggle.isOn = Settings.Data.Help;
			DebugToggle.isOn = Lib.UI.Debug.gameObject.activeSelf;
		}

		internal override void RefreshLanguage()
		{
			Description.text = Language.System.General;
			HintsName.text = Language.System.Hints;
			DebugName.text = "Debug";
		}



		/// <summary>
		/// Receives the toggle itself and turns the debug window on or off to match its new state.
		/// </summary>
		public void Debug(Toggle t)
		{
			if (t.isOn)
			{
				Lib.UI.Debug.Activate();
			}

			else
			{
				Lib.UI.Debug.Deactivate();
			}
		}
	}
}
