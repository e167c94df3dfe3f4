/*
 * Runs a calendar page for referendums that write or remove a law. On page 1 the player picks a
 * law through OpenLaws, which stores it in prepareLaw and shows its costs. Pages 2 and 4 show the
 * law box with animated or final yes/no bars and turnout, and page 3 shows the law box without
 * results. Requirements and Confirm schedule a new _Referendum for this week, while Remove clears
 * the week's entry. Initialize sets Element and must run first, since the other methods read its
 * Mode or results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UICalendarReferendum : UICalendarPage
    {
        [NonSerialized] public _Referendum Element;
        /// <summary>
        /// Law picked through OpenLaws; null until then, which makes Requirements return false.
        /// </summary>
        [NonSerialized] internal _Law prepareLaw;
        [NonSerialized] private UIList uiList;
        [NonSerialized] private UILaw uiLaw;

        public UIBar Yes;
        public UIBar No;

        public Image Icon;
        public Text Title;

        public Text LawName;
        public Transform LawBox;

        public GameObject LawObject;
        public GameObject Cost;
        public Text CostName;
        public Text CostMoney;
        public Text CostBudget;
        public Text CostTime;
        public GameObject CostMoneyObject;
        public GameObject CostBudgetObject;
        public GameObject CostTimeObject;

        public GameObject VoteObject;
        public GameObject Turnout;
        public Text TurnoutValue;
        public Text TurnoutPercentage;

        public Text NoDescription;
        public Text YesDescription;

        public Transform Vertical;
        /// <summary>
        /// The law box shown on pages 2 to 4, created on first need under Vertical.
        /// </summary>
        [NonSerialized] internal UILawBox Law;

        /// <summary>
        /// The withdraw cost drops by 10 for each week between the calendar's current week and this
        /// window's week, with a floor of 20. For example, a distance of 3 gives 110 - 30 = 80, and
        /// a distance of 9 or more gives 20.
        /// </summary>
        internal int CostWithdraw => Mathf.Max(20, (110 - _Week.Distance(Instance.Country.Calendar.Week, Window.Week) * 10));

        internal void Initialize(_Referendum element)
        {
            Element = element;

            Icon.sprite = Element.Icon.Sprite;

            switch (ID)
            {
                case 1:
                    Window.openEnd = new Vector2(0, -150);
                    // Page 1 only chooses a tutorial by mode here; its cost panel is filled in
                    // Refresh.
                    switch (Element.Mode)
                    {
                        case _Law._Mode.Write:
                            Window.SetTutorial(17);
                            break;
                        case _Law._Mode.Remove:
                            Window.SetTutorial(18);
                            break;
                    }
                    break;
                case 2:
                case 4:
                    Window.openEnd = new Vector2(0, -150);
                    Window.SetTutorial(35);
                    VoteObject.SetActive(true);

                    // Law is instantiated once and reused on later calls, and its contents are
                    // replaced from Element each time.
                    if (Law == null) Law = Instantiate(Lib.Prefab.LawBox, Vertical, false);
                    Law.Law = Element.Law;
                    Law.Initialize(Window);

                    break;
                case 3:
                    Window.openEnd = new Vector2(0, -350);
                    VoteObject.SetActive(false);

                    if (Law == null) Law = Instantiate(Lib.Prefab.LawBox, Vertical, false);
                    Law.Law = Element.Law;
                    Law.Initialize(Window);
                    break;
            }
            Refresh();
            RefreshLanguage();
        }
        internal override void Refresh()
        {
            switch (ID)
            {
                case 1:
                    LawObject.SetActive(true);

                    if (prepareLaw != null)
                    {
                        Cost.SetActive(true);
                        // The money cost shown is the fixed number 20 for every law.
                        CostMoney.text = 20.ToString();
                        CostBudget.text = prepareLaw.CostBudget.ToString();
                        CostMoneyObject.SetActive(true);
                        CostBudgetObject.SetActive(true);
                        switch (Element.Mode)
                        {
                            case _Law._Mode.Remove:
                                break;
                            case _Law._Mode.Write:
                                CostTimeObject.SetActive(true);
                                // Only the write mode shows a time cost. Zero or negative turns
                                // show "-" instead of a number.
                                CostTime.text = prepareLaw.CostTurns <= 0 ? "-" : prepareLaw.CostTurns.ToString();
                                break;
                        }
                    }
                    break;
                case 2:
                    Turnout.SetActive(true);

                    TurnoutValue.text = Element.displayTurnout.ToString("F0");
                    // The turnout share is of the whole electorate (Suffrage), using the animated
                    // displayTurnout.
                    TurnoutPercentage.text = (Element.displayTurnout / Element.Suffrage * 100).ToString("F1") + "%";
                    float maximum = 200;
                    // Bars scale against the larger final tally so the winner ends at 200 units.
                    // For example, with final Yes 600 and No 400 and animated values 300 and 200,
                    // the bars are 100 and about 66.7 units and the percentages 30.0% and 20.0% of
                    // the final 1000.
                    float largerSide = Element.Yes >= Element.No ? Element.Yes : Element.No;
                    float sum = Element.Yes + Element.No;

                    Yes.Set(Element.displayVotes[0] / largerSide * maximum);
                    Yes.Value.text = Element.displayVotes[0].ToString("F0");
                    Yes.Percentage.text = (Element.displayVotes[0] / sum * 100).ToString("F1") + "%";

                    No.Set(Element.displayVotes[1] / largerSide * maximum);
                    No.Value.text = Element.displayVotes[1].ToString("F0");
                    No.Percentage.text = (Element.displayVotes[1] / sum * 100).ToString("F1") + "%";
                    break;
                case 4:
                    Turnout.SetActive(true);
                    TurnoutValue.text = Element.Turnout.ToString("F0");
                    TurnoutPercentage.text = (Element.Turnout / (float)Element.Suffrage * 100).ToString("F1") + "%";

                    // If either final tally's magnitude exceeds twice the turnout, Element itself
                    // is rewritten to 0 yes and the whole turnout as no before drawing. For
                    // example, a turnout of 100 with Yes 250 becomes Yes 0, No 100.
                    if (Math.Abs(Element.Yes) > Element.Turnout * 2 || Math.Abs(Element.No) > Element.Turnout * 2)
                    {
                        Element.Yes = 0;
                        Element.No = Element.Turnout;
                    }

                    var referendumMax = 200;
                    float referendumLargerSide = Element.Yes >= Element.No ? Element.Yes : Element.No;
                    Yes.Set(Element.Yes / referendumLargerSide * referendumMax);
                    Yes.Value.text = Element.Yes.ToString();
                    // Percentages come from the referendum's YesPercentage and NoPercentage, not
                    // from the bar values.
                    Yes.Percentage.text = Element.YesPercentage.ToString("F1") + "%";
                    No.Set(Element.No / referendumLargerSide * referendumMax);
                    No.Value.text = Element.No.ToString();
                    No.Percentage.text = Element.NoPercentage.ToString("F1") + "%";
                    break;
            }
            Window.Calendar.Game.RefreshTurn();
        }
        /// <summary>
        /// Both modes share the same title, and only the captions differ: approve/decline for
        /// writing, abolish/keep for removing.
        /// </summary>
        internal override void RefreshLanguage()
        {
            LawName.text = Language.System.Law;
            CostName.text = Language.System.Cost;

            switch (Element.Mode)
            {
                case _Law._Mode.Write:
                    Title.text = Language.System.Referendum;
                    NoDescription.text = Language.System.Decline;
                    YesDescription.text = Language.System.Approve;
                    break;
                case _Law._Mode.Remove:
                    Title.text = Language.System.Referendum;
                    NoDescription.text = Language.System.Keep;
                    YesDescription.text = Language.System.Abolish;
                    break;
            }
        }

        #region Actions
        /// <summary>
        /// Lists the laws open to this mode, sorted by name. Each law opens a viewer, and
        /// confirming in that viewer makes the law the chosen one.
        /// </summary>
        public void OpenLaws()
        {
            uiList = Instantiate(Lib.Prefab.List, Window.Transform, false);
            uiList.Open(Window);

            List<_Law> laws = null;
            switch (Element.Mode)
            {
                case _Law._Mode.Write:
                    laws = Instance.Country.AvailableLawsWrite.OrderBy(x => x.Data.Name).ToList();
                    break;
                case _Law._Mode.Remove:
                    laws = Instance.Country.AvailableLawsRemove.OrderBy(x => x.Data.Name).ToList();
                    break;
            }

            foreach (var law in laws)
            {
                var box = Instantiate(Lib.Prefab.LawBox, uiList.Directory, false);
                box.Law = law;
                box.RefreshStart();
                box.Action = new Action(() =>
                {
                    uiLaw = Instantiate(Lib.Prefab.Law, uiList.Transform, false);
                    uiLaw.Law = law;
                    // Opening a law sets its Lawmaker to the party leader before the viewer shows
                    // it.
                    uiLaw.Law.Lawmaker = Instance.Party.Leader;
                    uiLaw.ConfirmAction = new Action(() =>
                    {
                        // Picking again destroys the earlier box under LawBox before the new box
                        // is re-parented there.
                        if (prepareLaw != null) Destroy(LawBox.GetChild(0).gameObject);
                        prepareLaw = box.Law;
                        // When writing a law that has any available amendments, the first of them
                        // is added to its Amendments.
                        if (Element.Mode == _Law._Mode.Write && Instance.Country.AvailableAmendments(prepareLaw).Count > 0)
                        {
                            prepareLaw.Amendments.Add(Instance.Country.AvailableAmendments(prepareLaw)[0]);
                        }
                        box.transform.SetParent(LawBox, false);
                        box.Button.targetGraphic.raycastTarget = false;
                        Refresh();
                        uiList.Close();
                    });
                    uiLaw.Open(uiList);
                });
            }
        }
        /// <summary>
        /// Clears this week's scheduled element, redraws that week on the simple calendar, closes
        /// the window and autosaves.
        /// </summary>
        internal void Remove()
        {
            Window.Week.Element = null;
            Window.Calendar.Simple.Refresh(Window.Week.ID);
            Window.Close();
            Instance.Save(Instance._Type.Auto);
        }
        /// <summary>
        /// Both modes need only a chosen law, and any other mode returns false.
        /// </summary>
        internal bool Requirements()
        {
            switch (Element.Mode)
            {
                case _Law._Mode.Write:
                case _Law._Mode.Remove:
                    if (prepareLaw != null) return true;
                    break;
            }

            return false;
        }
        /// <summary>
        /// Reads prepareLaw without a check, so Requirements must pass first. Writing a TAX law
        /// removes a _Random.Range(0.5f, 1.2f) amount of party voters. A new _Referendum for the
        /// chosen law, led by the party leader, then replaces this week's entry before the window
        /// closes and the game autosaves.
        /// </summary>
        internal void Confirm()
        {
            switch (Element.Mode)
            {
                case _Law._Mode.Write:
                    if (prepareLaw.Data.Type == _Law._Type.TAX) Instance.Party.RemoveVoters(_Random.Range(0.5f, 1.2f));
                    break;
                case _Law._Mode.Remove:
                    break;
            }
            Instance.Country.Calendar.Add(new _Referendum(Element.Mode, prepareLaw, Instance.Party.Leader), Window.Week.Turn, _Calendar.Mode.Replace);

            Window.Close();
            Instance.Save(Instance._Type.Auto);
        }
        #endregion
    }
}
