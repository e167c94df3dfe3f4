/*
 * Runs a tabbed settings window with four sub-panels (general, video, audio and controls), each
 * paired with a tab button. Each tab handler plays a click sound and passes its panel to Set. Set
 * hides all four panels, re-enables all four buttons, refreshes and shows the chosen panel, then
 * disables that panel's button. RefreshStart opens the General tab. BackWindow is assigned from
 * outside; it sets the navigation offset and is the window that Back returns to.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UISettingsDesktop : UIWindow
    {
        public GameObject Description;
        public Text DescriptionName;

        public Text GeneralName;
        public Text AudioName;
        public Text VideoName;
        public Text ControlsName;

        public UIGeneral General;
        public Button GeneralButton;
        public UIVideo Video;
        public Button VideoButton;
        public UIAudio Audio;
        public Button AudioButton;
        public UIControls Controls;
        public Button ControlsButton;

        public RectTransform Vertical;

        /// <summary>
        /// Internal, so another window assigns it before this one opens. RefreshAlways tests its
        /// type and Back navigates to it.
        /// </summary>
        internal UIWindow BackWindow;
        public Text BackName;

        internal override void RefreshStart()
        {
            Set(General);
        }

        internal override void RefreshAlways()
        {
            // Opened from the main menu, the navigation offset moves down by 100 units; from any
            // other window it stays at zero.
            if (BackWindow is UIMain)
            {
                OffsetNavigation = new Vector2(0, -100);
            }
            else
            {
                OffsetNavigation = new Vector2(0, 0);
            }
        }

        internal override void RefreshLanguage()
        {
            DescriptionName.text = Language.System.Settings;

            GeneralName.text = Language.System.General.ToUpper();
            AudioName.text = Language.System.Audio.ToUpper();
            VideoName.text = Language.System.Video.ToUpper();
            ControlsName.text = Language.System.Controls.ToUpper();

            BackName.text = Language.System.Back.ToUpper();

            // The hidden panels are translated as well, so a later tab switch shows text in the
            // current language.
            General.RefreshLanguage();
            Video.RefreshLanguage();
            Audio.RefreshLanguage();
            Controls.RefreshLanguage();
        }

        void Set(UIWindow panel)
        {
            // Everything is reset first, so after Set returns only the chosen panel is visible and
            // only its button is disabled.
            General.gameObject.SetActive(false);
            GeneralButton.interactable = true;
            Video.gameObject.SetActive(false);
            VideoButton.interactable = true;
            Audio.gameObject.SetActive(false);
            AudioButton.interactable = true;
            Controls.gameObject.SetActive(false);
            ControlsButton.interactable = true;

            // The panel reloads its values before it becomes visible, so it never shows stale
            // settings.
            panel.RefreshAlways();
            panel.gameObject.SetActive(true);

            // The button of the open tab is disabled so that clicking it again does nothing. A
            // panel outside these four types is still shown, but no button is disabled for it.
            if (panel is UIGeneral)
            {
                GeneralButton.interactable = false;
            }
            else
                if (panel is UIVideo)
            {
                VideoButton.interactable = false;
            }
            else
                if (panel is UIAudio)
            {
                AudioButton.interactable = false;
            }
            else
                if (panel is UIControls)
            {
                ControlsButton.interactable = false;
            }

            // This runs on every tab switch, including when Controls itself is the tab being
            // opened, and it runs again in Back.
            Controls.StopInput();
        }

        /// <summary>
        /// Opens the General panel.
        /// </summary>
        public void ButtonGame()
        {
            Politics.Audio.Play(Lib.Audio.Click, Lib.Audio.Menu);
            Set(General);
        }

        public void ButtonVideo()
        {
            Politics.Audio.Play(Lib.Audio.Click, Lib.Audio.Menu);
            Set(Video);
        }

        public void ButtonAudio()
        {
            Politics.Audio.Play(Lib.Audio.Click, Lib.Audio.Menu);
            Set(Audio);
        }

        public void ButtonControls()
        {
            Politics.Audio.Play(Lib.Audio.Click, Lib.Audio.Menu);
            Set(Controls);
        }

        public void ButtonGamepad()
        {

        }

        public void Back()
        {
            UI.Navigation.Move(this, UI.Direction.BACK, BackWindow);
            Controls.StopInput();
        }
    }
}
