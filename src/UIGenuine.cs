/*
 * Displays the corrupted-files message, built from two localized parts with a blank line between
 * them. The unlock button opens the full version and logs an analytics event, and back goes to the
 * main window. Desktop hides the logo and shows the frame, and mobile does the reverse.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UIGenuine : UIWindow
	{
		public Text UnlockName;
		public GameObject Back;
		public Text BackName;
		public Text Description;
		public GameObject Logo;



		internal override void RefreshDesktop()
		{
			Logo.SetActive(false);
			Background.gameObject.SetActive(true);
			Border.gameObject.SetActive(true);
		}

		internal override void RefreshMobile()
		{
			Logo.SetActive(true);
			Background.gameObject.SetActive(false);
			Border.gameObject.SetActive(false);
		}

		internal override void RefreshAlways()
		{
		}

		internal override void RefreshLanguage()
		{
			UnlockName.text = Language.System.Update.ToUpper();
			Description.text = Language.Description.CorruptedFiles[0] + "\n \n" + Language.Description.CorruptedFiles[1];
			BackName.text = Language.System.Back.ToUpper();
		}



		public void ButtonUnlock()
		{
			Main.OpenFull();

			_Analytics.Add("url_playstore");
		}

		public void ButtonBack()
		{
			UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Main, null, null);
		}
	}
}
