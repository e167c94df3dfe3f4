/*
 * Shows the localized mods text with a back button to the main window, with its background and
 * border visible on desktop and hidden on mobile.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UIEditor : UIWindow
	{
		public Text Description;
		public Text BackName;



		internal override void RefreshDesktop()
		{
			Background.gameObject.SetActive(true);
			Border.gameObject.SetActive(true);
		}

		internal override void RefreshMobile()
		{
			Background.gameObject.SetActive(false);
			Border.gameObject.SetActive(false);
		}

		internal override void RefreshLanguage()
		{
			Description.text = Language.System.Mods;
			BackName.text = Language.System.Back.ToUpper();
		}



		public void Back()
		{
			UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Main, () => { }, null);
		}
	}
}
