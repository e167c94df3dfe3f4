/*
 * Fills the country overview tab from Window.Country: population split into adults and children
 * with percentages, counts of parties, laws and researches, corruption, democracy, life
 * expectancy, the president and region text. RefreshStart sets the territory sprite, founding year
 * and region value from Country.Data, then calls Refresh, which updates the other figures on every
 * focus. Focusing this tab resets the window's help instead of selecting a help entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UICountryMain : UIElement
    {
        public UICountry Window;

        public Image Territory;
        public Text Name;
        public Image Button;
        public Text PopulationName;
        public Text PopulationValue;
        public Text AdultsName;
        public Text AdultsValue;
        public Text AdultsPercentage;
        public Text ChildrenName;
        public Text ChildrenValue;
        public Text ChildrenPercentage;
        public Text PartiesName;
        public Text PartiesValue;
        public Text LawsName;
        public Text LawsValue;
        public Text ResearchesName;
        public Text ResearchesValue;
        public Text CorruptionName;
        public Text CorruptionValue;
        public Text DemocracyName;
        public Text DemocracyValue;
        public Text LifeExpectancyName;
        public Text LifeExpectancyValue;
        public Text PresidentName;
        public Image PresidentIcon;
        public Text PresidentValue;
        public Text RegionsName;
        public Text RegionsValue;

        public Text FoundedName;
        public Text FoundedValue;

        internal override void RefreshStart()
        {
            // These values come from Country.Data and are set only when the tab is first built,
            // not on later refreshes.
            Territory.sprite = Window.Country.Data.Territory;
            FoundedValue.text = Window.Country.Data.Year.ToString();
            RegionsValue.text = Window.Country.Data.Region.ToString();

            Refresh();
        }
        internal override void Refresh()
        {
            Name.text = Language.Countries[Window.Country.ID];
            // "N0" adds group separators with no decimals; the percentages use "F1" with a leading
            // space, e.g. 62.345 shows " 62.3%".
            AdultsValue.text = Window.Country.Adults.Count.ToString("N0");
            AdultsPercentage.text = " " + Window.Country.AdultsPercentage.ToString("F1") + "%";
            ChildrenValue.text = Window.Country.Children.Count.ToString("N0");
            ChildrenPercentage.text = " " + Window.Country.ChildrenPercentage.ToString("F1") + "%";
            PopulationValue.text = Window.Country.Population.ToString("N0");
            PartiesValue.text = Window.Country.PartiesActive.Count.ToString();
            LawsValue.text = Window.Country.Ordinary.Count.ToString();
            // Shows one less than the number of entries in Researches, e.g. five entries display
            // "4".
            ResearchesValue.text = (Window.Country.Researches.Count - 1).ToString();
            // "F0" rounds corruption to a whole number.
            CorruptionValue.text = Window.Country.Corruption.ToString("F0");
            DemocracyValue.text = Window.Country.Democracy.ToString();
            LifeExpectancyValue.text = Window.Country.LifeExpectancy.ToString("F1");
            // With no president, the icon is hidden and the name cleared instead of showing stale
            // data.
            if (Window.Country.Parliament.Government.President != null)
            {
                PresidentIcon.gameObject.SetActive(true);
                PresidentIcon.sprite = Window.Country.Parliament.Government.President.Sprite;
                PresidentValue.text = Window.Country.Parliament.Government.President.Name;
            }
            else
            {
                PresidentIcon.gameObject.SetActive(false);
                PresidentValue.text = "";
            }
            // These labels are fetched per country ID on each Refresh, unlike the fixed labels set
            // in RefreshLanguage.
            RegionsName.text = Language.GetRegion(Window.Country.ID);
            PresidentName.text = Language.GetPresident(Window.Country.ID);
        }
        internal override void RefreshLanguage()
        {
            PopulationName.text = Language.System.Population;
            AdultsName.text = Language.System.Adults;
            ChildrenName.text = Language.System.Children;
            PartiesName.text = Language.System.Parties;
            LawsName.text = Language.System.Laws;
            ResearchesName.text = Language.System.Researches;
            CorruptionName.text = Language.System.Corruption;
            DemocracyName.text = Language.System.Democracy;
            LifeExpectancyName.text = Language.System.LifeExpectancy;
            FoundedName.text = Language.System.Founded;
        }
        internal override void Focus()
        {
            Window.ResetHelp();
            Button.rectTransform.sizeDelta = new Vector3(95, 0, 0);
            Button.sprite = Window.Selected;
            if (!RefreshStarted)
            {
                RefreshStart();
            }
            else
            {
                Refresh();
            }
        }
        internal override void Unfocus()
        {
            Button.rectTransform.sizeDelta = new Vector3(80, 0, 0);
            Button.sprite = Window.Normal;
        }
    }
}
