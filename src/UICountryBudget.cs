/*
 * Shows a country's budget tab: the overall budget icon, the positive and negative budget parts
 * from laws, difficulty and corruption, the credit amount, a donate button, one row per
 * budget-changing event, and one container per nation bank. The first focus runs RefreshStart,
 * which builds the bank rows and then calls Refresh. Later focuses run only Refresh, which
 * rebuilds the event rows, refreshes each bank row and appends rows for nation banks not yet
 * shown. Donate spends party money through a callback that changes budget, corruption and voters,
 * then refreshes and autosaves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UICountryBudget : UIElement
    {
        public UICountry Window;

        public Image Button;
        public Image Icon;
        public Text Name;

        public Button DonateButton;
        public Text DonateName;
        public Text DonateValue;

        public Text LoansDescription;
        public Text LoansValue;
        public Image LoansImage;

        public UICountryBudgetElement Laws;
        public UICountryBudgetElement Difficulty;
        public UICountryBudgetElement Corruption;

        public UIModel2 Model2;
        public Transform EventDirectory;
        public Transform BankDirectory;

        /// <summary>
        /// Starts null and is first created by RefreshStart; each element sits inside its own
        /// container made by Add.
        /// </summary>
        [NonSerialized] List<UIBankElement> Banks;
        /// <summary>
        /// Event rows built by Refresh, then destroyed and rebuilt on the next Refresh.
        /// </summary>
        [NonSerialized] List<UIModel2> Events;

        internal override void RefreshStart()
        {
            // Null on the first call; the parent container is destroyed rather than the element,
            // because Add gives each element its own container.
            if (Banks != null)
            {
                foreach (UIBankElement element in Banks)
                {
                    Destroy(element.transform.parent.gameObject);
                }
            }
            Banks = new List<UIBankElement>();

            // For each nation-type bank, an existing credit with the same ID in
            // Window.Country.Credits is shown if there is one; otherwise the bank data is wrapped
            // in a new _Bank.
            foreach (_BankData bankData in Instance.Country.Banks.Where(x => x.Type == _BankData._Type.Nation))
            {
                if (Window.Country.Credits.Any(x => x.ID == bankData.ID))
                {
                    Add(Window.Country.Credits.Find(x => x.ID == bankData.ID));
                }
                else
                {
                    Add(new _Bank(bankData));
                }
            }

            // Refresh must cope with Banks already filled here, since its bank loop only adds IDs
            // that have no row yet.
            Refresh();
        }
        internal override void Refresh()
        {
            Icon.sprite = _Icon.Budget(Window.Country.Budget);

            // Laws has separate positive and negative totals, so both groups can show at once; the
            // negative one is shown as a magnitude.
            if (Window.Country.BudgetLawsPositive > 0)
            {
                Laws.Positive.SetActive(true);
                Laws.BudgetValue.text = Window.Country.BudgetLawsPositive.ToString();
            }
            else
            {
                Laws.Positive.SetActive(false);
            }

            if (Window.Country.BudgetLawsNegative < 0)
            {
                Laws.Negative.SetActive(true);
                Laws.BudgetNegativeValue.text = Mathf.Abs(Window.Country.BudgetLawsNegative).ToString();
            }
            else
            {
                Laws.Negative.SetActive(false);
            }

            // Difficulty and corruption use one signed value, so at most one group is active and
            // zero hides both; e.g. BudgetCorruption = -3 hides Positive and shows "3" under
            // Negative.
            if (Window.Country.BudgetDifficulty > 0)
            {
                Difficulty.Positive.SetActive(true);
                Difficulty.BudgetValue.text = Window.Country.BudgetDifficulty.ToString();
            }
            else
            {
                Difficulty.Positive.SetActive(false);
            }

            if (Window.Country.BudgetDifficulty < 0)
            {
                Difficulty.Negative.SetActive(true);
                Difficulty.BudgetNegativeValue.text = Mathf.Abs(Window.Country.BudgetDifficulty).ToString();
            }
            else
            {
                Difficulty.Negative.SetActive(false);
            }

            if (Window.Country.BudgetCorruption > 0)
            {
                Corruption.Positive.SetActive(true);
                Corruption.BudgetValue.text = Window.Country.BudgetCorruption.ToString();
            }
            else
            {
                Corruption.Positive.SetActive(false);
            }

            if (Window.Country.BudgetCorruption < 0)
            {
                Corruption.Negative.SetActive(true);
                Corruption.BudgetNegativeValue.text = Mathf.Abs(Window.Country.BudgetCorruption).ToString();
            }
            else
            {
                Corruption.Negative.SetActive(false);
            }

            // Zero credit clears the text and hides the image; any other value shows its
            // magnitude, e.g. -50 shows "50".
            if (Window.Country.BudgetCredit == 0)
            {
                LoansValue.text = "";
                LoansImage.enabled = false;
            }
            else
            {
                LoansValue.text = Mathf.Abs(Window.Country.BudgetCredit).ToString();
                LoansImage.enabled = true;
            }

            // The fixed cost of 30 matches the amount Donate removes, so the button is only usable
            // when the party can pay it.
            DonateButton.interactable = Instance.Party.Money >= 30;
            DonateValue.text = 30.ToString();

            if (Events != null)
            {
                foreach(UIModel2 item in Events)
                {
                    Destroy(item.gameObject);
                }
            }
            Events = new List<UIModel2>();
            // Only events with a nonzero budget effect get a row.
            foreach (_Event ev in Window.Country.Events.FindAll(x=>x.budget != 0))
            {
                UIModel2 element = Instantiate(Model2, EventDirectory, false);
                // A new row is the last child, so index childCount - 3 moves it in front of the
                // two children that were last before it, keeping them at the end.
                element.transform.SetSiblingIndex(EventDirectory.childCount - 3);
                element.Image.sprite = UI.Sprite(16, 1);
                element.Name.text = Language.Events[ev.ID].Name;
                // The text shows the magnitude while the signed value goes to _Icon.Budget to
                // choose the icon.
                element.Value.text = Mathf.Abs(ev.budget).ToString();
                element.Icon.sprite = _Icon.Budget(ev.budget);
                Events.Add(element);
            }

            // Existing bank rows update themselves before any missing banks are appended.
            foreach (UIBankElement item in Banks)
            {
                item.Refresh();
            }

            // Rows are keyed by Bank.ID, so a nation bank that appeared after RefreshStart gets a
            // row here and one already shown is not duplicated.
            foreach (_BankData bankData in Instance.Country.Banks.Where(x => x.Type == _BankData._Type.Nation))
            {
                if (!Banks.Any(x => x.Bank.ID == bankData.ID))
                {
                    Add(new _Bank(bankData));
                }
            }
            // The bank section is hidden when there are no bank rows.
            if (Banks.Count > 0)
            {
                BankDirectory.gameObject.SetActive(true);
            }
            else
            {
                BankDirectory.gameObject.SetActive(false);
            }
        }
        internal override void RefreshLanguage()
        {
            Name.text = Language.System.Budget;
            Name.font = Language.Bold;
            Laws.Name.text = Language.System.Laws;
            Difficulty.Name.text = Language.System.Difficulty;
            Corruption.Name.text = Language.System.Corruption;
            LoansDescription.text = Language.System.Loans;
            DonateName.text = Language.System.Donate;
            // Banks is null until RefreshStart has run, so a language change before the first
            // focus skips the bank rows.
            if (Banks != null)
            {
                foreach (UIBankElement item in Banks)
                {
                    item.RefreshLanguage();
                }
            }
        }

        /// <summary>
        /// Wraps each bank in a fresh Container under BankDirectory and places a BankElement inside
        /// it; Mode and Bank are set before RefreshStart so the element draws with them. Banks must
        /// already exist, so this only works after RefreshStart created the list.
        /// </summary>
        internal void Add(_Bank bank)
        {
            UIContainer container = Instantiate(Lib.Prefab.Container, BankDirectory, false).GetComponent<UIContainer>();
            container.Icon.sprite = UI.Sprite(16, 3);

            UIBankElement element = Instantiate(Lib.Prefab.BankElement, container.transform, false).GetComponent<UIBankElement>();
            element.Mode = 1;
            element.Bank = bank;
            element.RefreshStart();

            Banks.Add(element);
        }

        /// <summary>
        /// The selected tab button widens from 80 to 95 and takes the selected sprite; Unfocus
        /// restores both. The first focus builds through RefreshStart, later ones through Refresh.
        /// </summary>
        internal override void Focus()
        {
            Window.SetHelp(14);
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

        public void Donate()
        {
            // Every effect sits inside the callback given to RemoveMoney along with the same cost
            // of 30: budget +10, country refresh, corruption -1.
            Instance.Party.RemoveMoney(30, () =>
            {
                Instance.Country.AddBudget(10);
                Instance.Game.RefreshCountry();

                Instance.Country.RemoveCorruption(1);
                // A party that holds the presidency, or ranks first by lawmakers or by voters,
                // gains a random 0 to 0.2 voters; any other party gains 0 to 0.4.
                if (Instance.Party.President == Instance.Country.Parliament.Government.President ||
                   Instance.Country.RankPartiesLawmakers[0] == Instance.Party ||
                   Instance.Country.RankPartiesVoters[0] == Instance.Party)
                {
                    Instance.Party.AddVoters(_Random.Range(0f, 0.2f));
                }
                else
                {
                    Instance.Party.AddVoters(_Random.Range(0f, 0.4f));
                }

                // The tab is redrawn with the new values before the automatic save.
                Refresh();
                Instance.Save(Instance._Type.Auto);
            });
        }
    }
}
