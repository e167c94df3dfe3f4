/*
 * Runs one calendar page for a law vote, and the integer ID picks the page kind: 1 prepares a law
 * to write or remove, 2 and 4 conduct the vote, and 3 views a scheduled vote. Initialize sets
 * which panels are shown and then calls Refresh and RefreshLanguage, and Refresh rewrites costs,
 * counts and withdraw state for the current ID. On the preparation page, OpenPersons, OpenLaws and
 * OpenAmendments open pick lists. Their callbacks store the choice in preparePerson, prepareLaw or
 * prepareAmendment, move the chosen box into its slot and refresh. Requirements checks those picks
 * against party money, and Confirm turns them into a new vote, charges it, schedules it in the
 * calendar and autosaves.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UICalendarLaw : UICalendarPage
    {
        // core
        [NonSerialized] public _VoteLaw VoteLaw;
        /// <summary>
        /// The picks made on the preparation page. Each pick callback destroys the box already in
        /// its slot before storing the new pick, so each slot holds at most one child.
        /// </summary>
        [NonSerialized] internal _Law prepareLaw;
        [NonSerialized] internal _Person preparePerson;
        [NonSerialized] internal _Amendment prepareAmendment;

        // UI
        public GameObject Prepare;
        public GameObject View;
        public Image Image;
        public Text Title;

        public Text PersonName;
        public Transform PersonBox;

        public Text LawName;
        public Transform LawBox;

        public Text AmendmentName;
        public Transform AmendmentBox;

        public GameObject LawObject;
        public GameObject Cost;
        public GameObject Amendment;
        public Text CostName;
        public Text CostMoney;
        public Text CostBudget;
        public Text CostTime;
        public GameObject CostMoneyObject;
        public GameObject CostBudgetObject;
        public GameObject CostTimeObject;

        public GameObject VoteObject;
        public GameObject IconObject;
        public Image IconImage;
        public Text IconName;
        public Button Withdraw;
        public Text WithdrawName;
        public Text WithdrawValue;
        public Text NoDescription;
        public Text YesDescription;
        public Transform Vertical;
        /// <summary>
        /// Law box created on first need by Initialize under Vertical and reused on later calls, so
        /// repeated initialization does not stack boxes.
        /// </summary>
        [NonSerialized] internal UILawBox Law;
        /// <summary>
        /// Initialize and Refresh index entries 0 to 2, so the array needs at least three buttons.
        /// </summary>
        public UIVote[] Votes;

        /// <summary>
        /// Stores the vote, then shows and hides panels according to ID. An ID outside 1 to 4
        /// changes no panels but still refreshes texts.
        /// </summary>
        internal void Initialize (_VoteLaw votelaw)
        {
            VoteLaw = votelaw;
            switch (ID)
            {
                // Prepare law write or delete
                case 1:
                    Window.openEnd = new Vector2(0, -450);
                    View.SetActive(false);
                    Prepare.SetActive(true);

                    //tutorial
                    switch (VoteLaw.Mode)  
                    {
                        // The tutorial depends on mode: 17 for writing and 18 for removing. Any
                        // other mode shows none.
                        case _Law._Mode.Write:
                            Window.SetTutorial(17);
                            break;
                        case _Law._Mode.Remove:
                            Window.SetTutorial(18);
                            break;
                    }
                    break;
                
                // Conduct the vote
                case 2:
                     // IDs 2 and 4 share this setup. They differ only in the law box mode chosen
                     // below and in where Refresh reads the vote counts.
                     case 4:
                    Window.openEnd = new Vector2(0, -450);

                    Window.SetTutorial(35);

                    View.SetActive(true);
                    Prepare.SetActive(false);
                    VoteObject.SetActive(true);
                    // The vote buttons move under the window's animated root with
                    // worldPositionStays false, so they keep their local layout there.
                    VoteObject.transform.SetParent(Window.Animation, false);
                    Window.Panel.SetTop(300);
                    if (Law == null)
                    {
                        Law = Instantiate(Lib.Prefab.LawBox, Vertical, false);
                    }
                    Law.Law = VoteLaw.Law;
                    // Only write votes set the box mode here. ID 2 gives mode 4. ID 4 gives mode 3
                    // only when the law's Time is positive, so Time 0 leaves the box's own mode.
                    if (VoteLaw.Mode == _Law._Mode.Write)
                    {
                        // UI for new election
                        if (ID == 2)
                        {
                            Law.Mode = 4;
                        }
                        // UI for the amendment of the constitution
                        else if (VoteLaw.Law.Time > 0)
                        {
                            Law.Mode = 3;
                        }
                    }
                    Law.Initialize(Window);
                    
                    // A vote already checked with results shows its counts at once instead of the
                    // icons. This reads Data[0] to Data[2], so Data must then hold at least three
                    // entries.
                    if (VoteLaw.Checked && VoteLaw.Data.Count > 0)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            Votes[i].Count.text = VoteLaw.Data[i].Lawmakers.Count.ToString();
                            Votes[i].Icon.gameObject.SetActive(false);
                            Votes[i].Count.gameObject.SetActive(true);
                        }
                    }
                    break;
                
                // View the law
                case 3:
                    Window.openEnd = new Vector2(0, -320);
                    View.SetActive(true);
                    Prepare.SetActive(false);
                    VoteObject.SetActive(false);

                    if (Law == null)
                    {
                        Law = Instantiate(Lib.Prefab.LawBox, Vertical, false);
                    }
                    Law.Law = VoteLaw.Law;
                    if (VoteLaw.Mode == _Law._Mode.Write)
                    {
                        Law.Mode = 4;
                    }
                    Law.Initialize(Window);
                    IconObject.SetActive(true);
                    IconImage.sprite = votelaw.Icon.Sprite;
                    // Withdraw is offered only when the proposer has a party and it is not
                    // Instance.Party. Vertical moves down to make room for the button.
                    if (VoteLaw.Person.Party != null && VoteLaw.Person.Party != Instance.Party)
                    {
                        Vertical.localPosition = new Vector3(0, -310, 0);
                        Withdraw.gameObject.SetActive(true);
                    }
                    break;
            }

            Refresh();
            RefreshLanguage();
        }

        // Update UI
        internal override void Refresh ()
        {
            Image.sprite = VoteLaw.Icon.Sprite;
            switch (ID)
            {
                // Prepare law write or delete
                case 1:
                    // Picking a lawmaker reveals the law selector. Nothing here hides it again.
                    if (preparePerson != null)
                    {
                        LawObject.SetActive(true);
                        
                    }
                    if (prepareLaw != null)
                    {
                        Cost.SetActive(true);
                        CostMoneyObject.SetActive(true);
                        CostBudgetObject.SetActive(true);
                        // The shown price comes from the same Price call with law, lawmaker and
                        // week turn that Requirements checks and Confirm charges, so all three
                        // agree.
                        CostMoney.text = _VoteLaw.Price(prepareLaw, preparePerson, Window.Week.Turn).ToString();
                        CostBudget.text = prepareLaw.CostBudget.ToString();
                        switch (VoteLaw.Mode)
                        {
                            case _Law._Mode.Write:
                                CostTimeObject.SetActive(true);
                                // A CostTurns of zero or less is shown as "-".
                                CostTime.text = (prepareLaw.CostTurns <= 0) ? "-" : prepareLaw.CostTurns.ToString();
                                break;
                            case _Law._Mode.Remove:
                                break;
                        }

                        // The amendment slot is shown only when writing a law with more than one
                        // available amendment. Requirements and Confirm use the same threshold, so
                        // with one or none no amendment is required or applied.
                        if (Instance.Country.AvailableAmendments(prepareLaw).Count > 1 && VoteLaw.Mode == _Law._Mode.Write)
                        {
                            Amendment.SetActive(true);
                        }
                        else
                        {
                            Amendment.SetActive(false);
                        }
                    }
                break;

                // Conduct the vote
                case 2:
                    // ID 2 shows displayValues when set, while ID 4 shows the number of lawmakers
                    // in each of the first three Data entries.
                    if (VoteLaw.displayValues != null)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            Votes[i].Count.text = VoteLaw.displayValues[i].ToString();
                        }
                    }
                    break;

                case 4:
                    if (VoteLaw.Data.Count > 0)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            Votes[i].Count.text = VoteLaw.Data[i].Lawmakers.Count.ToString();
                        }
                    }
                    break;

                // View the law
                case 3:
                    WithdrawValue.text = VoteLaw.CostWithdraw.ToString();
                    // Withdraw is clickable only while the party's Black covers the cost. For
                    // example, Black 5 against a cost of 8 disables it.
                    Withdraw.interactable = Instance.Party.Black >= VoteLaw.CostWithdraw;
                    break;
            }

            // Every refresh, whatever the ID, also refreshes the calendar game's turn display.
            Window.Calendar.Game.RefreshTurn();
        }

        internal override void RefreshLanguage ()
        {
            PersonName.text = Language.System.Lawmaker;
            LawName.text = Language.System.Law;
            CostName.text = Language.System.Cost;
            WithdrawName.text = Language.System.Withdraw;
            // AmendmentName is only written for Write mode, the only mode in which the amendment
            // slot can be shown.
            switch (VoteLaw.Mode)
            {
                case _Law._Mode.Write:
                    Title.text = Language.System.NewLaw;
                    IconName.text = Language.System.NewLaw;
                    NoDescription.text = Language.System.Decline;
                    YesDescription.text = Language.System.Approve;
                    AmendmentName.text = Language.System.Amendment;
                    break;

                case _Law._Mode.Remove:
                    Title.text = Language.System.RemoveLaw;
                    IconName.text = Language.System.RemoveLaw;
                    NoDescription.text = Language.System.Keep;
                    YesDescription.text = Language.System.Abolish;
                    break;
            }
        }

        /// <summary>
        /// Lists every lawmaker of Instance.Party. Anyone with Busy above zero is greyed out with
        /// no action, and Confirm sets Busy after a vote is placed.
        /// </summary>
        public void OpenPersons ()
        {
            UIList uiList = Instantiate(Lib.Prefab.List, Window.Transform, false); // UI
            uiList.Open(Window); // Open UIWindow
            foreach (_Person person in Instance.Party.Lawmakers)
            {
                UIPersonBox box = Instantiate(Lib.Prefab.PersonBox, uiList.Directory, false); // create UI person box
                box.Person = person; // get person
                box.RefreshStart();

                // busy
                if (box.Person.Busy > 0)
                {
                    box.Button.targetGraphic.color = UI.ColorDisabled;
                    box.Button.interactable = false;
                }
                else
                {
                    // Picking a lawmaker replaces any earlier pick in PersonBox and moves this box
                    // from the list into the slot. It turns off its raycast so it can no longer be
                    // clicked, then closes the list and refreshes costs.
                    box.Action = delegate 
                    {
                        if (preparePerson != null)
                        {
                            Destroy(PersonBox.GetChild(0).gameObject);
                        }
                        preparePerson = box.Person;
                        box.transform.SetParent(PersonBox, false);
                        box.Button.targetGraphic.raycastTarget = false;
                        uiList.Close();
                        Refresh(); // refresh window.
                        return;
                    };
                }
            }
        }

        /// <summary>
        /// Lists the laws available for the vote's mode, sorted by their localized names. Clicking
        /// a law opens its detail window, and confirming there makes it the prepared law.
        /// </summary>
        public void OpenLaws()
        {
            UIList uiList = Instantiate(Lib.Prefab.List, Window.Transform, false); // UI
            uiList.Open(Window); // Open UIWindow

            // laws
            System.Collections.Generic.List<_Law> laws = null;
            switch (VoteLaw.Mode)
            {
                case _Law._Mode.Write:
                    laws = Instance.Country.AvailableLawsWriteUI
                        .OrderBy(x => Language.Laws[x.ID].Name)
                        .ToList();
                    break;
                case _Law._Mode.Remove:
                    laws = Instance.Country.AvailableLawsRemoveUI
                        .OrderBy(x => Language.Laws[x.ID].Name)
                        .ToList();
                    break;
            }

            // every law
            foreach (_Law l in laws)
            {
                // uiLaw is captured once per box, so each box opens its detail window only once.
                // Later clicks do nothing while uiLaw is set.
                UILaw uiLaw = null;
                UILawBox box = Instantiate(Lib.Prefab.LawBox, uiList.Directory, false); // create UI law box
                
                box.Mode = 2;
                box.Law = l; // get law
                box.RefreshStart();

                box.Action = delegate 
                {
                    if (uiLaw == null)
                    {
                        // display law window
                        uiLaw = Instantiate(Lib.Prefab.Law, uiList.Transform, false);
                        if (VoteLaw.Mode == _Law._Mode.Write)
                        {
                            uiLaw.Mode = 1;
                        }
                        uiLaw.Law = l;
                        uiLaw.Law.Lawmaker = preparePerson;

                        // confirm button
                        if (!Instance.Country.VotesCooldown.Any(x => x[0] == l.ID) && !Instance.Country.NextVotes.Any(x => x.ID == l.ID))
                        {
                            uiLaw.ConfirmAction = delegate 
                            {
                                // exchange the element in the UI
                                if (prepareLaw != null)
                                {
                                    Destroy(LawBox.GetChild(0).gameObject);
                                    // An amendment picked for a different law is dropped, because
                                    // amendments are listed per law. Re-confirming the same law
                                    // keeps the amendment.
                                    if (prepareLaw != box.Law && prepareAmendment != null)
                                    {
                                        Destroy(AmendmentBox.GetChild(0).gameObject);
                                        prepareAmendment = null;
                                    }
                                }
                                
                                prepareLaw = box.Law;
                                box.transform.SetParent(LawBox, false);
                                box.Button.targetGraphic.raycastTarget = false;
                                uiList.Close();

                                Refresh(); // refresh window.
                            };
                        }

                        uiLaw.Open(uiList);
                    }
                };
            }
        }

        /// <summary>
        /// Lists amendments for prepareLaw in Data.Order, so a law must be picked first. The
        /// amendment button is only shown after a law is picked.
        /// </summary>
        public void OpenAmendments ()
        {
            UIList uiList = Instantiate(Lib.Prefab.List, Window.Transform, false); // UI
            uiList.Open(Window); // Open UIWindow

            foreach (_Amendment a in Instance.Country.AvailableAmendments(prepareLaw).OrderBy(x => x.Data.Order))
            {
                UIAmendmentBox box = Instantiate(Lib.Prefab.AmendmentBox, uiList.Directory, false); // create UI amendment box
                box.Amendment = a;
                box.RefreshStart();

                // pitch against
                if (Instance.Country.Constitution.Any(x => x.ID == prepareLaw.ID) && Instance.Country.Constitution.First(x => x.ID == prepareLaw.ID).Amendments.Count > 0 && a.ID == Instance.Country.Constitution.Find(x => x.ID == prepareLaw.ID).Amendments[0].ID)
                {
                    // When the law is already in the constitution with amendments, its current
                    // first amendment is greyed out and cannot be picked.
                    box.Button.targetGraphic.color = UI.ColorDisabled;
                    box.Button.interactable = false;
                }
                else
                {
                    box.Action = delegate 
                    {
                        // exchange the element in the UI
                        if (prepareAmendment != null)
                        {
                            Destroy(AmendmentBox.GetChild(0).gameObject);
                        }
                        
                        prepareAmendment = box.Amendment;
                        box.transform.SetParent(AmendmentBox, false);
                        box.Button.targetGraphic.raycastTarget = false;
                        uiList.Close();

                        Refresh(); // refresh window.
                    };
                }
            }
        }

        // vote
        public override void Vote (int n)
        {
            // Clicks are ignored while any sub-window is open. After the vote is Checked, further
            // clicks do nothing either.
            if (Window.Windows.Count > 0)
            {
                return;
            }

            if (!VoteLaw.Checked)
            {
                // Runs the vote with the chosen field n, then swaps every button's icon for its
                // count.
                VoteLaw.vote_begin(n); // simulate vote
                foreach (UIVote button in Votes)
                {
                    button.Icon.gameObject.SetActive(false);
                    button.Count.gameObject.SetActive(true);
                }
            }
        }

        public void ButtonWithdraw ()
        {
            // Withdraws the vote, then Remove clears it from the week, refreshes the calendar,
            // closes the window and autosaves.
            VoteLaw.Withdraw();

            // remove vote
            Remove();
        }

        internal void Remove ()
        {
            // The week's element is cleared before the calendar views refresh, so they redraw
            // without this vote.
            Window.Week.Element = null;

            Window.Calendar.Simple.Refresh(Window.Week.ID);
            Window.Calendar.RefreshFocused();

            // close windows
            Window.Close();

            // save
            Instance.Save(Instance._Type.Auto);
        }

        /// <summary>
        /// Check for confirmation of law vote
        /// </summary>
        internal bool Requirements()
        {
            // Write mode needs a lawmaker, a law and enough money. An amendment is also needed
            // when more than one is available. Remove mode needs a lawmaker, a law and money. For
            // example, a price of 100 with Money 99 returns false.
            switch (VoteLaw.Mode)
            {
                case _Law._Mode.Write:
                    if (preparePerson != null && prepareLaw != null)
                    {
                        if (Instance.Country.AvailableAmendments(prepareLaw).Count > 1)
                        {
                            if (prepareAmendment != null && Instance.Party.Money >= _VoteLaw.Price(prepareLaw, preparePerson, Window.Week.Turn)) return true;
                        }
                        else if (Instance.Party.Money >= _VoteLaw.Price(prepareLaw, preparePerson, Window.Week.Turn)) return true;
                    }
                    break;
                case _Law._Mode.Remove:
                    if (preparePerson != null && prepareLaw != null && Instance.Party.Money >= _VoteLaw.Price(prepareLaw, preparePerson, Window.Week.Turn)) return true;
                    break;
            }
            return false;
        }

        /// <summary>
        /// Confirmation of law vote
        /// Return vote after confirmation of law
        /// </summary>
        internal void Confirm()
        {
            // new law
            VoteLaw = new _VoteLaw(VoteLaw.Mode, prepareLaw, preparePerson);

            // costs
            VoteLaw.Expenditure = _VoteLaw.Price(VoteLaw.Law, preparePerson, Window.Week.Turn);
            // Confirm replaces VoteLaw with a fresh vote built from the picks, keeping the old
            // mode. The price is computed once, stored as Expenditure, and then taken from the
            // party.
            Instance.Party.RemoveMoney(VoteLaw.Expenditure);

            // modification of law
            switch (VoteLaw.Mode)
            {
                case _Law._Mode.Write:
                    // The law's amendments are replaced by the single pick only when there was a
                    // choice. This matches the amendment check in Requirements.
                    if (Instance.Country.AvailableAmendments(prepareLaw).Count > 1)
                    {
                        VoteLaw.Law.Amendments.Clear();
                        VoteLaw.Law.Amendments.Add(prepareAmendment);
                    }
                    VoteLaw.Law.Lawmaker = preparePerson;
                    break;
                case _Law._Mode.Remove:
                    break;
            }

            // cooldown of the lawmaker
            switch (VoteLaw.Mode)
            {
                case _Law._Mode.Write:
                    // The lawmaker is busy for 2 after writing and 3 after removing, which keeps
                    // them out of OpenPersons picks. A tax law also costs the party a random 0.5
                    // to 1.2 voters.
                    preparePerson.Busy = 2;
                    if (VoteLaw.Law.Data.Type == _Law._Type.TAX)
                    {
                        Instance.Party.RemoveVoters(_Random.Range(0.5f, 1.2f));
                    }
                    break;
                case _Law._Mode.Remove:
                    preparePerson.Busy = 3;
                    break;
            }
            
            // Statistics
            int id;
            switch (VoteLaw.Mode)
            {
                case _Law._Mode.Write:
                    // The law's ideology with the highest Number gains one favourite point when
                    // writing and loses one when removing.
                    id = VoteLaw.Law.Data.Ideologies.OrderByDescending(x => x.Number).FirstOrDefault().ID;
                    Statistics.Data.FavouriteIdeology.Add(id, 1);
                    break;
                case _Law._Mode.Remove:
                    id = VoteLaw.Law.Data.Ideologies.OrderByDescending(x => x.Number).FirstOrDefault().ID;
                    Statistics.Data.FavouriteIdeology.Remove(id, 1);
                    break;
            }
            

            // Add vote to Calendar.
            Instance.Country.Calendar.Add(VoteLaw, Window.Week.Turn, _Calendar.Mode.Replace);

            // close windows
            Window.Close();

            // save
            Instance.Save(Instance._Type.Auto);
            Instance.Country.Parliament.RefreshPanel();
        }
    }
}
