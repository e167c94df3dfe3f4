/*
 * Main menu window: on start it shows Main.Version, on each refresh the load button is enabled
 * only while Instance.Saves holds a save, and on a language change the six labels are rewritten in
 * upper case. Every button handler moves forward through UI.Navigation.Move to one window from
 * Lib.UI; only the settings button picks its target by UI.Mode and hands that window a way back.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    /// <summary>
    /// Main menu. On desktop UI.SetMode moves Version and LanguageButton into the desktop frame and
    /// hides AchievementsButton (the system window shows its own); each opened window returns here.
    /// </summary>
    public class UIMain : UIWindow
    {
        public Text Version;
        public GameObject LanguageButton;
        public GameObject AchievementsButton;
        public Button LoadgameButton;

        public Text NewgameName;
        public Text LoadgameName;
        public Text SettingsName;
        public Text CreditsName;
        public Text StatisticsName;
        public Text EditorName;


        internal override void RefreshStart()
        {
            Version.text = Main.Version;
        }

        internal override void RefreshAlways()
        {
            // Also called when the saves have been read (Instance.Load), so loading is offered
            // only once there is a save.
            LoadgameButton.interactable = Instance.Saves.Count > 0;
        }

        /// <summary>
        /// Each label comes from Language.System, and ToUpper uses the casing rules of the current
        /// culture.
        /// </summary>
        internal override void RefreshLanguage()
        {
            NewgameName.text = Language.System.NewGame.ToUpper();
            LoadgameName.text = Language.System.LoadGame.ToUpper();
            SettingsName.text = Language.System.Settings.ToUpper();
            CreditsName.text = Language.System.Credits.ToUpper();
            StatisticsName.text = Language.System.Statistics.ToUpper();
            EditorName.text = Language.System.Mods.ToUpper();
        }


        /// <summary>
        /// Each handler passes this window as the one being left, so the move starts from the main
        /// menu; UINewgame.Back later moves back to Lib.UI.Main.
        /// </summary>
        public void ButtonNewgame()
        {
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Newgame);
        }

        public void ButtonLoadgame()
        {
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Loadgame);
        }

        /// <summary>
        /// Mobile and desktop use different settings windows, and the callback sets that window's
        /// BackWindow to this menu so its back button returns here. In any other mode the switch
        /// matches nothing and the click does nothing.
        /// </summary>
        public void ButtonSettings()
        {
            switch (UI.Mode)
            {
                case _Mode.Mobile:
                    UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Settings, () => { Lib.UI.Settings.BackWindow = this; });
                    break;
                case _Mode.Desktop:
                    UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.SettingsDesktop, () => { Lib.UI.SettingsDesktop.BackWindow = this; });
                    break;
            }
        }

        public void ButtonCredits()
        {
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Credits);
        }

        public void ButtonStatistics()
        {
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Statistics);
        }

        public void ButtonAchievements()
        {
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Achievements);
        }

        public void ButtonLanguages()
        {
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Languages);
        }

        public void ButtonEditor()
        {
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Editor);
        }
    }
}
