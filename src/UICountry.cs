/*
 * Country panel that shows one of several sections (main, constitution, laws, happiness,
 * population, budget, research, events) at a time as current. RefreshStart binds the current
 * country and opens Main. RefreshAlways updates the status icons and refreshes the shown section,
 * and Open switches between sections. A section can show the help button through SetHelp and hide
 * it through ResetHelp.
 */
using UnityEngine.UI;
using UnityEngine;

namespace Politics
{
    public class UICountry : UIWindow
    {
        [System.NonSerialized]
        internal _Country Country;
        public Image Flag;
        public Image BudgetIcon;
        public Image HappinessIcon;
        public Sprite Normal;
        public Sprite Selected;
        [System.NonSerialized]
        internal UIElement current;
        public UICountryMain Main;
        public UICountryConstitution Constitution;
        public UICountryLaws Laws;
        public UICountryHappiness Happiness;
        public UICountryPopulation Population;
        public UICountryBudget Budget;
        public UICountryResearch Research;
        public UICountryEvents Events;
        public Button HelpButton;
        internal int helpID;
        internal override Vector2 OriginPosition
        {
            get
            {
                // Default position is 20% of the screen width and 55% of the screen height.
                return new Vector2(UI.width * 0.2f, UI.height * 0.55f);
            }
        }
        internal override void RefreshStart()
        {
            Country = Instance.Country;
            Flag.sprite = Country.Data.Flag;
            Main.RefreshStart();
            // Opening Main here makes sure current is set before RefreshAlways uses it.
            Open(Main);
        }
        internal override void RefreshAlways()
        {
            Events.Button.interactable = Country.Events.Count > 0;
            // The budget icon has two states, zero or above versus below zero. The happiness icon
            // has three: zero, positive and negative.
            BudgetIcon.sprite = Country.Budget >= 0 ? UI.Sprite(1, 0) : UI.Sprite(1, 1);
            if (Country.Happiness == 0)
            {
                HappinessIcon.sprite = UI.Sprite(2, 1);
            }
            else
            {
                HappinessIcon.sprite = Country.Happiness > 0 ? UI.Sprite(2, 0) : UI.Sprite(2, 2);
            }
            current.Refresh();
            current.RefreshLanguage();
            current.RefreshFonts();
        }
        internal override void RefreshLanguage()
        {
            Main.RefreshLanguage();
            Constitution.RefreshLanguage();
            Laws.RefreshLanguage();
            Happiness.RefreshLanguage();
            Population.RefreshLanguage();
            Budget.RefreshLanguage();
            Research.RefreshLanguage();
            Events.RefreshLanguage();
        }
        internal override void RefreshUI()
        {
            // Puts the window back at its origin, replacing any saved position.
            SavedPosition = OriginPosition;
        }
        public void Open(UIElement element)
        {
            // Switching is blocked while child windows are open, and reopening the section already
            // shown does nothing.
            if (Windows.Count > 0)
            {
                return;
            }
            if (current == element)
            {
                return;
            }
            // Unity's bool conversion makes this false when no section is shown yet or the shown
            // one was destroyed.
            if (current)
            {
                current.Unfocus();
                current.gameObject.SetActive(false);
            }
            current = element;
            current.Focus();
            current.gameObject.SetActive(true);
            OnClickDown();
        }
        internal void SetHelp(int id)
        {
            HelpButton.gameObject.SetActive(true);
            helpID = id;
        }
        internal void ResetHelp()
        {
            HelpButton.gameObject.SetActive(false);
        }
        public void Help()
        {
            _Tutorial.Open(helpID, _Tutorial._Type.Information , _Tutorial._Option.Normal, this);
        }
    }
}
