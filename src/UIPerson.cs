/*
 * Shows one person in a detail window, with their stats, status markers and the actions the player
 * may take on them. RefreshStart loads the editable name, raises the person's chair if they are
 * seated, then calls Refresh. RefreshAlways hides the action buttons and calls Refresh, which
 * switches back on only those that fit the person's status, busy state and party, the current
 * calendar week and the player's funds. Each Button handler runs the matching action on the
 * person, then calls RefreshAlways or closes the window. Close lowers the chair again and drops
 * the window from the game's window list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIPerson : UIWindow
    {
        /// <summary>
        /// Assigned by UIPersonBox.Open before the window opens. RefreshStart, Refresh and every
        /// handler dereference it without a null check.
        /// </summary>
        [NonSerialized]
        internal _Person Person;
        public Image Icon;
        public InputField InputName;
        public Text Party;
        public GameObject LeaderIcon;
        public Image DegreeIcon;
        public Text Age;
        public Text AgeName;
        public Text Popularity;
        public Text PopularityName;
        public Text Experience;
        public Text ExperienceName;
        public Text Loyalty;
        public Text LoyaltyName;
        public Button Leader;
        public Text LeaderName;
        public Text BonusName;
        public Button Bonus;
        public Text BonusValue;
        public Button Fire;
        public Text FireName;
        public Button Buy;
        public Text BuyValue;
        public Text BuyName;
        public Button BuyVote;
        public Text BuyVoteValue;
        public Text BuyVoteName;
        public Button BuyPartyVote;
        public Text BuyPartyVoteValue;
        public Text BuyPartyVoteName;
        public Button Assassinate;
        public Text AssassinateValue;
        public Text AssassinateName;
        public GameObject AssassinateLock;
        public GameObject Absence;
        public Text AbsenceName;
        public Text AbsenceValue;
        public GameObject Scandal;
        public Text ScandalName;
        public Text ScandalValue;
        public GameObject Terms;
        public Text TermsName;
        public GameObject TermsLawmaker;
        public Text TermsLawmakerValue;
        public GameObject TermsPresident;
        public Text TermsPresidentValue;
        public Button Commemorate;
        public Text CommemorateName;
        public Text CommemorateValue;
        public GameObject CommemorateLock;
        public Image Busy;
        public Button Research;
        public Text ResearchName;
        public Text ResearchCost;
        public Button Steal;
        public Text StealName;
        public Text StealCost;
        public Button Veto;
        public Text VetoName;
        public Text VetoCost;
        public Button Resign;
        public Text ResignName;
        public Text MissionName;
        public Button Mission;
        public Text MissionValue;
        public Text FlyerName;
        public Button Flyer;
        public Text FlyerValue;
        public Text FreeName;
        public Button Free;
        public Text FreeValue;
        public Text HireName;
        public Button Hire;
        public Text HireMoney;
        public Text ScandalButtonName;
        public Button ScandalButton;
        public Text ScandalMoney;
        /// <summary>
        /// Refresh picks one of these by Person.Sex and assigns it to the inherited Background
        /// image. Other sex values leave the background unchanged.
        /// </summary>
        public Sprite WomanBackground;
        public Sprite ManBackground;

        /// <summary>
        /// The name is copied into the input field only here, not in Refresh, so later refreshes
        /// don't overwrite what the player is typing. Ok writes the field back.
        /// </summary>
        internal override void RefreshStart()
        {
            InputName.text = Person.Name;
            // Paired with the Seat check in Close: a seated person's chair stays raised for as
            // long as this window is open.
            if (Person.Seat != null)
            {
                Person.Seat.Chair.Up();
            }
            Refresh();
        }

        /// <summary>
        /// Fills the stats first, then the action buttons. Action buttons are only switched on
        /// here, apart from Free, so callers go through RefreshAlways to clear them first. The
        /// Absence, Scandal and Terms groups are switched on only when their count is positive, and
        /// nothing in this class switches them off.
        /// </summary>
        public void Refresh()
        {
            Age.text = Person.Age.ToString();
            // Only party-bearing degrees write the party name. For any other degree, Party keeps
            // the text it already had.
            switch (Person.Degree)
            {
                case _Person._Degree.Activist:
                case _Person._Degree.Lawmaker:
                case _Person._Degree.Minister:
                case _Person._Degree.President:
                    Party.text = Person.Party.Fullname;
                    break;
            }
            Icon.sprite = Person.Sprite;
            // A size of zero or less keeps the icon's current scale. For example, Size 1.2 gives a
            // uniform scale of (1.2, 1.2, 1.2).
            if (Person.Size > 0f)
            {
                Icon.rectTransform.localScale = new Vector3(1f, 1f, 1f) * Person.Size;
            }
            switch (Person.Sex)
            {
                case _Person._Sex.Man:
                    Background.sprite = ManBackground;
                    break;
                case _Person._Sex.Woman:
                    Background.sprite = WomanBackground;
                    break;
            }
            Popularity.text = Person.Popularity.Value.ToString();
            Experience.text = Person.Experience.Value.ToString();
            Loyalty.text = Person.Loyalty.Value.ToString();
            if (Person.Absence > 0)
            {
                Absence.SetActive(true);
                AbsenceValue.text = Person.Absence.ToString();
            }
            if (Person.Scandals > 0)
            {
                Scandal.SetActive(true);
                ScandalValue.text = Person.Scandals.ToString();
            }
            if (Person.TermsLawmaker > 0)
            {
                Terms.SetActive(true);
                TermsLawmaker.SetActive(true);
                TermsLawmakerValue.text = Person.TermsLawmaker.ToString();
            }
            if (Person.TermsPresident > 0)
            {
                Terms.SetActive(true);
                TermsPresident.SetActive(true);
                TermsPresidentValue.text = Person.TermsPresident.ToString();
            }
            // Every interactable condition below also requires that no parliament routine is
            // running. While one runs, buttons are still shown with their prices but can't be
            // clicked. Leader and Resign get no interactable condition here.
            bool actionsAllowed = true;
            if (Instance.Country.Parliament.currentRoutine != null)
            {
                actionsAllowed = false;
            }
            if (Person.Leader)
            {
                LeaderIcon.SetActive(true);
            }
            else
            {
                LeaderIcon.SetActive(false);
            }
            // Only lawmakers and presidents show a degree icon, using the person's degree sprite.
            switch (Person.Degree)
            {
                case _Person._Degree.Lawmaker:
                case _Person._Degree.President:
                    DegreeIcon.enabled = true;
                    DegreeIcon.sprite = Person.SpriteDegree;
                    break;
                default:
                    DegreeIcon.enabled = false;
                    break;
            }
            // Any positive Busy value shows the busy marker with Person.SpriteBusy. Zero hides it.
            if (Person.Busy > 0)
            {
                Busy.gameObject.SetActive(true);
                Busy.sprite = Person.SpriteBusy;
            }
            else
            {
                Busy.gameObject.SetActive(false);
            }
            // A dead person can only be commemorated, and a retired person gets no action at all.
            // The default branch handles Active and any other status value.
            switch (Person.Status)
            {
                case _Person._Status.Dead:
                    Commemorate.gameObject.SetActive(true);
                    CommemorateValue.text = Person.CostCommemorate.ToString();
                    // Commemorating needs enough party Money and a person not already
                    // commemorated. For example, Money 90 against CostCommemorate 100 leaves the
                    // button disabled.
                    Commemorate.interactable = Instance.Party.Money >= Person.CostCommemorate && !Person.Commemorated && actionsAllowed;
                    break;
                case _Person._Status.Retired:
                    break;
                case _Person._Status.Active:
                default:
                    // Busy equal to 7 offers only Free, and only when the person's partyID matches
                    // the player's party ID. A person of another party in this state gets no
                    // button at all.
                    if (Person.Busy == 7)
                    {
                        if (Person.partyID == Instance.Party.ID)
                        {
                            Free.gameObject.SetActive(true);
                            FreeValue.text = Person.CostFree.ToString();
                            Free.interactable = Instance.Party.Money >= Person.CostFree && actionsAllowed;
                        }
                    }
                    else
                    {
                        // Free is hidden explicitly here because RefreshAlways doesn't hide it.
                        Free.gameObject.SetActive(false);
                        // Three cases follow. A person with no party can be hired. A member of the
                        // player's own party gets the management actions. Anyone in another party
                        // gets the rival actions: buy, assassinate, scandal and vote buying.
                        if (Person.Party == null)
                        {
                            Hire.gameObject.SetActive(true);
                            HireMoney.text = Person.CostHire.ToString();
                            Hire.interactable = Instance.Party.Money >= Person.CostHire && actionsAllowed;
                        }
                        else if (Instance.Party == Person.Party)
                        {
                            // The Leader button is offered to every own-party member except the
                            // current leader.
                            if (!Person.Leader)
                            {
                                Leader.gameObject.SetActive(true);
                            }
                            switch (Person.Degree)
                            {
                                case _Person._Degree.Activist:
                                    if (Person.Busy != 7)
                                    {
                                        Flyer.gameObject.SetActive(true);
                                        FlyerValue.text = Person.CostFlyer.ToString();
                                        // Bonus is shown only while loyalty is below its maximum,
                                        // and its interactable check repeats that condition.
                                        if (Person.Loyalty.Value < Person.Loyalty.Max)
                                        {
                                            Bonus.gameObject.SetActive(true);
                                            BonusValue.text = Person.CostBonus.ToString();
                                        }
                                    }
                                    // Fire is shown only when the party has more than one member
                                    // and this person isn't the leader. It is clickable only when
                                    // Busy is 0.
                                    if (Instance.Party.Members.Count > 1 && !Person.Leader)
                                    {
                                        Fire.gameObject.SetActive(true);
                                        Fire.interactable = Person.Busy == 0 && actionsAllowed;
                                    }
                                    break;
                                case _Person._Degree.Lawmaker:
                                    if (Person.Busy != 7)
                                    {
                                        Mission.gameObject.SetActive(true);
                                        MissionValue.text = Person.CostMission.ToString();
                                        if (Person.Loyalty.Value < Person.Loyalty.Max)
                                        {
                                            Bonus.gameObject.SetActive(true);
                                            BonusValue.text = Person.CostBonus.ToString();
                                        }
                                    }
                                    if (Instance.Party.Members.Count > 1 && !Person.Leader)
                                    {
                                        Fire.gameObject.SetActive(true);
                                        Fire.interactable = Person.Busy == 0 && actionsAllowed;
                                    }
                                    break;
                                // A president of the player's party always sees Research, Steal,
                                // Veto and Resign. The veto price is taken from the current week's
                                // law vote.
                                case _Person._Degree.President:
                                    Research.gameObject.SetActive(true);
                                    ResearchCost.text = Person.CostResearch.ToString();
                                    Steal.gameObject.SetActive(true);
                                    StealCost.text = Person.CostSteal.ToString();
                                    Veto.gameObject.SetActive(true);
                                    Resign.gameObject.SetActive(true);
                                    if (Instance.Country.Calendar.Week.Element is _VoteLaw)
                                    {
                                        VetoCost.text = ((_VoteLaw)Instance.Country.Calendar.Week.Element).CostVeto.ToString();
                                    }
                                    else
                                    {
                                        // When the week's element is not a law vote, the veto
                                        // price is left blank and the interactable check below
                                        // disables Veto.
                                        VetoCost.text = "";
                                    }
                                    break;
                            }
                            // These flags are set for every own-party person whatever their
                            // degree. A button not shown above stays hidden, so only the flags of
                            // visible buttons matter. Research, Steal and Veto are paid from
                            // Country.Budget, not party Money. For example, with Budget 500 and
                            // CostSteal 600, Steal is disabled.
                            Bonus.interactable = Instance.Party.Money >= Person.CostBonus && Person.Loyalty.Value < Person.Loyalty.Max && actionsAllowed;
                            // Research also needs a current research on the party's country.
                            Research.interactable = Instance.Party.Country.ResearchCurrent != null && Person.Busy == 0 && Instance.Country.Budget >= Person.CostResearch && actionsAllowed;
                            Steal.interactable = Instance.Country.Budget >= Person.CostSteal && Person.Busy == 0 && actionsAllowed;
                            // The cast to _VoteLaw is reached only after the `is` test succeeds,
                            // because `&&` stops at the first false term. Veto also needs the vote
                            // to be unchecked.
                            Veto.interactable = Instance.Country.Calendar.Week.Element is _VoteLaw && !Instance.Country.Calendar.Week.Element.Checked && Instance.Country.Budget >= ((_VoteLaw)Instance.Country.Calendar.Week.Element).CostVeto && Person.Busy == 0 && actionsAllowed;
                            // A mission needs both experience and popularity below their maximums.
                            // If either one is full, Mission is disabled.
                            Mission.interactable = Instance.Party.Money >= Person.CostMission && Person.Experience.Value < Person.Experience.Max && Person.Popularity.Value < Person.Popularity.Max && Person.Busy == 0 && actionsAllowed;
                            Flyer.interactable = Instance.Party.Money >= Person.CostFlyer && Person.Busy == 0 && actionsAllowed;
                        }
                        else
                        {
                            // For a rival party's person, Buy and Assassinate are always shown
                            // with their costs. Their interactable checks below use the party's
                            // Black funds rather than Money.
                            Buy.gameObject.SetActive(true);
                            BuyValue.text = Person.CostBuy.ToString();
                            Assassinate.gameObject.SetActive(true);
                            AssassinateValue.text = Person.CostAssassinate.ToString();
                            switch (Person.Degree)
                            {
                                case _Person._Degree.President:
                                    // A president can't have a vote bought. The scandal button
                                    // appears only when no unchecked vote is pending or the player
                                    // has no lawmakers.
                                    if (!(Instance.Country.Calendar.Week.Element is _Vote) ||
                                        Instance.Country.Calendar.Week.Element.Checked ||
                                        Instance.Party.Lawmakers.Count <= 0)
                                    {
                                        ScandalButton.gameObject.SetActive(true);
                                        ScandalMoney.text = Person.CostScandal.ToString();
                                        ScandalButton.interactable = Instance.Party.Black >= Person.CostScandal && Person.Locked == 0 && !Person.createScandal && actionsAllowed;
                                    }
                                    break;
                                default:
                                    // canBuyVote means a vote can be bought now: an unchecked vote is
                                    // pending, the player has lawmakers, and it is either a law
                                    // vote or a person vote with amendment 65 at 15. Whenever a
                                    // vote is pending, the scandal button is not offered.
                                    bool canBuyVote = false;
                                    if (Instance.Country.Calendar.Week.Element is _Vote &&
                                        !Instance.Country.Calendar.Week.Element.Checked &&
                                        Instance.Party.Lawmakers.Count > 0)
                                    {
                                        if (Instance.Country.Calendar.Week.Element is _VotePerson &&
                                            Instance.Country.CheckAmendment(65) == 15)
                                        {
                                            canBuyVote = true;
                                        }
                                        else if (Instance.Country.Calendar.Week.Element is _VoteLaw)
                                        {
                                            canBuyVote = true;
                                        }
                                    }
                                    else
                                    {
                                        ScandalButton.gameObject.SetActive(true);
                                        ScandalMoney.text = Person.CostScandal.ToString();
                                        ScandalButton.interactable = Instance.Party.Black >= Person.CostScandal && Person.Locked == 0 && !Person.createScandal && actionsAllowed;
                                    }
                                    if (canBuyVote)
                                    {
                                        // A leader whose party has more than one lawmaker offers
                                        // the whole party's vote. Anyone else offers only their
                                        // own vote. Exactly one of the two buttons is shown.
                                        if (Person.Leader && Person.Party.Lawmakers.Count > 1)
                                        {
                                            BuyPartyVote.gameObject.SetActive(true);
                                            BuyPartyVoteValue.text = Person.CostPartyVote.ToString();
                                        }
                                        else
                                        {
                                            BuyVote.gameObject.SetActive(true);
                                            BuyVoteValue.text = Person.CostVote.ToString();
                                        }
                                    }
                                    break;
                            }
                            // Buying a person needs loyalty of 4 or less: loyalty 4 can be bought,
                            // loyalty 5 cannot. The person must also be neither busy nor locked,
                            // and Black must cover CostBuy.
                            Buy.interactable = Instance.Party.Black >= Person.CostBuy && Person.Loyalty.Value <= 4 && Person.Busy == 0 && Person.Locked == 0 && actionsAllowed;
                            // Vote buying has a stricter loyalty limit than Buy, 3 or less. It
                            // also needs nextVotePartyID to be 0. So a person with loyalty 4 can
                            // be bought outright but can't sell a vote.
                            BuyVote.interactable = Person.nextVotePartyID == 0 && Instance.Party.Lawmakers.Count > 0 && Instance.Party.Black >= Person.CostVote && Person.Loyalty.Value <= 3 && Person.Busy == 0 && actionsAllowed;
                            BuyPartyVote.interactable = Person.nextVotePartyID == 0 && Instance.Party.Lawmakers.Count > 0 && Instance.Party.Black >= Person.CostPartyVote && Person.Loyalty.Value <= 3 && Person.Busy == 0 && actionsAllowed;
                            Assassinate.interactable = Instance.Party.Black >= Person.CostAssassinate && Person.Busy == 0 && Person.Locked == 0 && actionsAllowed;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Hides the action buttons so that Refresh can switch back on only those that still apply.
        /// Free, Flyer and Commemorate are not in this list.
        /// </summary>
        internal override void RefreshAlways()
        {
            Buy.gameObject.SetActive(false);
            ScandalButton.gameObject.SetActive(false);
            BuyVote.gameObject.SetActive(false);
            BuyPartyVote.gameObject.SetActive(false);
            Assassinate.gameObject.SetActive(false);
            Leader.gameObject.SetActive(false);
            Bonus.gameObject.SetActive(false);
            Mission.gameObject.SetActive(false);
            Fire.gameObject.SetActive(false);
            Research.gameObject.SetActive(false);
            Steal.gameObject.SetActive(false);
            Veto.gameObject.SetActive(false);
            Resign.gameObject.SetActive(false);
            Hire.gameObject.SetActive(false);
            Bonus.gameObject.SetActive(false);
            Refresh();
        }

        /// <summary>
        /// The handlers follow one pattern: run the action on Person, then call RefreshAlways so
        /// buttons match the new state. Actions that change membership, leadership or stats also
        /// refresh the focused party view.
        /// </summary>
        public void ButtonLeader()
        {
            Person.SetLeader();
            RefreshAlways();
            Instance.Game.Party.RefreshFocused();
        }

        public void ButtonBonus()
        {
            Person.Bonus();
            RefreshAlways();
            Instance.Game.Party.RefreshFocused();
        }

        /// <summary>
        /// Firing closes the window instead of refreshing it, after the party view has been
        /// refreshed.
        /// </summary>
        public void ButtonFire()
        {
            Person.Fire();
            Instance.Game.Party.RefreshFocused();
            Close();
        }

        public void ButtonBuy()
        {
            Person.Buy(Instance.Party);
            RefreshAlways();
        }

        public void ButtonBuyVote()
        {
            Person.BuyVote(Instance.Party);
            RefreshAlways();
        }

        public void ButtonBuyPartyVote()
        {
            Person.BuyPartyVote(Instance.Party);
            RefreshAlways();
        }

        public void ButtonResearch()
        {
            Person.Research();
            RefreshAlways();
        }

        public void ButtonSteal()
        {
            Person.StealBudget();
            RefreshAlways();
        }

        public void ButtonVeto()
        {
            Person.Veto();
            RefreshAlways();
        }

        public void ButtonHire()
        {
            Person.Hire();
            Instance.Game.Party.RefreshFocused();
            RefreshAlways();
        }

        public void ButtonMission()
        {
            Person.StartMission();
            Instance.Game.Party.RefreshFocused();
            RefreshAlways();
        }

        public void ButtonFlyer()
        {
            Person.Flyer();
            Instance.Game.Party.RefreshFocused();
            RefreshAlways();
        }

        public void ButtonFree()
        {
            Person.Free();
            Instance.Game.Party.RefreshFocused();
            RefreshAlways();
        }

        /// <summary>
        /// Resigning changes the parliament, so the plenary and the parliament panel are refreshed
        /// before the window closes.
        /// </summary>
        public void ButtonResign()
        {
            Person.Resign();
            Instance.Country.Parliament.Plenary.Refresh();
            Instance.Country.Parliament.RefreshPanel();
            Instance.Game.Party.RefreshFocused();
            RefreshAlways();
            Close();
        }

        public void ButtonScandal()
        {
            // A scandal is started with argument 1, and the window closes right after.
            Person.Scandal(1);
            RefreshAlways();
            Close();
        }

        public void ButtonAssassinate()
        {
            Person.Assassinate();
            RefreshAlways();
        }

        public void ButtonCommemorate()
        {
            Person.Commemorate();
            RefreshAlways();
        }

        /// <summary>
        /// Sets only the labels and their bold font. The numbers and costs are written by Refresh.
        /// </summary>
        internal override void RefreshLanguage()
        {
            AgeName.text = Language.System.Age;
            AgeName.font = Language.Bold;
            PopularityName.text = Language.System.Popularity;
            PopularityName.font = Language.Bold;
            ExperienceName.text = Language.System.Experience;
            ExperienceName.font = Language.Bold;
            LoyaltyName.text = Language.System.Loyalty;
            LoyaltyName.font = Language.Bold;
            InputName.textComponent.font = Language.Bold;
            Party.font = Language.Bold;
            AbsenceName.text = Language.System.Absences;
            ScandalName.text = Language.System.Scandals;
            BuyName.text = Language.System.Buy;
            BuyVoteName.text = Language.System.BuyVote;
            BuyPartyVoteName.text = Language.System.BuyPartyVote;
            AssassinateName.text = Language.System.Assassinate;
            CommemorateName.text = Language.System.Commemorate;
            FreeName.text = Language.System.Free;
            MissionName.text = Language.System.Mission;
            BonusName.text = Language.System.Bonus;
            HireName.text = Language.System.Hire;
            ResearchName.text = Language.System.Research;
            StealName.text = Language.System.Steal;
            VetoName.text = Language.System.Veto;
            ResignName.text = Language.System.Resign;
            LeaderName.text = Language.System.Leader;
            FireName.text = Language.System.Fire;
            FlyerName.text = Language.Description.FlyerDistribution;
            // The Terms label gets a trailing colon, unlike the other labels.
            TermsName.text = Language.System.Terms + ":";
            ScandalButtonName.text = Language.Description.CreateScandal;
        }

        /// <summary>
        /// Commits the edited name to the person, refreshes the party list so it shows the new
        /// name, then autosaves.
        /// </summary>
        public void Ok()
        {
            Person.Name = InputName.text;
            Instance.Game.Party.RefreshFocused();
            Instance.Save(Instance._Type.Auto);
        }

        public void Help()
        {

        }

        /// <summary>
        /// Lowers the chair raised in RefreshStart under the same Seat check, then unregisters the
        /// window before the base close.
        /// </summary>
        public override void Close()
        {
            if (Person.Seat != null)
            {
                Person.Seat.Chair.Down();
            }
            Instance.Game.Windows.Remove(this);
            base.Close();
        }
    }
}
