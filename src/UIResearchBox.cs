/*
 * Shows a research as a compact list entry: its name, a parameter icon when it has one, and one
 * extra field chosen by Mode. RefreshStart fills these and calls RefreshLanguage for the name.
 * RefreshReset puts Mode back to 0 and hides whichever extra fields are active. Open shows a
 * UIResearch window for this research, but only when the parent window has no other window open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIResearchBox : UIElement
    {
        [NonSerialized]
        internal _Research Research;
        /// <summary>
        /// 0 shows the date the research was completed, 1 its total time, and 2 its progress as
        /// Progress/Time. Any other value shows no extra field.
        /// </summary>
        [NonSerialized]
        internal int Mode;
        public Image Icon;
        public Text Name;
        public GameObject Date;
        public Text DateValue;
        public Image Happiness;
        public GameObject Percentage;
        public Text PercentageValue;
        public GameObject Time;
        public Text TimeValue;

        internal override void RefreshStart()
        {
            if (Research.Data.Parameter)
            {
                Happiness.enabled = true;
                Happiness.sprite = Research.Data.Parameter.Sprite;
            }
            else
            {
                Happiness.enabled = false;
            }
            // Each case only switches its own field on and relies on RefreshReset having hidden
            // the others. For example, Mode 2 with Progress 3 and Time 10 shows "3/10".
            switch (Mode)
            {
                case 0:
                    // As in UIResearch, a date appears only for turns above 1.
                    if (Research.TurnResearched > 1)
                    {
                        Date.SetActive(true);
                        _Week week = Instance.Country.Calendar.GetWeek(Research.TurnResearched);
                        DateValue.text = week.ID + "." + week.Year.Date;
                    }
                    break;
                case 1:
                    Time.SetActive(true);
                    TimeValue.text = Research.Time.ToString();
                    break;
                case 2:
                    Percentage.SetActive(true);
                    PercentageValue.text = Research.Progress + "/" + Research.Time;
                    break;
            }
            RefreshLanguage();
        }

        /// <summary>
        /// Mode returns to 0 here, so a caller wanting the time or progress view must set Mode
        /// again before the next RefreshStart. Only fields currently active are hidden, and their
        /// text cleared.
        /// </summary>
        internal override void RefreshReset()
        {
            Mode = 0;
            if (Date.activeSelf)
            {
                Date.SetActive(false);
                DateValue.text = "";
            }
            if (Time.activeSelf)
            {
                Time.SetActive(false);
            }
            if (Percentage.activeSelf)
            {
                Percentage.SetActive(false);
                PercentageValue.text = "";
            }
        }

        internal override void RefreshLanguage()
        {
            Name.text = Language.Researches[Research.ID];
        }

        public void Open()
        {
            // Opening is refused whenever the parent window already has an open window.
            if (Window.Windows.Count > 0)
            {
                return;
            }
            UIResearch window = Instantiate(Lib.Prefab.Research, Window.Transform, false);
            window.Research = Research;
            window.openEnd = new Vector2(0f, 40f);
            window.Open(Window);
        }
    }
}
