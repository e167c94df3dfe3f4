/*
 * Prompt asking the player to rate the game. Rating calls the credits window's Rate and then
 * resumes exactly as the later button does. Resuming returns to the game window, with a forward
 * move on mobile and a back move with an alpha animation plus unlocking on desktop, and hides the
 * menu canvas afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Politics {
	public class UIRate : UIWindow {
		public Text RateName;
		public UIFormat Format;
		public GameObject Resume;
		public Text ResumeName;
		public GameObject Logo;
		
		
		
		#region Refresh
		internal override void RefreshDesktop () {
			Background.gameObject.SetActive(true);
			Border.gameObject.SetActive(true);
		}
		internal override void RefreshMobile () {
			Background.gameObject.SetActive(false);
			Border.gameObject.SetActive(false);
		}
		internal override void RefreshAlways () {
			// Both modes set the same upper-cased text.
			switch (UI.Mode) {
				case _Mode.Mobile :
					RateName.text 	= Language.Description.Rate.ToUpper();
					break;
				case _Mode.Desktop :
					RateName.text 	= Language.Description.Rate.ToUpper();
					break;
			}
		}
		#endregion
		
		
		
		#region Language
		internal override void RefreshLanguage () {
			// The review text is passed to Format with an empty second argument.
			Format.Set(Language.Description.Review, "");
			ResumeName.text		= Language.System.Later.ToUpper();
		}
		#endregion
		
		
		
		#region Callback
		public void ButtonRate () {
			Lib.UI.Credits.Rate();
			ButtonResume();
		}
		public void ButtonResume () {
			switch (UI.Mode) {
				case _Mode.Mobile :
					UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Game, () => {
					}, () => {
						Lib.UI.MenuCanvas.gameObject.SetActive(false);
					});
				break;
				case _Mode.Desktop :
					// Desktop clears the game and tutorial locks and puts the tutorial back at
					// sibling index 3, the same steps as resuming from pause.
					UI.Navigation.Move(new UIWindow[] {this}, UI._Animation.ShiftAlphaNext, UI.Direction.BACK, new UIWindow[] {
						Lib.UI.Game}, () => {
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
		#endregion
	}
}
