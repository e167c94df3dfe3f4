using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    /// <summary>
    /// Party picker of the setup windows: Mode 0 picks for Standard, any other value for Advanced.
    /// Lists the parties of the chosen country and the custom parties (valid in every country);
    /// new custom parties and edits of the chosen party go through UIPartySettings.
    /// </summary>
    public class UIParties : UIWindow
    {
        internal List<_Party> Parties;
        internal List<UIPartyBox> Elements;
        internal List<UIPartyBox> CustomElements;

        public Text Description;
        public RectTransform Directory;
        public Text CustomDescription;
        public RectTransform CustomDirectory;
        public Text EditName;
        public Text BackName;

        // Standard and Advanced share the country (UICountriesElement sets both).
        Instance._Data Data { get { return Mode == 0 ? Settings.Data.Standard : Settings.Data.Advanced; } }
        UIWindow BackWindow { get { return Mode == 0 ? (UIWindow)Lib.UI.Standard : Lib.UI.Advanced; } }


        internal override void RefreshStart()
        {
            RefreshCountryParties();
            RefreshCustomParties();
        }

        internal override void RefreshDesktop()
        {
            Background.gameObject.SetActive(true);
            Border.gameObject.SetActive(true);
        }

        internal override void RefreshMobile()
        {
            Background.gameObject.SetActive(false);
            Border.gameObject.SetActive(false);
        }

        internal override void RefreshLanguage()
        {
            Description.text = Language.Description.SelectParty;
            CustomDescription.text = Language.Description.CustomParties;
            EditName.text = Language.Description.CustomizeParty.ToUpper();
            BackName.text = Language.System.Back.ToUpper();

            // Party names depend on the language.
            foreach (UIPartyBox p in Elements.Concat(CustomElements))
            {
                p.RefreshStart();
            }
        }

        /// <summary>
        /// Also called before the window was ever opened (a country chosen first), so it builds
        /// the list on its own.
        /// </summary>
        internal void RefreshCountryParties()
        {
            if (Elements != null)
            {
                foreach (UIPartyBox p in Elements)
                {
                    Destroy(p.gameObject);
                }
            }

            Elements = new List<UIPartyBox>();
            Parties = Politics.Parties.Data.Parties.FindAll(x => x.Data.Country.ID == Data.CountryID);

            foreach (_Party party in Parties)
            {
                Elements.Add(Create(party, Directory));
            }
        }

        internal void RefreshCustomParties()
        {
            if (CustomElements != null)
            {
                foreach (UIPartyBox p in CustomElements)
                {
                    Destroy(p.gameObject);
                }
            }

            CustomElements = new List<UIPartyBox>();

            foreach (_Party party in Politics.Parties.Data.Custom)
            {
                CustomElements.Add(Create(party, CustomDirectory));
            }
        }

        UIPartyBox Create(_Party party, Transform directory)
        {
            UIPartyBox p = Instantiate(Lib.Prefab.PartyBox, directory, false);
            p.Party = party;
            p.Action = () => { Select(party); };
            p.Initialize(this);
            return p;
        }

        void Select(_Party party)
        {
            UI.Navigation.Move(this, UI.Direction.BACK, BackWindow, () =>
            {
                Data.PartyID = party.ID;
                Settings.Save();
            });
        }

        void Edit(_Party party, bool create)
        {
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.PartySettings, () =>
            {
                // The new party joins the list before the editor opens; its Ok saves it.
                if (create)
                {
                    Politics.Parties.Data.Custom.Add(party);
                }

                Lib.UI.PartySettings.Party = party;
                // Given back by UIPartySettings.Ok, so this window picks for the same setup.
                Lib.UI.PartySettings.Mode = Mode;
            });
        }


        public void ButtonNew()
        {
            if (Politics.Parties.Data.Custom.Count < Politics.Parties.maxCustom)
            {
                Edit(_Party.Generate(_Party._Type.Custom, 0), true);
            }
        }

        public void ButtonEdit()
        {
            Edit(Politics.Parties.All.Find(x => x.ID == Data.PartyID), false);
        }

        public void Back()
        {
            UI.Navigation.Move(this, UI.Direction.BACK, BackWindow);
        }
    }
}
