/*
 * Contributors window that shows a thanks text and goes back to whichever window opened it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    /// <summary>
    /// Static text window; it has no value refresh.
    /// </summary>
    public class UIContributors : UIWindow
    {
        public Text Thanks;
        public Text BackName;


        // ----------------

        // DESKTOP

        internal override void RefreshDesktop()
        {
            Background.gameObject.SetActive(true);
            Border.gameObject.SetActive(true);
        }


        // ----------------

        // MOBILE

        internal override void RefreshMobile()
        {
            // The mobile layout hides the frame, as the other windows in this group do.
            Background.gameObject.SetActive(false);
            Border.gameObject.SetActive(false);
        }


        // ----------------

        // SETTING LANGUAGE

        internal override void RefreshLanguage()
        {
            // The thanks text comes from the description strings rather than the system strings.
            Thanks.text = Language.Description.Thanks;
            BackName.text = Language.System.Back.ToUpper();
        }


        // ------------

        // BACK

        public void Back()
        {
            // Returns to Credits when that was the last window; otherwise it goes to Pause.
            if (UI.Navigation.Last == Lib.UI.Credits)
            {
                UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Credits);
            }
            else
            {
                UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Pause);
            }
        }
    }
}
