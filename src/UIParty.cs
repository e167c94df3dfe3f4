/*
 * Hosts the party window's seven panels and shows one at a time through Open. Open unfocuses and
 * hides the current panel, then focuses and shows the new one. Each panel's Focus and Unfocus
 * resizes its tab button between the two size constants. RefreshAlways refreshes only the current
 * panel. A panel can show a help button, and Help opens the tutorial id it stored. The window
 * always returns to a fixed origin at one quarter of the screen width and half its height.
 */
namespace Politics
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class UIParty : UIWindow
    {
        [System.NonSerialized]
        internal _Party Party;

        /// <summary>
        /// The panel that is visible now; Open switches it and RefreshAlways refreshes it.
        /// </summary>
        [System.NonSerialized]
        internal UIElement current;

        #region Common

        public UIPartyMain Main;
        public UIPartyMoney Money;
        public UIPartyBlack Black;
        public UIPartyMembers Members;
        public UIPartyRelations Relations;
        public UIPartyMissions Missions;
        public UIPartyMessages Messages;

        public Sprite Normal;
        public Sprite Selected;

        /// <summary>
        /// Tab button widths used by the panels: 80 when unfocused, 95 when focused.
        /// </summary>
        internal const float buttonSizeMin = 80f;
        internal const float buttonSizeMax = 95f;

        internal const float iconPosMin = 0f;
        internal const float iconPosMax = 8f;

        #endregion

        public Image PartyImage;
        public Image MemberImage;

        public Button HelpButton;
        public Button DeleteButton;

        internal int helpID;

        /// <summary>
        /// On a 1920 by 1080 screen the origin is (480, 540).
        /// </summary>
        internal override Vector2 OriginPosition => new Vector2(UI.width * 0.25f, UI.height * 0.5f);

        internal override void RefreshStart()
        {
            Party = Instance.Party;

            PartyImage.sprite = Instance.Party.ColorData.Party;
            MemberImage.sprite = Instance.Party.ColorData.Man;

            // Main is filled explicitly because Open returns early when Main is already the
            // current panel, which would skip its Focus refresh.
            Main.RefreshStart();
            Open(Main);
        }

        internal override void RefreshAlways()
        {
            // The messages tab can be clicked only while the party has at least one message.
            Messages.Button.interactable = Instance.Party.Messages.Count > 0;

            current.Refresh();
            current.RefreshLanguage();
            current.RefreshFonts();
        }

        internal override void RefreshLanguage()
        {
            Main.RefreshLanguage();
            Money.RefreshLanguage();
            Black.RefreshLanguage();
            Members.RefreshLanguage();
            Relations.RefreshLanguage();
            Missions.RefreshLanguage();
            Messages.RefreshLanguage();
        }

        internal override void RefreshUI()
        {
            // Any saved position is discarded, so the window reopens at its origin.
            SavedPosition = OriginPosition;
        }

        public void Open(UIElement element)
        {
            // Panel switching is blocked while a child window is open, and choosing the panel that
            // is already shown does nothing.
            if (Windows.Count > 0)
            {
                return;
            }

            if (current == element)
            {
                return;
            }

            if (current)
            {
                current.Unfocus();
                current.gameObject.SetActive(false);
            }

            // The delete button is hidden on every panel switch.
            DeleteButton.gameObject.SetActive(false);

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

        public void DeleteMessages()
        {
            // A new empty list replaces the old one, and RefreshFocused then redraws the focused
            // panel.
            Instance.Party.Messages = new List<_Message>();
            Instance.Game.Party.RefreshFocused();
        }

        internal void ResetHelp()
        {
            HelpButton.gameObject.SetActive(false);
        }

        public void Help()
        {
            _Tutorial.Open(helpID, _Tutorial._Type.Information, _Tutorial._Option.Normal, this);
        }
    }
}
