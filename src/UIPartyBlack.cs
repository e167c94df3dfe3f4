/*
 * Draws the party's black-money panel: rows for black laws and black corruption, a wash action and
 * a rewarded-ad action. Washing spends black money according to a cost that falls as the country's
 * corruption bucket rises; it then adds regular money and corruption and autosaves. Watching an ad
 * grants black money once, and a saved settings flag then keeps the watch button disabled. Focus
 * sets help topic 47 and enlarges this panel's tab.
 */
namespace Politics
{
    using UnityEngine;
    using UnityEngine.UI;
    using System.Linq;

    public class UIPartyBlack : UIElement
    {
        public UIParty Window;

        public Text Name;

        #region Corruption

        public Text CorruptionName;
        public Text CorruptionValue;
        public GameObject CorruptionObject;

        #endregion

        #region Laws

        public Text LawsName;
        public Text LawsValue;
        public GameObject LawsObject;

        #endregion

        #region Wash

        public GameObject WashObject;
        public Button WashButton;
        public Text WashName;
        public Text WashValue;

        #endregion

        #region Watch

        public GameObject WatchObject;
        public Button WatchButton;
        public Text WatchName;

        #endregion

        public Button Button;

        internal override void RefreshStart()
        {
            Refresh();
        }

        internal override void Refresh()
        {
            // The Ad1 settings flag is set after the first rewarded ad and disables the watch
            // button from then on.
            if (Settings.Data.Ad1)
            {
                WatchButton.interactable = false;
            }
            else
            {
                WatchButton.interactable = true;
            }

            #region Laws

            // The laws and corruption rows appear only when their counts are positive, so a count
            // of zero hides the row instead of showing 0.
            if (Window.Party.BlackLaws > 0)
            {
                LawsObject.SetActive(true);
                LawsValue.text = Window.Party.BlackLaws.ToString();
            }
            else
            {
                LawsObject.SetActive(false);
            }

            #endregion

            #region Corruption

            if (Window.Party.BlackCorruption > 0)
            {
                CorruptionObject.SetActive(true);
                CorruptionValue.text = Window.Party.BlackCorruption.ToString();
            }
            else
            {
                CorruptionObject.SetActive(false);
            }

            #endregion

            #region Wash

            // While an active law with ID 124 exists, the wash row is hidden. The cost text and
            // the button state below are still updated.
            if (Instance.Country.LawsActive.Any(x => x.ID == 124))
            {
                WashObject.SetActive(false);
            }
            else
            {
                WashObject.SetActive(true);
            }

            WashValue.text = washCost.ToString();
            // The button is enabled when black money is at least the cost; with a cost of 25,
            // holding exactly 25 is enough.
            WashButton.interactable = Instance.Party.Black >= washCost;

            #endregion
        }

        internal override void RefreshLanguage()
        {
            Name.text = Language.System.Black;
            Name.font = Language.Bold;

            CorruptionName.text = Language.System.Corruption;
            LawsName.text = Language.System.Laws;

            WashName.text = Language.System.Wash;
            WatchName.text = Language.Description.Watch;
        }

        internal override void Focus()
        {
            // Sets the help topic for this panel and enlarges its tab button to the focused width.
            Window.SetHelp(47);

            Button.image.rectTransform.sizeDelta = new Vector3(UIParty.buttonSizeMax, 0, 0);
            Button.image.sprite = Window.Selected;

            // The first focus does the full start; later focuses only refresh.
            if (!RefreshStarted)
                RefreshStart();
            else
                Refresh();
        }

        internal override void Unfocus()
        {
            Button.image.rectTransform.sizeDelta = new Vector3(UIParty.buttonSizeMin, 0, 0);
            Button.image.sprite = Window.Normal;
        }

        public void Wash()
        {
            // The follow-up work is passed to RemoveBlack as a callback: it adds 10 regular money
            // and 2 corruption, refreshes the party and this panel, and autosaves.
            Instance.Party.RemoveBlack(washCost, delegate
            {
                Instance.Party.AddMoney(10);
                Instance.Game.RefreshParty();
                Instance.Country.AddCorruption(2);

                Refresh();

                Instance.Save(Instance._Type.Auto);
            });
        }

        public void Watch()
        {
            // The ad reward of 30 black money and the saved Ad1 flag are applied only inside the
            // callback given to _Ads.Show.
            _Ads.Show("rewardedVideo", delegate
            {
                Instance.Party.AddBlack(30);
                Settings.Data.Ad1 = true;
                Settings.Save();

                Refresh();
            });
        }

        private int washCost
        {
            get
            {
                // The index that _Math.Switch gives for thresholds 20, 40, 60 and 80 picks the
                // cost. Index 0 costs 35, and each higher index costs 5 less, down to 15 at index
                // 4. Any other result also costs 35.
                switch (_Math.Switch(Instance.Country.Corruption, 20, 40, 60, 80))
                {
                    case 0:
                        return 35;

                    case 1:
                        return 30;

                    case 2:
                        return 25;

                    case 3:
                        return 20;

                    case 4:
                        return 15;
                }

                return 35;
            }
        }
    }
}
