/*
 * Draws the party window's main summary: the party's name, icon and founding year, member and
 * lawmaker counts, popularity, average age, best vote share, election and interview counts, and
 * the ranked ideologies. RefreshStart also gives the party a founding Time the first time it is
 * needed and then calls Refresh for the figures that can change. Focus clears the help button and
 * enlarges this panel's tab.
 */
namespace Politics
{
    using UnityEngine;
    using UnityEngine.UI;

    public class UIPartyMain : UIElement
    {
        public UIParty Window;

        public Text PartyName;
        public Image PartyIcon;

        /// <summary>
        /// The tab button's image, resized and given a new sprite by Focus and Unfocus.
        /// </summary>
        public Image Button;

        public Text membersName, membersValue;
        public Image membersIcon;

        public Text lawmakersName, lawmakersValue;
        public Image lawmakersIcon;

        public Text popularityName, popularityValue;

        public Text electionsName, electionsValue;
        public Image electionsIcon;

        public Text interviewsName, interviewsValue;
        public Image interviewsIcon;

        public Text ideologyName;
        public Text[] ideologyValues;
        public Outline[] ideologyOutline;
        public Image[] ideologyIcon;

        public Text maxPercentageName;
        public Text maxPercentageValue;

        public Text averageAgeName;
        public Text averageAgeValue;

        public Text FoundedName;
        public Text FoundedValue;

        internal override void RefreshStart()
        {
            PartyName.text = Window.Party.Fullname;
            PartyIcon.sprite = Window.Party.ColorData.Party;

            #region Time
            // A party without Time gets it here once: normal parties copy it from their data,
            // custom and random parties start this year with size 1, and the result is saved.
            if (Window.Party.Time == null)
            {
                switch (Window.Party.Type)
                {
                    case _Party._Type.Real:

                        Window.Party.Time = Window.Party.Data.Time.DeepCloneSerialization();
                        Window.Party.Size = Window.Party.Data.Size;

                        break;

                    case _Party._Type.Custom:
                    case _Party._Type.Random:

                        Window.Party.Time = new _Time(Engine.currentYear);
                        Window.Party.Size = 1;

                        break;
                }

                Settings.Save();
            }

            // All three handled types show the start year; a party of any other type leaves the
            // text as it was.
            switch (Window.Party.Type)
            {
                case _Party._Type.Real:

                    FoundedValue.text = Window.Party.Time.startYear.ToString();

                    break;

                case _Party._Type.Custom:
                case _Party._Type.Random:

                    FoundedValue.text = Window.Party.Time.startYear.ToString();

                    break;
            }
            #endregion

            Refresh();
        }

        internal override void Refresh()
        {
            #region Members

            // A count of zero shows "-" and hides the icon instead of showing 0.
            if (Window.Party.Activists.Count > 0)
            {
                membersValue.text = Window.Party.Activists.Count.ToString();
                membersIcon.gameObject.SetActive(true);
                membersIcon.sprite = Window.Party.ColorData.Man;
            }
            else
            {
                membersValue.text = "-";
                membersIcon.gameObject.SetActive(false);
            }

            #endregion

            #region Lawmakers

            if (Window.Party.Lawmakers.Count > 0)
            {
                lawmakersValue.text = Window.Party.Lawmakers.Count.ToString();
                lawmakersIcon.gameObject.SetActive(true);
                lawmakersIcon.sprite = Window.Party.ColorData.ManLawmaker;
            }
            else
            {
                lawmakersValue.text = "-";
                lawmakersIcon.gameObject.SetActive(false);
            }

            #endregion 

            // F1 gives one decimal place, so 12.345 displays as 12.3 (the decimal separator
            // follows the current culture).
            popularityValue.text = Window.Party.Popularity.ToString("F1");

            #region Age
            averageAgeValue.text = Window.Party.Age.ToString("F1");
            #endregion

            #region MaxPercentage
            maxPercentageValue.text = Window.Party.Stats.percentageMax.ToString("F1");
            #endregion

            #region Elections
            // Zero elections or interviews show "-" and hide the icon, matching the member rows.
            if (Window.Party.Stats.elections != 0)
            {
                electionsIcon.gameObject.SetActive(true);
                electionsValue.text = Window.Party.Stats.elections.ToString();
            }
            else
            {
                electionsIcon.gameObject.SetActive(false);
                electionsValue.text = "-";
            }
            #endregion

            #region Interviews
            if (Window.Party.Stats.interviews != 0)
            {
                interviewsIcon.gameObject.SetActive(true);
                interviewsValue.text = Window.Party.Stats.interviews.ToString();
            }
            else
            {
                interviewsIcon.gameObject.SetActive(false);
                interviewsValue.text = "-";
            }
            #endregion

            #region Ideologies
            // Fills one slot per ranked ideology; the three UI arrays need at least that many
            // entries, and any extra slots are left unchanged.
            int count = Window.Party.RankIdeologies.Count;
            for (int i = 0; i < count; i++)
            {
                if (Window.Party.RankIdeologies[i].Number < 0)
                {
                    ideologyValues[i].text = Window.Party.RankIdeologies[i].Number.ToString();
                    ideologyOutline[i].effectColor = UI.ColorNormalOutline;
                }
                else
                {
                    ideologyValues[i].text = Window.Party.RankIdeologies[i].Number.ToString();
                    ideologyOutline[i].effectColor = UI.ColorNormalOutline;
                }

                ideologyIcon[i].sprite = Window.Party.RankIdeologies[i].Data.Sprite;
            }
            #endregion
        }

        internal override void RefreshLanguage()
        {
            membersName.text = Language.System.Members;
            lawmakersName.text = Language.System.Lawmakers;
            popularityName.text = Language.System.Popularity;
            averageAgeName.text = Language.Description.AverageAge;
            maxPercentageName.text = Language.Description.MostVoters;
            FoundedName.text = Language.System.Founded;
            interviewsName.text = Language.System.Interviews;
            electionsName.text = Language.System.Elections;
            ideologyName.text = Language.System.Ideology;

            PartyName.font = Language.Bold;
        }

        internal override void Focus()
        {
            // The main panel has no help topic, so focusing it hides the help button.
            Window.ResetHelp();

            Button.rectTransform.sizeDelta = new Vector3(UIParty.buttonSizeMax, 0, 0);
            Button.sprite = Window.Selected;

            // The first focus runs the full start, including the founding-time setup; later
            // focuses only refresh the figures.
            if (!RefreshStarted)
                RefreshStart();
            else
                Refresh();
        }

        internal override void Unfocus()
        {
            Button.rectTransform.sizeDelta = new Vector3(UIParty.buttonSizeMin, 0, 0);
            Button.sprite = Window.Normal;
        }
    }
}
