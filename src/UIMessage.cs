/*
 * Fills the message-detail window for one message in the player's inbox. RefreshStart reads the
 * message's week for the date line and then branches on Message.ID. Each branch takes the subject
 * from the language tables and uses the integer slots in Message.Data as person IDs, party IDs,
 * table indexes or amounts. It turns on only the sub-objects that message type needs. Close
 * unregisters the window, and Remove also takes the message out of the party's message lists so
 * the inbox panel redraws without it.
 */
namespace Politics
{
    using UnityEngine;
    using UnityEngine.UI;

    public class UIMessage : UIWindow
    {
        /// <summary>
        /// Assigned by UIMessageBox.Open right after instantiation and before Open is called, so it
        /// must be set before RefreshStart reads it.
        /// </summary>
        [System.NonSerialized]
        internal _Message Message;

        public Text Subject;

        public GameObject FormatObject;
        public UIFormat Format;

        public Text Date;

        public GameObject Person;
        public Text PersonName;
        public Image PersonIcon;

        public GameObject Party;
        public Text PartyName;
        public Image PartyIcon;

        public GameObject Party2;
        public Text PartyName2;
        public Image PartyIcon2;

        public GameObject Money;
        public Text MoneyValue;

        public GameObject Popularity;
        public Text PopularityValue;

        public GameObject Experience;
        public Text ExperienceValue;

        public GameObject Reward;

        public GameObject Arrow;

        internal override void RefreshStart()
        {
            // The date line is the week's ID, a dot and the year's Date, all looked up from the
            // turn on which the message was created.
            _Week week = Instance.Country.Calendar.GetWeek(Message.Turn);
            Date.text = week.ID + "." + week.Year.Date;
            // The cases mostly turn sub-objects on; only case 2 turns one off (the person icon).
            // The switch has no default, so an unmatched ID leaves only the date and the bold
            // subject font applied.
            switch (Message.ID)
            {
                // The test message uses literal text instead of the language tables.
                case 0:

                    Subject.text = "Test";
                    FormatObject.SetActive(true);
                    Format.Set("This is just a test");

                    break;

                case 1:
                    // Data[0] must be the ID of an existing person and Data[1] the ID of an
                    // existing party, because both Find results are dereferenced without a check.
                    Subject.text = Language.Messages[Message.ID].Elements[0];

                    _Person formerMember = Instance.Country.Persons.Find(x => x.ID == Message.Data[0]);
                    _Party party = Instance.Country.Parties.Find(x => x.ID == Message.Data[1]);

                    Person.SetActive(true);
                    PersonName.text = formerMember.Name;
                    PersonIcon.sprite = formerMember.Sprite;

                    Party.SetActive(true);
                    PartyName.text = party.Name;
                    PartyIcon.sprite = party.ColorData.Party;

                    break;

                #region Overthrown

                // Data[0] is the person and Data[1] the party now shown first. The arrow points to
                // the second party slot, which is filled from the person's own Party field rather
                // than from Data.
                case 2:
                    Subject.text = Language.Messages[Message.ID].Elements[0];

                    _Person overthrown = Instance.Country.Persons.Find(x => x.ID == Message.Data[0]);
                    _Party newParty = Instance.Country.Parties.Find(x => x.ID == Message.Data[1]);

                    Person.SetActive(true);
                    PersonName.text = overthrown.Name;
                    PersonIcon.gameObject.SetActive(false);

                    Party.SetActive(true);
                    PartyName.text = newParty.Name;
                    PartyIcon.sprite = newParty.ColorData.Party;

                    Arrow.SetActive(true);

                    Party2.SetActive(true);
                    PartyName2.text = overthrown.Party.Name;
                    PartyIcon2.sprite = overthrown.Party.ColorData.Party;

                    break;

                #endregion

                case 3:

                    Subject.text = Language.Messages[Message.ID].Elements[0];
                    FormatObject.SetActive(true);
                    // Data[0] is used directly as an index into the ideology name table, not as an
                    // ID to search for.
                    Format.Set(Language.Ideologies[Message.Data[0]].Elements[0]);

                    break;

                case 4:
                    Subject.text = Language.Messages[Message.ID].Elements[0];
                    FormatObject.SetActive(true);
                    // The literal prefix goes to UIFormat unchanged, followed by the bank name
                    // that Data[0] indexes.
                    Format.Set("$i9.0 " + Language.Banks[Message.Data[0]]);
                    break;

                case 5:
                    Subject.text = Language.Messages[Message.ID].Elements[0];
                    FormatObject.SetActive(true);
                    // The current country's name is joined directly in front of the message's
                    // second text element, with no separator added.
                    Format.Set(Language.Countries[Instance.Country.ID] + Language.Messages[Message.ID].Elements[1]);
                    break;

                case 6:

                    Subject.text = Language.Messages[Message.ID].Elements[0];
                    FormatObject.SetActive(true);
                    Format.Set(Language.Messages[Message.ID].Elements[1]);

                    Money.SetActive(true);
                    // Data[0] is shown as a raw integer, so an amount of 250 displays as "250".
                    MoneyValue.text = Message.Data[0].ToString();
                    break;

                case 7:

                    Subject.text = Language.Messages[Message.ID].Elements[0];

                    Person.SetActive(true);
                    // The person is looked up again for each property; a person aged 54 is shown
                    // as the name followed by " (54)".
                    PersonName.text = Instance.Country.Persons.Find(x => x.ID == Message.Data[0]).Name + " (" + Instance.Country.Persons.Find(x => x.ID == Message.Data[0]).Age + ")";
                    PersonIcon.sprite = Instance.Country.Persons.Find(x => x.ID == Message.Data[0]).Sprite;

                    break;

                case 8:

                    Subject.text = Language.Messages[Message.ID].Elements[0];

                    _Party removedParty = Instance.Country.Parties.Find(x => x.ID == Message.Data[0]);

                    FormatObject.SetActive(true);
                    Format.Set(removedParty.Sprite + removedParty.Name);

                    break;

                case 9:

                    Subject.text = Language.Messages[Message.ID].Elements[0];

                    Person.SetActive(true);
                    PersonName.text = Instance.Country.Persons.Find(x => x.ID == Message.Data[0]).Name;
                    PersonIcon.sprite = Instance.Country.Persons.Find(x => x.ID == Message.Data[0]).Sprite;

                    // The reward header is always shown for this type, but each value row appears
                    // only if its amount is positive.
                    Reward.SetActive(true);

                    // For example, Data = {id, 0, 3} shows the experience row with 3 and leaves
                    // the popularity row hidden.
                    if (Message.Data[1] > 0)
                    {
                        Popularity.SetActive(true);
                        PopularityValue.text = Message.Data[1].ToString();
                    }

                    if (Message.Data[2] > 0)
                    {
                        Experience.SetActive(true);
                        ExperienceValue.text = Message.Data[2].ToString();
                    }

                    break;

                case 10:

                    Subject.text = Language.Messages[Message.ID].Elements[0];

                    _Person scandalPerson = Instance.Country.Persons.Find(x => x.ID == Message.Data[0]);

                    Person.SetActive(true);
                    PersonName.text = scandalPerson.Name;
                    PersonIcon.sprite = scandalPerson.Sprite;

                    break;

                case 11:

                    Subject.text = Language.Messages[Message.ID].Elements[0];

                    _Party foundedParty = Instance.Country.Parties.Find(x => x.ID == Message.Data[0]);

                    Party.SetActive(true);
                    PartyName.text = foundedParty.Name;
                    PartyIcon.sprite = foundedParty.ColorData.Party;

                    break;

                case 12:

                    Subject.text = Language.Messages[Message.ID].Elements[0];

                    Person.SetActive(true);
                    // Same layout as case 7.
                    PersonName.text = Instance.Country.Persons.Find(x => x.ID == Message.Data[0]).Name + " (" + Instance.Country.Persons.Find(x => x.ID == Message.Data[0]).Age + ")";
                    PersonIcon.sprite = Instance.Country.Persons.Find(x => x.ID == Message.Data[0]).Sprite;

                    break;

                case 13:

                    Subject.text = Language.Messages[Message.ID].Elements[0];

                    Person.SetActive(true);
                    PersonName.text = Instance.Country.Persons.Find(x => x.ID == Message.Data[0]).Name + " (" + Instance.Country.Persons.Find(x => x.ID == Message.Data[0]).Age + ")";
                    PersonIcon.sprite = Instance.Country.Persons.Find(x => x.ID == Message.Data[0]).Sprite;

                    Money.SetActive(true);
                    // Data[1] holds the amount for this type, because Data[0] is taken by the
                    // person ID.
                    MoneyValue.text = Message.Data[1].ToString();

                    break;

                case 14:

                    Subject.text = Language.Messages[Message.ID].Elements[0];

                    _Person prisoner = Instance.Country.Persons.Find(x => x.ID == Message.Data[0]);

                    Person.SetActive(true);
                    PersonName.text = prisoner.Name;
                    PersonIcon.sprite = prisoner.Sprite;

                    break;

                case 15:

                    Subject.text = Language.Messages[Message.ID].Elements[0];

                    // Cases 15 through 18 all show just a subject and a body, taken from elements
                    // 0 and 1 of their language entry.
                    FormatObject.SetActive(true);
                    Format.Set(Language.Messages[Message.ID].Elements[1]);

                    break;

                case 16:

                    Subject.text = Language.Messages[Message.ID].Elements[0];

                    FormatObject.SetActive(true);
                    Format.Set(Language.Messages[Message.ID].Elements[1]);

                    break;

                case 17:

                    Subject.text = Language.Messages[Message.ID].Elements[0];

                    FormatObject.SetActive(true);
                    Format.Set(Language.Messages[Message.ID].Elements[1]);

                    break;

                case 18:

                    Subject.text = Language.Messages[Message.ID].Elements[0];

                    FormatObject.SetActive(true);
                    Format.Set(Language.Messages[Message.ID].Elements[1]);

                    break;
            }

            // Set after the switch so that every branch, and any ID with no case, gets the bold
            // font.
            Subject.font = Language.Bold;
        }

        public override void Close()
        {
            // The window is taken out of the game's window registry before the base close runs.
            Lib.UI.Game.Windows.Remove(this);
            base.Close();
        }

        public void Remove()
        {
            // Closing first, and then removing the message from the panel's collection and from
            // the party's own list, keeps both in step. RefreshFocused then redraws the focused
            // party panel without the message.
            Close();

            Instance.Game.Party.Messages.Remove(Message);
            Instance.Party.Messages.Remove(Message);

            Instance.Game.Party.RefreshFocused();
        }
    }
}
