/*
 * Shows the achievements window. Each RefreshAlways destroys the rows spawned last time and
 * instantiates one row per entry in Statistics.Data.Achievements under Directory, choosing the
 * completed or plain icon and the localized name and description by the same index.
 * RefreshLanguage writes the heading with the completed and uncompleted counters. The desktop and
 * mobile refreshes show or hide the background and border, and Back returns to the previous screen
 * on desktop when one is known, or to the main screen otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIAchievements : UIWindow
    {
        //assign
        public Text Description;
        public Text BackName;
        public UIAchievementsElement Element;
        public RectTransform Directory;
        /// <summary>
        /// Rows spawned by the last RefreshAlways, kept so the next call can destroy them first;
        /// null until the first call.
        /// </summary>
        internal List<UIAchievementsElement> Elements;

        internal override void RefreshStart()
        {

        }
        internal override void RefreshAlways()
        {
            //first reset and remove previous element
            if (Elements != null)
                foreach (UIAchievementsElement element in Elements)
                    Destroy(element.gameObject);
            // Cleared after destroying, so the list holds only this pass's rows; skipping the
            // destroy would stack duplicate rows under Directory on every refresh.
            Elements = new List<UIAchievementsElement>();

            //create template
            for (int i = 0; i < Statistics.Data.Achievements.Count; i++)
            {
                // The icon arrays are indexed by the same i as the achievements, so each array
                // needs at least as many sprites as there are achievements.
                UIAchievementsElement element = Instantiate(Element, Directory, false);

                //complete - uncompleted
                if (Statistics.Data.Achievements[i].Completed)
                    element.Icon.sprite = Lib.Sprite.AchievementsComplete[i];
                else
                    element.Icon.sprite = Lib.Sprite.Achievements[i];

                //language
                element.Name.text = Language.Achievements[i + 1].Elements[0];
                // Language entries are offset by one: achievement 0 reads entry 1, with
                // Elements[0] as the name and Elements[1] as the description.
                element.Description.text = Language.Achievements[i + 1].Elements[1];
                Elements.Add(element);
            }

        }
        internal override void RefreshDesktop()
        {
            //only desktop
            Background.gameObject.SetActive(true);
            Border.gameObject.SetActive(true);
        }
        internal override void RefreshMobile()
        {
            //only mobile
            Background.gameObject.SetActive(false);
            Border.gameObject.SetActive(false);
        }
        internal override void RefreshLanguage()
        {
            // Prints both counters as they stand, e.g. CompletedNumber 3 and UncompletedNumber 7
            // give "(3/7)".
            Description.text = Language.System.Achievements + " (" + _Achievement.CompletedNumber + "/" + _Achievement.UncompletedNumber + ")";
            BackName.text = Language.System.Back.ToUpper();
        }
        public void ButtonHelp()
        {
            _Tutorial.Open(57, _Tutorial._Type.Information, _Tutorial._Option.Normal, this);
        }
        public void Back()
        {
            // Any mode other than Mobile or Desktop leaves the window where it is.
            switch (UI.Mode)
            {
                //mobile
                case _Mode.Mobile:
                    UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Main);
                    break;

                //desktop
                case _Mode.Desktop:
                    if (UI.Navigation.Last != null)
                        UI.Navigation.Move(this, UI.Direction.BACK, UI.Navigation.Last);
                    else
                        UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Main);
                    break;
            }
        }
    }
}
