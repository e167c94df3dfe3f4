/*
 * Drives a calendar page for opinion polls. Page 1 lets the player pick a poll template and see
 * its price, pages 2 and 4 draw a poll's results, and page 3 only switches to the view panel.
 * OpenPolls lists the country's polls, and picking one moves its box into prepareBox, stores it in
 * preparePoll and refreshes to show the cost. Requirements checks that a template is chosen and
 * affordable. Confirm then turns it into a _Poll on the calendar, charges the party and autosaves.
 * Poll.ID decides how intData and floatData are read when results are drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UICalendarPoll : UICalendarPage
    {
        [NonSerialized] public _Poll Poll;
        /// <summary>
        /// The template picked in OpenPolls. While it is null, page 1 keeps the cost panel hidden
        /// and Requirements returns false.
        /// </summary>
        [NonSerialized] internal _PollData preparePoll;

        public GameObject Prepare;
        public GameObject View;

        public UICalendarPollElement ElementPrefab;
        internal List<UICalendarPollElement> Elements;
        public UIGraph Graph;

        public GameObject Range;
        public Text RangeName;
        public Text RangeValue;

        public GameObject IconObject;
        public Text IconName;
        public Image IconImage;

        public GameObject Cost;
        public Text CostName;
        public Text MoneyCost;

        public Text prepareTitle;
        public Transform prepareBox;
        public Text viewTitle;
        public Transform viewDirectory;

        public Text QuestionName;

        private UILawBox lawbox;

        /// <summary>
        /// Poll is stored before Refresh because the view pages read Poll.ID and its data.
        /// </summary>
        internal void Initialize(_Poll poll)
        {
            Poll = poll;
            Refresh();
            RefreshLanguage();
        }
        #region Actions
        internal override void Refresh()
        {
            switch (ID)
            {
                case 1:
                    Window.SetTutorial(33);

                    Prepare.SetActive(true);
                    View.SetActive(false);

                    // The price is recomputed from the template and this week's turn on each
                    // refresh, so it follows the currently picked template.
                    if (preparePoll != null)
                    {
                        Cost.SetActive(true);
                        MoneyCost.text = _Poll.Price(preparePoll, Window.Week.Turn).ToString();
                    }
                    break;
                case 2:
                case 4:
                    Prepare.SetActive(false);
                    View.SetActive(true);

                    // Rows from an earlier refresh are destroyed before rebuilding, since Refresh
                    // runs again whenever a template is picked.
                    if (Elements != null) foreach (var element in Elements) Destroy(element.gameObject);

                    switch (Poll.ID)
                    {
                        case 1:
                            Elements = new List<UICalendarPollElement>();
                            // Each intData row holds a party ID at index 0, followed by one value
                            // per ideology in ascending ideology ID order. For example, row [3,
                            // 10, 25] shows party 3 with 10 beside the lowest-ID ideology and 25
                            // beside the next. Values and Sprites need at least as many slots as
                            // there are ideologies.
                            foreach (var row in Poll.intData)
                            {
                                var element = Instantiate(ElementPrefab, viewDirectory, false);
                                element.PartyIcon.sprite = Instance.Country.Parties.Find(x => x.ID == row[0]).ColorData.Party;
                                element.Acronym.text = Instance.Country.Parties.Find(x => x.ID == row[0]).Acronym;

                                var column = 0;
                                foreach (var ideology in Instance.Country.Ideologies.OrderBy(x => x.ID))
                                {
                                    element.Values[column].gameObject.SetActive(true);
                                    element.Values[column].text = row[column + 1].ToString();
                                    element.Sprites[column].gameObject.SetActive(true);
                                    element.Sprites[column].sprite = ideology.Data.Sprite;
                                    column++;
                                }

                                Elements.Add(element);
                            }
                            break;
                        case 2:
                            Window.openEnd = new Vector2(0, -280);
                            Graph.gameObject.SetActive(true);
                            // Only the first floatData value reaches the graph, whose two sides
                            // RefreshLanguage labels as man and woman.
                            Graph.Set(Poll.floatData[0]);
                            break;

                        case 3:
                            Elements = new List<UICalendarPollElement>();
                            // floatData[i] is the percentage for the party whose ID is
                            // intData[i][0], so both lists must match in length.
                            for (int i = 0; i < Poll.floatData.Count; i++)
                            {
                                var element = Instantiate(ElementPrefab, viewDirectory, false);
                                element.PartyIcon.sprite = Instance.Country.Parties.Find(x => x.ID == Poll.intData[i][0]).ColorData.Party;
                                element.Acronym.text = Instance.Country.Parties.Find(x => x.ID == Poll.intData[i][0]).Acronym;
                                element.PercentageObject.SetActive(true);
                                element.Percentage.text = Poll.floatData[i].ToString("F1") +"%";
                                Elements.Add(element);
                            }
                            break;
                        case 4:
                            // Cases 4 and 5 draw the same way. The first item of each intData row
                            // indexes Lib.Laws, and a new _Law built from that entry fills a law
                            // box.
                            for (int i = 0; i < Poll.intData.Count; i++)
                            {
                                lawbox = Instantiate(Lib.Prefab.LawBox, viewDirectory, false);
                                lawbox.Law = new _Law(Lib.Laws[Poll.intData[i][0]]);
                                lawbox.Initialize(Window);
                            }
                            Window.openEnd = new Vector2(0, -280);
                            break;
                        case 5:
                            for (int i = 0; i < Poll.intData.Count; i++)
                            {
                                lawbox = Instantiate(Lib.Prefab.LawBox, viewDirectory, false);
                                lawbox.Law = new _Law(Lib.Laws[Poll.intData[i][0]]);
                                lawbox.Initialize(Window);
                            }
                            Window.openEnd = new Vector2(0, -280);
                            break;
                        case 6:
                            Range.SetActive(true);
                            // Only intData[0][0] is shown, and RefreshLanguage labels it as an
                            // age.
                            RangeValue.text = Poll.intData[0][0].ToString();
                            Window.openEnd = new Vector2(0, -280);
                            break;

                        case 7:
                            IconObject.SetActive(true);
                            // intData[0][0] is matched against ideology IDs. First throws if
                            // Lib.Ideologies has no entry with that ID.
                            IconName.text = Lib.Ideologies.First(x => x.ID == Poll.intData[0][0]).Name;
                            IconImage.sprite = Lib.Ideologies.First(x => x.ID == Poll.intData[0][0]).Sprite;
                            Window.openEnd = new Vector2(0, -280);
                            break;
                    }
                    break;
                case 3:
                    Window.openEnd = new Vector2(0, -480);
                    Prepare.SetActive(false);
                    View.SetActive(true);
                    break;
            }
            // Every branch, including unmatched IDs, ends by calling RefreshTurn on the game.
            Window.Calendar.Game.RefreshTurn();
        }
        /// <summary>
        /// Page 1 labels the preparation panel. Any other page reads Poll, so Initialize must have
        /// run, and sets graph or range captions only for poll types 2 and 6.
        /// </summary>
        internal override void RefreshLanguage()
        {
            switch (ID)
            {
                case 1:
                    CostName.text = Language.System.Cost;
                    prepareTitle.text = Language.Description.NewPoll;
                    QuestionName.text = Language.System.Question;
                    break;
                default:
                    viewTitle.text = Poll.GetName(Instance.Country.ID);
                    switch (Poll.ID)
                    {
                        case 2:
                            Graph.BackgroundName.text = Language.System.Man;
                            Graph.OvergroundName.text = Language.System.Woman;
                            break;
                        case 6:
                            RangeName.text = Language.System.Age;
                            break;
                    }
                    break;
            }
        }
        public void OpenPolls()
        {
            var list = Instantiate(Lib.Prefab.List, Window.Transform, false);
            list.Open(Window);
            foreach (var pollData in Instance.Country.Polls)
            {
                var box = Instantiate(Lib.Prefab.PollBox, list.Directory, false);
                box.Poll = pollData;
                box.RefreshStart();
                // Picking a box replaces any earlier pick. The old box under prepareBox is
                // destroyed, and the new one is re-parented there and stops taking clicks. The
                // list then closes before Refresh shows the price.
                box.Action = new Action(() =>
                {
                    if (preparePoll != null) Destroy(prepareBox.GetChild(0).gameObject);
                    preparePoll = box.Poll;
                    box.transform.SetParent(prepareBox, false);
                    box.Button.targetGraphic.raycastTarget = false;
                    list.Close();
                    Refresh();
                });
            }
        }
        internal bool Requirements()
        {
            // preparePoll is used as a condition, which needs an implicit bool conversion on
            // _PollData. For example, a price of 500 against 499 money returns false.
            if (preparePoll && Instance.Party.Money >= _Poll.Price(preparePoll, Window.Week.Turn)) return true;
            return false;
        }
        /// <summary>
        /// Reads preparePoll without a null check, so Requirements must pass first. The new _Poll
        /// replaces this week's entry, records the price as its Expenditure and charges the party.
        /// The window then closes and the game autosaves.
        /// </summary>
        internal void Confirm()
        {
            Poll = new _Poll(preparePoll);
            Instance.Country.Calendar.Add(Poll, Window.Week.Turn, _Calendar.Mode.Replace);
            Poll.Expenditure = _Poll.Price(preparePoll, Window.Week.Turn);
            Instance.Party.RemoveMoney(Poll.Expenditure);
            Window.Close();
            Instance.Save(Instance._Type.Auto);
        }
        #endregion
    }

    /// <summary>
    /// Result row for party polls. Values and Sprites are filled per ideology, and the percentage
    /// parts are shown only for poll type 3.
    /// </summary>
    public class UICalendarPollElement : MonoBehaviour
    {
        public Image PartyIcon;
        public Text Acronym;

        public Text[] Values;
        public Image[] Sprites;

        public GameObject PercentageObject;
        public Text Percentage;
    }
}
