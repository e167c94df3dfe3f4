/*
 * Promotes the full version with translated feature lines and an unlock button. The button opens
 * the full version and records an analytics event. The window offers either Back or Resume,
 * depending on whether the game screen was the last window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIUnlock : UIWindow
    {
        public Text UnlockName;
        public GameObject Logo;
        public GameObject Back;
        public Text BackName;
        public GameObject Resume;
        public Text ResumeName;
        public Text[] Features;
        public UIFormat Format;

        internal override void RefreshDesktop()
        {
            Logo.SetActive(false);
            // On desktop, Mode 0 hides the background and border and Mode 1 shows them. Any other
            // mode leaves them as they were.
            switch (Mode)
            {
                case 0:
                    Background.gameObject.SetActive(false);
                    Border.gameObject.SetActive(false);
                    break;
                case 1:
                    Background.gameObject.SetActive(true);
                    Border.gameObject.SetActive(true);
                    break;
            }
        }

        internal override void RefreshMobile()
        {
            Logo.SetActive(true);

            Background.gameObject.SetActive(false);
            Border.gameObject.SetActive(false);
        }

        internal override void RefreshAlways()
        {
            // When the window was reached from the game screen, Resume replaces Back.
            if (UI.Navigation.Last == Lib.UI.Game)
            {
                Back.SetActive(false);
                Resume.SetActive(true);
            }
            else
            {
                Back.SetActive(true);
                Resume.SetActive(false);
            }
        }

        internal override void RefreshLanguage()
        {
            UnlockName.text = Language.System.Unlock.ToUpper();

            Format.Set(Language.Description.Unlock, "");

            // Each feature label takes the entry at the same index, so
            // Language.Description.Features needs at least as many entries as the Features array.
            for (int i = 0; i < Features.Length; i++)
            {
                Features[i].text = "★ " + Language.Description.Features[i];
            }
            ResumeName.text = Language.System.Resume.ToUpper();
            BackName.text = Language.System.Back.ToUpper();
        }

        public void ButtonUnlock()
        {
            Main.OpenFull();
            // The event is recorded under the key "url_playstore".
            _Analytics.Add("url_playstore");
        }

        public void ButtonResume()
        {
            // On mobile the move goes forward to the game screen and hides the menu canvas. On
            // desktop it goes back with an alpha shift, unlocks navigation, hides the game and
            // tutorial lock overlays, puts the tutorial at sibling index 3, and hides the menu
            // canvas.
            switch (UI.Mode)
            {
                case _Mode.Mobile:
                    UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Game, null, () => { Lib.UI.MenuCanvas.gameObject.SetActive(false); });
                    break;
                case _Mode.Desktop:
                    UI.Navigation.Move(new UIWindow[] { this }, UI._Animation.ShiftAlphaNext, UI.Direction.BACK, new UIWindow[] { Lib.UI.Game },
                        () =>
                        {
                            UI.Navigation.Unlock();
                            Lib.UI.Game.Lock.gameObject.SetActive(false);
                            Lib.UI.Tutorial.Lock.gameObject.SetActive(false);
                            Lib.UI.Tutorial.Transform.SetSiblingIndex(3);
                        },
                        () => { Lib.UI.MenuCanvas.gameObject.SetActive(false); });
                    break;
            }
        }

        public void ButtonBack()
        {
            // Reaches the main menu with the FORWARD direction, not BACK.
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Main);
        }
    }
}
