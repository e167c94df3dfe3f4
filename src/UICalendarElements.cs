/*
 * Builds two calendar pages: one for a fundraising event and one for planning an interview. The
 * fundraising page uses its page ID to choose what Initialize builds: plain labels (1), one row
 * per fundraising result (2 and 4), or a wash offer plus a list of parties (3). Refresh then
 * updates those rows from the event's displayStatus, either with running amounts or with trend
 * arrows. On the interview page, the player first picks a member and a media outlet and confirms
 * to pay and schedule the interview. On a later page they pick a mission and, for some missions, a
 * party, ideology, law or slider value. The pick lists store each choice in the shared prepare
 * fields. Refresh, the two requirement checks and the two confirm methods all read those fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    /// <summary>
    /// Calendar page for a fundraising event; the inherited ID decides which layout Initialize
    /// builds.
    /// </summary>
    public class UICalendarFundraise : UICalendarPage
    {
        /// <summary>
        /// The event being shown; Initialize sets it, and Refresh reads its Data, displayMoney and
        /// displayStatus.
        /// </summary>
        [NonSerialized] public _Fundraise Fundraise;
        public Text Name;
        public Button Wash;
        public Text WashName;
        public Text WashCost;
        public GameObject WashLock;
        public UICalendarFundraiseElement ElementPrefab;
        /// <summary>
        /// Rows made on pages 2 and 4, in the same order as Fundraise.Data, so Refresh can index
        /// both lists by the same position.
        /// </summary>
        internal List<UICalendarFundraiseElement> Elements;
        /// <summary>
        /// Party rows made on page 3; kept only so a later Initialize can destroy them.
        /// </summary>
        internal List<UIModel1> ElementsParties;
        public Transform ElementsDirectory;

        /// <summary>
        /// Stores the event, builds the page's rows for the current ID, then sets the labels.
        /// Calling it again first destroys the rows from the previous call, so rows are not
        /// duplicated.
        /// </summary>
        internal void Initialize(_Fundraise fundraise)
        {
            Fundraise = fundraise;

            switch (ID)
            {
                case 1:
                    break;
                case 2:
                case 4:
                    // Rows from an earlier call are destroyed and the list is replaced before
                    // rebuilding.
                    if (Elements != null)
                    {
                        foreach (var element in Elements)
                        {
                            Destroy(element.gameObject);
                        }
                    }
                    Elements = new List<UICalendarFundraiseElement>();

                    // Page 4 reassigns Fundraise.Data in sorted order, so the rows below and later
                    // Refresh calls use that order. Example: B with 5, A with 9 and C with 9
                    // become A 9, C 9, B 5, because equal values fall back to party name.
                    if (ID == 4)
                    {
                        Fundraise.Data = Fundraise.Data.OrderByDescending(x => x.Value)
                        .ThenBy(x => x.Party.Name).ToList();
                    }
                    // One row per result, showing party sprite, acronym and final value.
                    for (int i = 0; i < Fundraise.Data.Count; i++)
                    {
                        var element = Instantiate(ElementPrefab, ElementsDirectory, false);
                        element.PartyIcon.sprite = Fundraise.Data[i].Party.ColorData.Party;
                        element.Acronym.text = Fundraise.Data[i].Party.Acronym;
                        element.Value.text = Fundraise.Data[i].Value.ToString();
                        Elements.Add(element);
                    }
                    // Page 4 switches the event to arrow mode and draws the arrows at once, so the
                    // row values stay final instead of being overwritten by displayMoney.
                    if (ID == 4)
                    {
                        Fundraise.displayStatus = 1;
                        Refresh();
                    }
                    break;
                case 3:
                    // The wash button sits inside a parent object, and that parent is what gets
                    // shown.
                    Wash.transform.parent.gameObject.SetActive(true);
                    WashCost.text = Fundraise.washCost.ToString();
                    // The button is enabled only when the party's black money covers the cost and
                    // the wash has not been paid; otherwise its interactable state is left as it
                    // was.
                    if (Instance.Party.Black >= Fundraise.washCost && Fundraise.washPaid == false)
                    {
                        Wash.interactable = true;
                    }
                    if (ElementsParties != null)
                    {
                        foreach (var element in ElementsParties)
                        {
                            Destroy(element.gameObject);
                        }
                    }
                    ElementsParties = new List<UIModel1>();

                    // Every party in the country is listed alphabetically by Name, using the
                    // shared Model1 row prefab under the same directory as the fundraising rows.
                    var parties = Instance.Country.Parties.OrderBy(x => x.Name);
                    foreach (var item in parties)
                    {
                        UIModel1 element = Instantiate(Lib.Prefab.Model1, ElementsDirectory, false);
                        element.Icon.sprite = item.ColorData.Party;
                        element.Text.text = item.Fullname;
                        ElementsParties.Add(element);
                    }
                    break;
                default:
                    break;
            }
            RefreshLanguage();
        }

        /// <summary>
        /// Updates existing rows and creates none. In status 0, each row shows its displayMoney
        /// entry with no decimals, so 12.6 appears as "13". In status 1, each row shows an arrow
        /// comparing its current value with its past value. Any other status changes nothing.
        /// Elements and displayMoney must have at least as many entries as Data.
        /// </summary>
        internal override void Refresh()
        {
            switch (Fundraise.displayStatus)
            {
                case 0:
                    for (int i = 0; i < Fundraise.Data.Count; i++)
                    {
                        Elements[i].Value.text = Fundraise.displayMoney[i].ToString("F0");
                    }
                    break;
                case 1:
                    for (int i = 0; i < Fundraise.Data.Count; i++)
                    {
                        Elements[i].SetArrow(Fundraise.Data[i].Value, Fundraise.Data[i].ValuePast);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets both labels on every page, including the wash label on pages that do not show the
        /// button.
        /// </summary>
        internal override void RefreshLanguage()
        {
            Name.text = Language.System.Fundraise;
            WashName.text = Language.System.Wash;
        }

        /// <summary>
        /// Runs on the wash button. It checks the black money again at click time, then pays the
        /// cost and marks the wash as paid. It adds 2 corruption and removes a random voter
        /// fraction between 0.05 and 0.30, then disables the button and autosaves.
        /// </summary>
        public void WashButton()
        {
            if (Instance.Party.Black >= Fundraise.washCost)
            {
                Instance.Party.RemoveBlack(Fundraise.washCost);
                Fundraise.washPaid = true;
                Instance.Country.AddCorruption(2);
                Instance.Party.RemoveVoters(_Random.Range(0.05f, 0.30f));
                Wash.interactable = false;
                Instance.Save(Instance._Type.Auto);
            }
        }
    }

    /// <summary>
    /// One fundraising row: party icon, acronym, amount text and a trend arrow.
    /// </summary>
    public class UICalendarFundraiseElement : MonoBehaviour
    {
        public Image PartyIcon;
        public Text Acronym;
        public Text Value;
        public Image Arrow;
        /// <summary>
        /// A past value of 0 counts as "no earlier result", so the arrow is left as it was.
        /// Otherwise the arrow is shown: value 7 against past 5 gives Up, 5 against 5 gives
        /// Constant, and 3 against 5 gives Down.
        /// </summary>
        internal void SetArrow (int value, int valuePast)
        {
            if (valuePast != 0)
            {
                Arrow.gameObject.SetActive(true);
                if (value == valuePast)
                {
                    Arrow.sprite = Instance.Game.Constant;
                }
                else if (value > valuePast)
                {
                    Arrow.sprite = Instance.Game.Up;
                }
                else
                {
                    Arrow.sprite = Instance.Game.Down;
                }
            }
        }
    }

    /// <summary>
    /// Interview page. Page 1 picks a member and a media outlet. Page 2 picks the mission and any
    /// target it needs. Page 3 shows the scheduled member and outlet. Page 4 summarises the
    /// interview with its mission.
    /// </summary>
    public class UICalendarInterview : UICalendarPage
    {
        /// <summary>
        /// On page 1 this is replaced by a new interview in Confirm; on later pages it is the
        /// existing interview being shown or completed.
        /// </summary>
        [NonSerialized] internal _Interview Interview;
        /// <summary>
        /// The choice made in the media pick list. Its box is moved under MediaBox, where it is
        /// child 0.
        /// </summary>
        [NonSerialized] internal _Media prepareMedia;
        /// <summary>
        /// The chosen member. Page 1 shows the media panel only after this is set.
        /// </summary>
        [NonSerialized] internal _Person preparePerson;
        /// <summary>
        /// The chosen mission. Party, ideology and law picks write their IDs into its
        /// Settings.Data.
        /// </summary>
        [NonSerialized] internal _Mission prepareMission;
        /// <summary>
        /// Set only for missions 2 and 15; its ID is also held in prepareMission.Settings.Data.
        /// </summary>
        [NonSerialized] internal _Party prepareParty;
        [NonSerialized] internal _Ideology prepareIdeology;
        [NonSerialized] internal _Law prepareLaw;
        public Text Title;
        public Text MemberName;
        public Transform MemberBox;
        public Text MediaName;
        public Transform MediaBox;
        public Text MissionName;
        public Transform MissionBox;
        public Text PartyName;
        public Transform PartyBox;
        public Text IdeologyName;
        public Transform IdeologyBox;
        public Text LawName;
        public Transform LawBox;
        public GameObject Person;
        public GameObject Media;
        public GameObject Cost;
        public GameObject Followers;
        public GameObject Mission;
        public GameObject Party;
        public GameObject Ideology;
        public GameObject Law;
        public GameObject Slider;
        public Slider SliderSettings;
        public Text SliderName;
        public Text SliderValue;
        public Image SliderIcon;
        public Text FollowersName;
        public Text FollowersValue;
        public GameObject ViewPerson;
        public Text ViewPersonName;
        public Image ViewPersonIcon;
        public GameObject ViewMedia;
        public Text ViewMediaName;
        public Image ViewMediaIcon;
        public GameObject ViewMission;
        public Text ViewMissionName;
        public Image ViewMissionIcon;
        public Text CostName;
        public Text CostValue;

        /// <summary>
        /// The member panel is shown only on page 1, the page where a member is chosen. Refresh and
        /// RefreshLanguage then fill the rest.
        /// </summary>
        internal void Initialize(_Interview interview)
        {
            Interview = interview;

            switch (ID)
            {
                case 1:
                    Person.SetActive(true);
                    break;
                default:
                    Person.SetActive(false);
                    break;
            }
            Refresh();
            RefreshLanguage();
        }

        /// <summary>
        /// Re-run after every pick. It shows the panels the current page allows, then refreshes the
        /// game's turn display. On page 1, the cost is priced from the chosen media, the chosen
        /// member and the window's week turn, so it matches what Requirements and Confirm compute.
        /// </summary>
        internal override void Refresh()
        {
            Window.SetTutorial(6);
            switch (ID)
            {
                case 1:
                    if (preparePerson != null)
                    {
                        Media.SetActive(true);
                    }
                    if (prepareMedia != null)
                    {
                        Cost.SetActive(true);
                        CostValue.text = _Interview.Price(prepareMedia, preparePerson, Window.Week.Turn).ToString();
                    }
                    break;
                case 2:
                    Followers.SetActive(true);
                    FollowersValue.text = Interview.Followers.Count.ToString();

                    ViewMedia.SetActive(true);
                    ViewMediaName.text = Interview.Media.Data.NameDisplay;
                    ViewMediaIcon.sprite = Interview.Media.Data.Sprite;
                    Mission.SetActive(true);
                    // On the second page the calendar's confirm button checks RequirementsMission
                    // and runs ConfirmMission.
                    Window.Calendar.SelectedRequirements = RequirementsMission;
                    Window.Calendar.SelectedConfirm = ConfirmMission;
                    // Once a mission is chosen, all option panels are hidden and only the one the
                    // mission ID needs is shown. The ID groups match those checked in
                    // RequirementsMission.
                    if (prepareMission != null)
                    {
                        Party.SetActive(false);
                        Slider.SetActive(false);
                        Ideology.SetActive(false);
                        Law.SetActive(false);
                        switch (prepareMission.ID)
                        {
                            // Budget mission: the slider runs from Offset+20 to Offset+100 in
                            // steps of 20, where Offset is Budget minus BudgetEvents. Example:
                            // Budget 500 and BudgetEvents 100 give Offset 400 and a range of 420
                            // to 500. Each Refresh resets the slider to its minimum.
                            case 3:
                                Slider.SetActive(true);
                                SliderIcon.sprite = UI.Sprite(1, 0);
                                SliderName.text = Language.System.Budget;
                                prepareMission.Settings.Icon = new _Icon(1, 0);
                                prepareMission.Settings.Offset = Instance.Country.Budget - Instance.Country.BudgetEvents;
                                prepareMission.Settings.Step = 20;
                                prepareMission.Settings.Min = prepareMission.Settings.Offset + 20;
                                prepareMission.Settings.Max = prepareMission.Settings.Offset + 100;
                                SliderSettings.minValue = prepareMission.Settings.Min;
                                SliderSettings.maxValue = prepareMission.Settings.Max;
                                SliderSettings.value = SliderSettings.minValue;
                                RefreshSlider();
                                break;
                            // Happiness mission: the same scheme with step 1 and a range of
                            // Offset+1 to Offset+5. Example: Happiness 60 and HappinessEvents 10
                            // give 51 to 55.
                            case 4:
                                Slider.SetActive(true);
                                SliderIcon.sprite = UI.Sprite(2, 0);
                                SliderName.text = Language.System.Happiness;
                                prepareMission.Settings.Icon = new _Icon(2, 0);
                                prepareMission.Settings.Offset = Instance.Country.Happiness - Instance.Country.HappinessEvents;
                                prepareMission.Settings.Step = 1;
                                prepareMission.Settings.Min = prepareMission.Settings.Offset + 1;
                                prepareMission.Settings.Max = prepareMission.Settings.Offset + 5;
                                SliderSettings.minValue = prepareMission.Settings.Min;
                                SliderSettings.maxValue = prepareMission.Settings.Max;
                                SliderSettings.value = SliderSettings.minValue;
                                RefreshSlider();
                                break;
                            // These missions need a target party.
                            case 2:
                            case 15:
                                Party.SetActive(true);
                                break;
                            case 19:
                            case 20:
                                Ideology.SetActive(true);
                                break;
                            case 25:
                            case 26:
                                Law.SetActive(true);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // Summary page for an interview whose mission is already set; nothing here can be
                // changed.
                case 4:
                    Window.openEnd = new Vector2(0, -150);
                    Followers.SetActive(true);
                    FollowersValue.text = Interview.Followers.Count.ToString();

                    ViewMedia.SetActive(true);
                    ViewMediaName.text = Interview.Media.Data.NameDisplay;
                    ViewMediaIcon.sprite = Interview.Media.Data.Sprite;
                    ViewMission.SetActive(true);

                    // For missions 3 and 4, the name is element 1 of that mission's localized
                    // entries followed by the chosen slider value. Other missions use their name
                    // for the current country.
                    switch (Interview.Mission.ID)
                    {
                        case 3:
                        case 4:
                            ViewMissionName.text = Language.Missions[Interview.Mission.ID].Elements[1].Remove() + Interview.Mission.Settings.Value.ToString();
                            break;
                        default:
                            ViewMissionName.text = Interview.Mission.GetName(Instance.Country.ID).Remove();
                            break;
                    }

                    ViewMissionIcon.sprite = UIMission.Sprite(Interview.Mission);
                    ViewPerson.SetActive(true);
                    ViewPersonName.text = Interview.Member.Name;
                    // The icon comes from the member's party colours and depends on sex; any other
                    // sex value leaves the sprite unchanged.
                    switch (Interview.Member.Sex)
                    {
                        case _Person._Sex.Man:
                            ViewPersonIcon.sprite = Interview.Member.Party.ColorData.Man;
                            break;
                        case _Person._Sex.Woman:
                            ViewPersonIcon.sprite = Interview.Member.Party.ColorData.Woman;
                            break;
                        default:
                            break;
                    }
                    break;
                // Page 3 shows only the scheduled member, using the member's own sprite, and the
                // media outlet.
                case 3:
                    Window.openEnd = new Vector2(0, -280);
                    ViewPerson.SetActive(true);
                    ViewMedia.SetActive(true);
                    ViewPersonIcon.sprite = Interview.Member.Sprite;
                    ViewPersonName.text = Interview.Member.Name;
                    ViewMediaName.text = Interview.Media.Data.NameDisplay;
                    ViewMediaIcon.sprite = Interview.Media.Data.Sprite;
                    break;
                default:
                    break;
            }
            Window.Calendar.Game.RefreshTurn();
        }

        /// <summary>
        /// Page 1 needs only the title and the cost label. The other pages label the mission,
        /// target and followers panels. The member and media labels are set on every page.
        /// </summary>
        internal override void RefreshLanguage()
        {
            switch (ID)
            {
                case 1:
                    Title.text = Language.Description.NewInterview;
                    CostName.text = Language.System.Cost;
                    break;
                default:
                    MissionName.text = Language.System.Action;
                    PartyName.text = Language.System.Party;
                    IdeologyName.text = Language.System.Ideology;
                    LawName.text = Language.System.Law;
                    FollowersName.text = Language.System.Followers;
                    Title.text = Language.System.Interview;
                    break;
            }
            MemberName.text = Language.System.Member;
            MediaName.text = Language.System.Media;
        }

        /// <summary>
        /// Runs when the slider moves and after Refresh sets up missions 3 and 4, so prepareMission
        /// must be set. The settings value it stores is what the mission later carries.
        /// </summary>
        public void RefreshSlider()
        {
            prepareMission.Settings.Value = _Math.Round(SliderSettings.value);
            // Snaps the value down to Offset plus a multiple of Step. With Step 20 and Offset 100,
            // the range is 120 to 200, and a slider value of 167 becomes 160.
            prepareMission.Settings.Value -= (prepareMission.Settings.Value - prepareMission.Settings.Offset) % prepareMission.Settings.Step;
            // The label shows the snapped value, not the raw slider position.
            SliderValue.text = prepareMission.Settings.Value.ToString();
            Window.Calendar.Game.RefreshTurn();
        }

        /// <summary>
        /// Lists the party's members. Members with Busy above 0 are greyed out and cannot be
        /// clicked.
        /// </summary>
        public void OpenPersons()
        {
            UIList personList = Instantiate(Lib.Prefab.List, Window.Transform, false);
            personList.Open(Window);
            foreach (_Person person in Instance.Party.Members)
            {
                UIPersonBox personBox = Instantiate(Lib.Prefab.PersonBox, personList.Directory, false);
                personBox.Person = person;
                personBox.RefreshStart();
                if (personBox.Person.Busy > 0)
                {
                    personBox.Button.targetGraphic.color = UI.ColorDisabled;
                    personBox.Button.interactable = false;
                }
                else
                {
                    // A new pick destroys the previous choice's box (child 0 of MemberBox). It
                    // then moves the clicked box out of the list into MemberBox, where raycasting
                    // is turned off so it no longer acts as a button, and finally closes the list
                    // and refreshes.
                    personBox.Action = () =>
                    {
                        if (preparePerson != null)
                        {
                            Destroy(MemberBox.GetChild(0).gameObject);
                        }
                        preparePerson = personBox.Person;
                        personBox.transform.SetParent(MemberBox, false);
                        personBox.Button.targetGraphic.raycastTarget = false;
                        personList.Close();
                        Refresh();
                    };
                }
            }
        }

        public void OpenMedia()
        {
            UIList mediaList = Instantiate(Lib.Prefab.List, Window.Transform, false);
            mediaList.Open(Window);
            // Outlets are listed by follower count, largest first, and all of them can be picked.
            var mediaSorted = from media in Instance.Country.Media orderby media.Followers descending select media;
            foreach (_Media media in mediaSorted)
            {
                UIMediaBox mediaBox = Instantiate(Lib.Prefab.MediaBox, mediaList.Directory, false);
                mediaBox.Media = media;
                mediaBox.RefreshStart();
                mediaBox.Action = () =>
                             {
                                 if (prepareMedia != null)
                                 {
                                     Destroy(MediaBox.GetChild(0).gameObject);
                                 }
                                 prepareMedia = mediaBox.Media;
                                 mediaBox.transform.SetParent(MediaBox, false);
                                 mediaBox.Button.targetGraphic.raycastTarget = false;
                                 mediaList.Close();
                                 Refresh();
                             };
            }
        }

        public void OpenMissions()
        {
            UIList missionList = Instantiate(Lib.Prefab.List, Window.Transform, false);
            missionList.Open(Window);
            // Only missions _Mission.GetAvailable returns for this interview are listed, grouped
            // by Data.Type.
            var missionsOrdered = from mission in _Mission.GetAvailable(Interview) orderby mission.Data.Type select mission;
            foreach (_Mission mission in missionsOrdered)
            {
                UIMissionBox missionBox = Instantiate(Lib.Prefab.MissionBox, missionList.Directory, false);
                missionBox.Mission = mission;
                missionBox.Mode = 1;
                // Each listed mission gets a new settings object when the list opens, so the
                // slider values and target IDs start fresh.
                missionBox.Mission.Settings = new _ElementSettings();
                missionBox.RefreshStart();
                // Missions with Listed false are shown greyed out and cannot be picked.
                if (missionBox.Mission.Listed == false)
                {
                    missionBox.Button.targetGraphic.color = UI.ColorDisabled;
                    missionBox.Button.interactable = false;
                }
                else
                {
                    missionBox.Action = () =>
                    {
                        // Changing the mission also drops any party, ideology or law choice and
                        // its box, because those choices belong to the replaced mission's
                        // settings.
                        if (prepareMission != null)
                        {
                            Destroy(MissionBox.GetChild(0).gameObject);
                            if (prepareParty != null)
                            {
                                Destroy(PartyBox.GetChild(0).gameObject);
                                prepareParty = null;
                            }
                            if (prepareIdeology != null)
                            {
                                Destroy(IdeologyBox.GetChild(0).gameObject);
                                prepareIdeology = null;
                            }
                            if (prepareLaw != null)
                            {
                                Destroy(LawBox.GetChild(0).gameObject);
                                prepareLaw = null;
                            }
                        }
                        prepareMission = missionBox.Mission;
                        missionBox.transform.SetParent(MissionBox, false);
                        missionBox.Button.targetGraphic.raycastTarget = false;
                        missionList.Close();
                        Refresh();
                    };
                }
            }
        }

        /// <summary>
        /// Lists competing parties. Only reachable when the party panel is shown, which needs a
        /// chosen mission.
        /// </summary>
        public void OpenParties()
        {
            UIList partyList = Instantiate(Lib.Prefab.List, Window.Transform, false);
            partyList.Open(Window);
            foreach (_Party party in Instance.Party.Competitors)
            {
                UIPartyBox partyBox = Instantiate(Lib.Prefab.PartyBox, partyList.Directory, false);
                partyBox.Party = party;
                partyBox.RefreshStart();
                partyBox.Action = () =>
                 {
                     if (prepareParty != null)
                     {
                         Destroy(PartyBox.GetChild(0).gameObject);
                         // The old party's ID is removed from the mission's data before the new
                         // one is added, so the data never holds two party choices.
                         prepareMission.Settings.Data.Remove(prepareParty.ID);
                     }
                     prepareParty = partyBox.Party;
                     // The chosen party's ID takes the earlier choice's place in the mission's
                     // settings data, which the mission carries forward.
                     prepareMission.Settings.Data.Add(prepareParty.ID);
                     partyBox.transform.SetParent(PartyBox, false);
                     partyBox.Button.targetGraphic.raycastTarget = false;
                     partyList.Close();
                     Refresh();
                 };
            }
        }

        /// <summary>
        /// Same pattern as the party list, using the country's ideologies and the ideology box.
        /// </summary>
        public void OpenIdeologies()
        {
            UIList ideologyList = Instantiate(Lib.Prefab.List, Window.Transform, false);
            ideologyList.Open(Window);
            foreach (_Ideology ideology in Instance.Country.Ideologies)
            {
                UIIdeologyBox ideologyBox = Instantiate(Lib.Prefab.IdeologyBox, ideologyList.Directory, false);
                ideologyBox.Ideology = ideology;
                ideologyBox.RefreshStart();
                ideologyBox.Action = () =>
                             {
                                 if (prepareIdeology != null)
                                 {
                                     Destroy(IdeologyBox.GetChild(0).gameObject);
                                     prepareMission.Settings.Data.Remove(prepareIdeology.ID);
                                 }
                                 prepareIdeology = ideologyBox.Ideology;
                                 prepareMission.Settings.Data.Add(prepareIdeology.ID);
                                 ideologyBox.transform.SetParent(IdeologyBox, false);
                                 ideologyBox.Button.targetGraphic.raycastTarget = false;
                                 ideologyList.Close();
                                 Refresh();
                             };
            }
        }

        /// <summary>
        /// Same pattern again, using the laws the country currently has available.
        /// </summary>
        public void OpenLaws()
        {
            UIList lawList = Instantiate(Lib.Prefab.List, Window.Transform, false);
            lawList.Open(Window);
            foreach (_Law law in Instance.Country.AvailableLaws)
            {
                UILawBox lawBox = Instantiate(Lib.Prefab.LawBox, lawList.Directory, false);
                lawBox.Law = law;
                lawBox.RefreshStart();
                lawBox.Action = () =>
                             {
                                 if (prepareLaw != null)
                                 {
                                     Destroy(LawBox.GetChild(0).gameObject);
                                     prepareMission.Settings.Data.Remove(prepareLaw.ID);
                                 }
                                 prepareLaw = lawBox.Law;
                                 prepareMission.Settings.Data.Add(prepareLaw.ID);
                                 lawBox.transform.SetParent(LawBox, false);
                                 lawBox.Button.targetGraphic.raycastTarget = false;
                                 lawList.Close();
                                 Refresh();
                             };
            }
        }

        /// <summary>
        /// Page 1 gate: a member and an outlet must both be chosen, and the party's money must
        /// cover the price for this week's turn.
        /// </summary>
        internal bool Requirements()
        {
            if (prepareMedia != null && preparePerson != null
                && Instance.Party.Money >= _Interview.Price(prepareMedia, preparePerson, Window.Week.Turn))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Page 2 gate: a mission must be chosen. Missions 2/15, 19/20 and 25/26 also need their
        /// party, ideology or law. Any other mission, including the slider missions 3 and 4, passes
        /// on its own.
        /// </summary>
        internal bool RequirementsMission()
        {
            if (prepareMission != null)
            {
                switch (prepareMission.ID)
                {
                    case 2:
                    case 15:
                        if (prepareParty != null)
                        {
                            return true;
                        }
                        break;
                    case 19:
                    case 20:
                        if (prepareIdeology != null)
                        {
                            return true;
                        }
                        break;
                    case 25:
                    case 26:
                        if (prepareLaw != null)
                        {
                            return true;
                        }
                        break;
                    default:
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Schedules the interview in the country calendar at the window's week turn in Replace
        /// mode. It records the price as Expenditure and deducts that same amount from the party's
        /// money, then closes, autosaves and refreshes the member.
        /// </summary>
        internal void Confirm()
        {
            Interview = new _Interview(prepareMedia, preparePerson);
            Instance.Country.Calendar.Add(Interview, Window.Week.Turn, _Calendar.Mode.Replace);
            Interview.Expenditure = _Interview.Price(prepareMedia, preparePerson, Window.Week.Turn);
            Instance.Party.RemoveMoney(Interview.Expenditure);
            Window.Close();
            Instance.Save(Instance._Type.Auto);
            preparePerson.Refresh();
        }

        /// <summary>
        /// Completes the interview with the chosen mission. It stores the mission and its start
        /// turn and queues the voter gain. It registers the mission, raises the member's popularity
        /// by _Random.Range(2, 4) points and sets Busy to 0 so the member can be picked again. It
        /// then closes the window, autosaves and refreshes the calendar, member and party views.
        /// </summary>
        internal void ConfirmMission()
        {
            Interview.Checked = true;
            Interview.Mission = prepareMission;
            Interview.Mission.turnStarted = Instance.Turn;
            float voters = _Mission.CalcVoters(Interview.Mission) ;
            // The base gain is scaled by three times the interview's share of the country's
            // adults. The float cast keeps the division from truncating to 0. Example: base 100,
            // 200 followers and 1000 adults give 100 × 0.2 × 3 = 60.
            voters *= (float)Interview.Followers.Count / Instance.Country.Adults.Count * 3;
            // The gain is queued as two parts, 80% and 20% (48 and 12 in the example), and the
            // full amount is kept on the mission.
            Instance.Party.AddVotersQueue(.8f, new float[] { voters * .8f, voters * .2f });
            Interview.Mission.Voters = voters;
            _Mission.Add(prepareMission, false);
            Interview.Member.Popularity.AddPoints(_Random.Range(2, 4));
            Interview.Member.Busy = 0;
            Window.Close();
            Window.Calendar.Simple.Refresh(Window.Week.ID);
            Instance.Save(Instance._Type.Auto);
            Interview.Member.Refresh();
            Instance.Game.RefreshParty();
            Instance.Game.Party.RefreshFocused();
        }
    }
}
