/*
 * Opens the detail window for one calendar week and fills it with a page matching whatever is
 * scheduled that week, or with a menu when nothing is. Open works out a mode from whether the
 * week's element belongs to the current week and whether it is checked. It then instantiates the
 * page prefab for the element's type, hands it the window and the mode, and initializes it with
 * the typed element. The Prepare methods instead build a page for a new item and point the
 * calendar's SelectedConfirm and SelectedRequirements at that page's Confirm and Requirements.
 * Back, Close and Remove clear those hooks again, and most methods end with RefreshTurn so the
 * game reflects the changed selection.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UICalendarWindow : UIWindow
    {
        [System.NonSerialized]
        internal UICalendar Calendar;
        [System.NonSerialized]
        internal _Week Week;
        public Text WeekValue;
        public Text Year;
        public GameObject BackObject;
        public GameObject HelpObject;
        public RectTransform InterviewTransform;
        public RectTransform Animation;
        public RectTransform Panel;
        public RectTransform Scroll;
        public UICalendarMenu Menu;
        public UICalendarElection Election;
        public UICalendarEvent Event;
        public UICalendarLaw Law;
        public UICalendarPerson Person;
        public UICalendarResearch Research;
        public UICalendarInterview Interview;
        public UICalendarPoll Poll;
        public UICalendarReferendum Referendum;
        public UICalendarFundraise Fundraise;
        /// <summary>
        /// The page instance shown in Scroll. Open and each Prepare method replace it, and it is
        /// destroyed when a week without an element opens.
        /// </summary>
        internal UICalendarPage currentPage;
        private int tutorialID;
        internal override void RefreshStart()
        {
            WeekValue.text = Week.ID.ToString();
            Year.text = Week.Year.Date.ToString();
            Menu.RefreshStart();
        }
        public void Open(_Week week, bool immediate)
        {
            Week = week;
            // Past weeks get a grey background, and nothing here resets the colour for later
            // weeks.
            if (week.isPast)
            {
                Background.color = _Color.ToColor("E5E5E5FF");
            }
            // Mode is 0 with no element and 4 for any checked element. An unchecked element of the
            // current calendar week gets 2, and one of another week gets 3. Pages read this value
            // as their ID.
            int mode = 0;
            if (Week.Element != null)
            {
                if (Week.Element == Instance.Country.Calendar.Week.Element)
                {
                    if(Week.Element.Checked)
                    {
                        mode = 4;
                    }
                    else
                    {
                        mode = 2;
                    }
                }
                else if(Week.Element.Checked)
                {
                    mode = 4;
                }
                else
                {
                    mode = 3;
                }
            }
            BackObject.SetActive(false);
            // An empty week shows the menu instead of a page.
            if (Week.Element == null)
            {
                Menu.gameObject.SetActive(true);
                HelpObject.SetActive(false);
                if (currentPage != null)
                {
                    Destroy(currentPage.gameObject);
                }
            }
            else
            {
                Menu.gameObject.SetActive(false);
                // Picks the prefab by the element's runtime type.
                switch (Week.Element)
                {
                    case _Election _:
                        currentPage = Instantiate(Election, Scroll, false).GetComponent<UICalendarPage>();
                        break;
                    case _Event _:
                        currentPage = Instantiate(Event, Scroll, false).GetComponent<UICalendarPage>();
                        break;
                    case _VoteLaw _:
                        currentPage = Instantiate(Law, Scroll, false).GetComponent<UICalendarPage>();
                        break;
                    case _VotePerson _:
                        currentPage = Instantiate(Person, Scroll, false).GetComponent<UICalendarPage>();
                        break;
                    case _VoteResearch _:
                        currentPage = Instantiate(Research, Scroll, false).GetComponent<UICalendarPage>();
                        break;
                    case _Interview _:
                        currentPage = Instantiate(Interview, Scroll, false).GetComponent<UICalendarPage>();
                        break;
                    case _Poll _:
                        currentPage = Instantiate(Poll, Scroll, false).GetComponent<UICalendarPage>();
                        break;
                    case _Referendum _:
                        currentPage = Instantiate(Referendum, Scroll, false).GetComponent<UICalendarPage>();
                        break;
                    case _Fundraise _:
                        currentPage = Instantiate(Fundraise, Scroll, false).GetComponent<UICalendarPage>();
                        break;
                }
                currentPage.Window = this;
                // ID must be set before Initialize below, since pages such as the research page
                // branch on it while laying out.
                currentPage.ID = mode;
                // The element also receives the mode before the page is initialized.
                Week.Element.Open(mode);
                switch (Week.Element)
                {
                    case _Election election:
                        currentPage.GetComponent<UICalendarElection>().Initialize(election);
                        break;
                    case _Event ev:
                        currentPage.GetComponent<UICalendarEvent>().Initialize(ev);
                        break;
                    case _VoteLaw law:
                        currentPage.GetComponent<UICalendarLaw>().Initialize(law);
                        break;
                    case _VotePerson person:
                        currentPage.GetComponent<UICalendarPerson>().Initialize(person);
                        break;
                    case _VoteResearch research:
                        currentPage.GetComponent<UICalendarResearch>().Initialize(research);
                        break;
                    case _Interview interview:
                        currentPage.GetComponent<UICalendarInterview>().Initialize(interview);
                        break;
                    case _Poll poll:
                        currentPage.GetComponent<UICalendarPoll>().Initialize(poll);
                        break;
                    case _Referendum referendum:
                        currentPage.GetComponent<UICalendarReferendum>().Initialize(referendum);
                        break;
                    case _Fundraise fundraise:
                        currentPage.GetComponent<UICalendarFundraise>().Initialize(fundraise);
                        break;
                }
            }
            // Pages are initialized before this, so any openEnd they set is used when the window
            // opens.
            TransformAnimation = Animation;
            if(immediate)
            {
                Open(_OpenMode.Immediate);
            }
            else
            {
                Open(_OpenMode.Animation);
            }
            Calendar.Game.RefreshTurn();
        }
        /// <summary>
        /// Each Prepare method hides the menu, shows Back, instantiates a page, wires the
        /// calendar's confirm and requirement hooks to it and initializes it. PrepareEvent,
        /// PrepareInterview and PreparePoll cast the week's existing element, so it must already be
        /// of that type or the cast throws.
        /// </summary>
        public void PrepareEvent()
        {
            Menu.gameObject.SetActive(false);
            BackObject.SetActive(true);
            currentPage = Instantiate(Event, Scroll, false);
            currentPage.Window = this;
            Calendar.SelectedConfirm = new System.Action(currentPage.GetComponent<UICalendarEvent>().Confirm);
            Calendar.SelectedRequirements = new System.Func<bool>(currentPage.GetComponent<UICalendarEvent>().Requirements);
            currentPage.GetComponent<UICalendarEvent>().Initialize((_Event)Week.Element);
            Calendar.Game.RefreshTurn();
        }
        public void PrepareInterview()
        {
            Menu.gameObject.SetActive(false);
            BackObject.SetActive(true);
            currentPage = Instantiate(Interview, Scroll, false);
            currentPage.Window = this;
            Calendar.SelectedConfirm = new System.Action(currentPage.GetComponent<UICalendarInterview>().Confirm);
            Calendar.SelectedRequirements = new System.Func<bool>(currentPage.GetComponent<UICalendarInterview>().Requirements);
            currentPage.GetComponent<UICalendarInterview>().Initialize((_Interview)Week.Element);
            Calendar.Game.RefreshTurn();
        }
        public void PreparePoll()
        {
            Menu.gameObject.SetActive(false);
            BackObject.SetActive(true);
            currentPage = Instantiate(Poll, Scroll, false);
            currentPage.Window = this;
            Calendar.SelectedConfirm = new System.Action(currentPage.GetComponent<UICalendarPoll>().Confirm);
            Calendar.SelectedRequirements = new System.Func<bool>(currentPage.GetComponent<UICalendarPoll>().Requirements);
            currentPage.GetComponent<UICalendarPoll>().Initialize((_Poll)Week.Element);
            Calendar.Game.RefreshTurn();
        }
        /// <summary>
        /// Builds a fresh vote from the mode, cast to _Law._Mode, and a new _Law made from
        /// Lib.Laws[1], passing null as the third argument.
        /// </summary>
        public void PrepareLaw(int mode)
        {
            Menu.gameObject.SetActive(false);
            BackObject.SetActive(true);
            currentPage = Instantiate(Law, Scroll, false);
            currentPage.Window = this;
            Calendar.SelectedConfirm = new System.Action(currentPage.GetComponent<UICalendarLaw>().Confirm);
            Calendar.SelectedRequirements = new System.Func<bool>(currentPage.GetComponent<UICalendarLaw>().Requirements);
            currentPage.GetComponent<UICalendarLaw>().Initialize(new _VoteLaw((_Law._Mode)mode, new _Law(Lib.Laws[1]), null));
            Calendar.Game.RefreshTurn();
        }
        public void PrepareReferendum(int mode)
        {
            Menu.gameObject.SetActive(false);
            BackObject.SetActive(true);
            currentPage = Instantiate(Referendum, Scroll, false);
            currentPage.Window = this;
            Calendar.SelectedConfirm = new System.Action(currentPage.GetComponent<UICalendarReferendum>().Confirm);
            Calendar.SelectedRequirements = new System.Func<bool>(currentPage.GetComponent<UICalendarReferendum>().Requirements);
            // The referendum is built from the mode and the player party's leader.
            currentPage.GetComponent<UICalendarReferendum>().Initialize(
                new _Referendum((_Law._Mode)mode, null, Instance.Party.Leader));
            Calendar.Game.RefreshTurn();
        }
        public void PrepareElection(int mode)
        {
            Menu.gameObject.SetActive(false);
            BackObject.SetActive(true);
            currentPage = Instantiate(Election, Scroll, false);
            currentPage.Window = this;
            Calendar.SelectedConfirm = new System.Action(currentPage.GetComponent<UICalendarElection>().Confirm);
            Calendar.SelectedRequirements = new System.Func<bool>(currentPage.GetComponent<UICalendarElection>().Requirements);
            currentPage.GetComponent<UICalendarElection>().Initialize(new _Election(0));
            Calendar.Game.RefreshTurn();
        }
        public void Back()
        {
            // Pages change openEnd while initializing, some by adding to its current value, so it
            // must start from zero before the week is reopened.
            openEnd = new Vector2(0f , 0f);
            CloseWindows();
            // Reopens the same week immediately, which rebuilds its page, and only then clears the
            // hooks that the Prepare method set.
            Open(Week, true);
            Calendar.SelectedConfirm = null;
            Calendar.SelectedRequirements = null;
            Calendar.Game.RefreshTurn();
        }
        public void OpenCalendar()
        {
            Lib.UI.Game.Default(0);
            Instance.Game.Calendar.Open(Instance.Game);
        }
        public override void Close()
        {
            // Resets parliament state and detaches from the calendar, so SelectedConfirm and
            // SelectedRequirements no longer point at this window's page.
            Instance.Country.Parliament.Reset();
            Calendar.currentWindow = null;
            Calendar.SelectedConfirm = null;
            Calendar.SelectedRequirements = null;
            Calendar.Game.RefreshTurn();
            base.Close();
        }
        public void Remove()
        {
            // Unschedules the week's element, redraws its cell in the strip and closes, then
            // autosaves after the week is cleared.
            Week.Element = null;
            Calendar.Simple.Refresh(Week.ID);
            Close();
            Instance.Save(Instance._Type.Auto);
        }
        internal void SetTutorial(int id)
        {
            // Stored for Help; the help button is shown only after a page calls this.
            tutorialID = id;
            HelpObject.SetActive(true);
        }
        public void Help()
        {
            _Tutorial.Open(tutorialID, _Tutorial._Type.Information, _Tutorial._Option.Normal, this);
        }
    }
}
