/*
 * Builds and updates a calendar page for a vote on a person, choosing its layout from the page ID
 * and from amendment 65 of the country. Initialize stores the _VotePerson, destroys rows left from
 * an earlier call, and instantiates one UICalendarPersonElement per candidate, or per leading
 * party on page 3. PersonEntries therefore lines up index by index with Candidates and Data.
 * Refresh reads that list to show either per-candidate vote counts or scaled result bars with
 * turnout. Vote starts the vote for a chosen index. Initialize must run before Vote, and before
 * Refresh whenever Data is non-empty, since both then read PersonEntries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UICalendarPerson : UICalendarPage
    {
        /// <summary>
        /// Assigned by Initialize, and read by Refresh and Vote afterwards.
        /// </summary>
        [NonSerialized] public _VotePerson VotePerson;

        public GameObject Vertical;
        public RectTransform PersonsDirectory;
        public UICalendarPersonElement PersonElement;
        /// <summary>
        /// Rows built by Initialize, where index i matches Candidates[i] and Data[i]; Refresh and
        /// the Checked branch address rows by that index.
        /// </summary>
        internal List<UICalendarPersonElement> PersonEntries;
        public GameObject President;
        public Text PresidentName;
        public GameObject Turnout;
        public Text TurnoutName;
        public Text TurnoutValue;
        public Text TurnoutPercentage;
        public GameObject NoCandidate;
        public Text NoCanidateName;

        /// <summary>
        /// Holds only the row most recently instantiated in a build loop; each iteration overwrites
        /// it after the row is added to PersonEntries.
        /// </summary>
        private UICalendarPersonElement personEntry;

        /// <summary>
        /// Sets the tutorial, builds the rows for this page ID, and finishes with the language and
        /// font refresh.
        /// </summary>
        internal void Initialize(_VotePerson element)
        {
            VotePerson = element;

            // The amendment of law 65 decides the layout. Borda and contingent voting show result
            // bars and turnout, and every other setting shows per-candidate vote buttons.
            switch (Instance.Country.CheckAmendment(65))
            {
                default:
                    Window.SetTutorial(32);
                    break;
                case 16:
                case 28:
                    Window.SetTutorial(19);
                    break;
            }

            // Pages 2 and 4 list the candidates, and page 3 lists party leaders from a past
            // election. Any other ID builds no rows but still gets the language and font refresh
            // below.
            switch (ID)
            {
                case 2:
                case 4:
                    Vertical.SetActive(true);

                    // Rows from a previous Initialize are destroyed first, so repeated calls do
                    // not stack duplicate children under Vertical.
                    if (PersonEntries != null) foreach (var entry in PersonEntries) Destroy(entry.gameObject);
                    PersonEntries = new List<UICalendarPersonElement>();

                    if (VotePerson.Candidates.Count > 0)
                    {
                        switch (Instance.Country.CheckAmendment(65))
                        {
                            default:
                                Window.openEnd = new Vector2(0, -420);
                                for (int i = 0; i < VotePerson.Candidates.Count; i++)
                                {
                                    // Each row is a copy of the PersonElement template parented
                                    // under Vertical, and it is switched on because the template
                                    // may be inactive.
                                    personEntry = Instantiate(PersonElement, Vertical.transform, false);
                                    personEntry.gameObject.SetActive(true);

                                    // In this layout the result bar is hidden and only the vote
                                    // button is used.
                                    personEntry.Bar.gameObject.SetActive(false);

                                    personEntry.Vote.Button.image.color = VotePerson.Candidates[i].Party.ColorData.Color;
                                    // Copies i into a per-iteration local so each listener
                                    // captures its own index. A lambda capturing the loop variable
                                    // i would see its final value, Candidates.Count, on every
                                    // button.
                                    int candidateIndex = i;
                                    personEntry.Vote.Button.onClick.AddListener(() => Vote(candidateIndex));

                                    // Invert chooses the tint of the icon and count. When true,
                                    // the party colour is darkened 20% toward black. Otherwise the
                                    // result is 80% white with 20% party colour.
                                    if (VotePerson.Candidates[i].Party.ColorData.Invert)
                                    {
                                        personEntry.Vote.Icon.color = Color.Lerp(VotePerson.Candidates[i].Party.ColorData.Color, Color.black, 0.2f);
                                        personEntry.Vote.Count.color = Color.Lerp(VotePerson.Candidates[i].Party.ColorData.Color, Color.black, 0.2f);
                                    }
                                    else
                                    {
                                        personEntry.Vote.Icon.color = Color.Lerp(Color.white, VotePerson.Candidates[i].Party.ColorData.Color, 0.2f);
                                        personEntry.Vote.Count.color = Color.Lerp(Color.white, VotePerson.Candidates[i].Party.ColorData.Color, 0.2f);
                                    }

                                    personEntry.Person.Person = VotePerson.Candidates[i];
                                    personEntry.Person.Initialize(Window);

                                    PersonEntries.Add(personEntry);
                                }

                                // Once the vote is Checked, each row shows the size of that Data
                                // entry's Lawmakers list instead of the icon. The loop runs over
                                // Data, so Data must not hold more entries than PersonEntries.
                                if (VotePerson.Checked)
                                {
                                    for (int i = 0; i < VotePerson.Data.Count; i++)
                                    {
                                        PersonEntries[i].Vote.Count.text = VotePerson.Data[i].Lawmakers.Count.ToString();
                                        PersonEntries[i].Vote.Icon.gameObject.SetActive(false);
                                        PersonEntries[i].Vote.Count.gameObject.SetActive(true);
                                    }
                                }
                                break;

                            case 16:
                            case 28:

                                Turnout.SetActive(true);

                                // Three to five candidates use the -160 opening. Any other count,
                                // for example 2 or 6, uses -280.
                                switch (VotePerson.Candidates.Count)
                                {
                                    case 3:
                                    case 4:
                                    case 5:
                                        Window.openEnd = new Vector2(0, -160);
                                        break;
                                    default:
                                        Window.openEnd = new Vector2(0, -280);
                                        break;
                                }

                                for (int i = 0; i < VotePerson.Candidates.Count; i++)
                                {
                                    personEntry = Instantiate(PersonElement, Vertical.transform, false);
                                    personEntry.gameObject.SetActive(true);

                                    // Here the vote button is hidden and the row only shows the
                                    // candidate and a bar coloured by party.
                                    personEntry.Vote.gameObject.SetActive(false);

                                    personEntry.Bar.Image.color = VotePerson.Candidates[i].Party.ColorData.Color;
                                    personEntry.Person.Person = VotePerson.Candidates[i];
                                    personEntry.Person.Initialize(Window);

                                    PersonEntries.Add(personEntry);
                                }

                                // Only page 4 is the finished state. Setting displayStatus to
                                // 1 (ready) makes Refresh show final totals and percentages instead of
                                // the animated values.
                                if (ID == 4)
                                {
                                    VotePerson.displayStatus = 1;
                                    Refresh();
                                }
                                break;
                        }
                    }
                    else
                    {
                        // With no candidates the page shows only the president header and the
                        // no-candidate notice.
                        Window.openEnd = new Vector2(0, -350);
                        President.SetActive(true);
                        NoCandidate.SetActive(true);
                    }

                    break;

                case 3:
                    Vertical.SetActive(true);

                    if (PersonEntries != null) foreach (var entry in PersonEntries) Destroy(entry.gameObject);

                    // Looks up past _Election entries relative to this vote's Turn. Only element 0
                    // of the result is inspected below.
                    var pastElections = Instance.Country.Calendar.GetPastElements<_Election>(VotePerson.Turn);
                    President.SetActive(true);

                    // Leaders are listed only when that election exists and is Checked. Otherwise
                    // the window gets a taller opening and no new rows are built.
                    if (pastElections.Count > 0 && pastElections[0].Checked)
                    {
                        Window.openEnd = new Vector2(0, -200);
                        PersonEntries = new List<UICalendarPersonElement>();
                        // With amendment value 28, every active party's leader is listed by
                        // Voters, highest first; any other value lists only the top two. For
                        // example, with parties at 40, 35 and 25 voters, setting 28 lists three
                        // leaders and any other setting lists the first two.
                        var parties = Instance.Country.CheckAmendment(65) == 28 ? Instance.Country.PartiesActive.OrderByDescending(x => x.Voters).ToList() :
                                                                                                                            Instance.Country.PartiesActive.OrderByDescending(x => x.Voters).Take(2).ToList();
                        for (int i = 0; i < parties.Count; i++)
                        {
                            personEntry = Instantiate(PersonElement, Vertical.transform, false);
                            personEntry.gameObject.SetActive(true);

                            personEntry.Bar.gameObject.SetActive(false);
                            personEntry.Vote.gameObject.SetActive(false);

                            personEntry.Person.Person = parties[i].Leader;
                            personEntry.Person.Initialize(Window);

                            PersonEntries.Add(personEntry);
                        }
                    }
                    else Window.openEnd = new Vector2(0, -500);

                    break;
            }
            // Runs after every branch, including IDs that build nothing.
            RefreshLanguage();
            RefreshFonts();
        }
        /// <summary>
        /// Rewrites the numbers on the rows built by Initialize from VotePerson.Data and its
        /// display fields. With no Data it only shows the no-candidate notice and leaves the rows
        /// untouched.
        /// </summary>
        internal override void Refresh()
        {
            if (VotePerson.Data.Count > 0)
            {
                switch (Instance.Country.CheckAmendment(65))
                {
                    default:
                        // The loop runs over Candidates, so displayValues and PersonEntries must
                        // each hold at least that many items.
                        for (int i = 0; i < VotePerson.Candidates.Count; i++)
                        {
                            PersonEntries[i].Vote.Count.text = VotePerson.displayValues[i].ToString();
                        }
                        break;
                    case 16:
                    case 28:
                        Turnout.SetActive(true);
                        // sum feeds the percentages and topVotes scales the bars, so the leading
                        // candidate always fills the full 380 units. For example, with 300 votes
                        // against a top of 600, the bar is 190 units long. If every candidate has
                        // zero votes, the divisions here give NaN or infinity.
                        var sum = VotePerson.Data.Sum(x => x.Votes);
                        // The outer Data.Count check guarantees there is an element for
                        // FirstOrDefault to return.
                        var topVotes = VotePerson.Data.OrderByDescending(x => x.Votes).FirstOrDefault().Votes;
                        float barMax = 380;

                        switch (VotePerson.displayStatus)
                        {
                            // 0 is the counting animation. It reads the interim displayValues
                            // and displayTurnout, with no percentages.
                            case 0:
                                TurnoutValue.text = VotePerson.displayTurnout.ToString("F0");
                                for (int i = 0; i < VotePerson.Candidates.Count; i++)
                                {
                                    PersonEntries[i].Bar.Value.text = VotePerson.displayValues[i].ToString("F0");
                                    // Interim values are scaled against the final top tally. Bars
                                    // therefore grow toward their final lengths as the count
                                    // animates, and the leader only reaches 380 at the end.
                                    PersonEntries[i].Bar.Set(VotePerson.displayValues[i] / topVotes * barMax);
                                }
                                break;
                            case 1:
                                TurnoutValue.text = VotePerson.Turnout.ToString("F0");
                                TurnoutPercentage.gameObject.SetActive(true);
                                // Suffrage is cast to float so the share is not cut by integer
                                // division. For example, a turnout of 450 out of 600 shows "|
                                // 75.0%".
                                TurnoutPercentage.text = "| " + (VotePerson.Turnout / (float)VotePerson.Suffrage * 100).ToString("F1") + "%";
                                for (int i = 0; i < VotePerson.Candidates.Count; i++)
                                {
                                    PersonEntries[i].Bar.Value.text = VotePerson.Data[i].Votes.ToString();
                                    PersonEntries[i].Bar.Percentage.gameObject.SetActive(true);
                                    // The share is of all votes cast, so 300 votes out of a sum of
                                    // 1000 shows "| 30.0%".
                                    PersonEntries[i].Bar.Percentage.text = "| " + (VotePerson.Data[i].Votes / (float)sum * 100).ToString("F1") + "%";
                                    PersonEntries[i].Bar.Set(VotePerson.Data[i].Votes / (float)topVotes * barMax);
                                }
                                break;
                        }
                        break;
                }
            }
            else NoCandidate.SetActive(true);
        }
        /// <summary>
        /// The header text comes from Language for the current country's ID.
        /// </summary>
        internal override void RefreshLanguage() => PresidentName.text = Language.GetPresident(Instance.Country.ID);
        /// <summary>
        /// Starts the vote for candidate n through vote_begin, then swaps every row's icon for its
        /// count display. Nothing happens once VotePerson is Checked or when n is not below the
        /// candidate count.
        /// </summary>
        public override void Vote(int n)
        {
            if (!VotePerson.Checked && VotePerson.Candidates.Count > n)
            {
                VotePerson.vote_begin(n);
                foreach (var entry in PersonEntries)
                {
                    entry.Vote.Icon.gameObject.SetActive(false);
                    entry.Vote.Count.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// One row of the person page, holding a person box, a vote button and a result bar. Each
    /// layout in Initialize hides the parts it does not use.
    /// </summary>
    public class UICalendarPersonElement : MonoBehaviour
    {
        public UIPersonBox Person;
        public UIVote Vote;
        public UIBar Bar;
    }
}
