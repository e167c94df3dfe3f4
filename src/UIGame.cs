/*
 * Runs the in-game screen: a top bar of party and country figures, toggles for the party, country,
 * world and calendar windows, routes into the pause, unlock, rate and end screens, and per-frame
 * hotkeys. Initialize resets and sets up the child windows, then Refresh repaints every readout
 * from the shared Instance state. The single Refresh* methods can also be called alone after one
 * value changes. The toggle buttons call Default before opening a window, so only the intended
 * windows stay open. Three static tables map typed console command strings to actions, and the
 * Keys property merges them according to the debug mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    /// <summary>
    /// Holds Inspector references to every widget it writes, grouped by the Header attributes; none
    /// of these fields is assigned in this class, so a missing reference only surfaces when the
    /// method that uses it runs.
    /// </summary>
    public class UIGame : UIWindow
    {
        [Header("Top")]
        public Text Rank;
        public Text Time;
        public Image PartyIcon;
        public Text Members;
        [Header("Country Values")]
        public Image BudgetImage;
        public Text BudgetValue;
        public Image BudgetArrow;
        public Text BudgetBalance;
        public Text PopulationValue;
        public Image HappinessImage;
        public Text HappinessValue;
        public Text ResearchValue;
        public GameObject ResearchObject;
        public Image ResearchIcon;
        public Image ResearchArrow;
        public Text ResearchBalance;
        public Text EventsValue;
        public GameObject EventsObject;
        public Text Money;
        public Text MoneyBalance;
        public Image MoneyArrow;
        public GameObject BlackObject;
        public Text Black;
        public Text BlackBalance;
        public Image BlackArrow;
        public GameObject PercentageObject;
        public Text Percentage;
        /// <summary>
        /// Up and Down are the arrow sprites the refreshers assign when a balance is positive or
        /// negative.
        /// </summary>
        public Sprite Up;
        public Sprite Down;
        public Sprite Constant;
        public GameObject MissionObject;
        public Text MissionValue;
        public RectTransform PlenaryDirectory;
        public RectTransform GovernmentDirectory;
        [Header("Alerts")]
        public UIAlerts Alerts;
        [HideInInspector]
        internal List<UIWindow> WindowsAlerts;
        public GridLayoutGroup AlertsGrid;
        [Header("Windows")]
        public UIWorld World;
        public UIParty Party;
        public UICountry Country;
        public UICalendar Calendar;
        public Image TurnImage;
        public Button TurnButton;
        [Header("Transforms")]
        public RectTransform TurnButtonTransform;
        public RectTransform TurnImageTransform;
        public RectTransform CalendarTransform;
        public RectTransform WindowsDirectory;
        public RectTransform PopupsDirectory;
        public RectTransform PauseTransform;
        public RectTransform PartyTransform;
        public RectTransform NationTransform;
        public RectTransform CalendarDirectory;
        [Header("Background")]
        public Image WallRight;
        public Image WallLeft;
        public Image Header;
        public Image HeaderSymbol;
        public Image HeaderRepeat;
        public Image Bottom;
        public RectTransform HeaderTransform;
        public RectTransform HeaderRepeatTransform;
        public RectTransform BottomTransform;
        [Header("Lock")]
        public Image Lock;
        public UIChair Seat;
        public UIPanel Panel;
        public HorizontalLayoutGroup CountryValues;
        IEnumerator Routine;

        /// <summary>
        /// Resets the four main windows before alerts and calendar are initialized, and ends with
        /// Refresh so the top bar shows the loaded game state at once.
        /// </summary>
        internal void Initialize()
        {
            Country.Reset();
            Party.Reset();
            World.Reset();
            Calendar.Reset();
            WindowsAlerts = new List<UIWindow>();
            Alerts.Initialize();
            Calendar.Initialize();
            TurnImage.color = Color.white;
            Calendar.Simple.Directory.anchoredPosition = new Vector2(0, 0);
            // Hardcore games hide the voter percentage readout and all others show it; the object
            // is set explicitly in both branches, so its state doesn't depend on whatever the
            // previous game left.
            if (Instance.Data.hardcore)
            {
                PercentageObject.SetActive(false);
            }
            else
            {
                PercentageObject.SetActive(true);
            }
            PartyIcon.sprite = Instance.Party.ColorData.Party;
            Refresh();
        }

        /// <summary>
        /// Toggle: a press while the calendar is open closes it. When opening, Default(0) first
        /// clears other windows, and SelectedYear is set to the current calendar year before Open,
        /// so the window starts on the present year.
        /// </summary>
        public void ButtonCalendar()
        {
            if (Calendar.isOpen)
            {
                Calendar.Close();
            }
            else
            {
                Default(0);
                Calendar.SelectedYear = Instance.Country.Calendar.Year;
                Calendar.Open(this);
            }
        }

        /// <summary>
        /// Same toggle pattern as ButtonCalendar for the country window; the Nation hotkey in
        /// Update calls it.
        /// </summary>
        public void ButtonCountry()
        {
            if (Country.isOpen)
            {
                Country.Close();
            }
            else
            {
                Default(0);
                Country.Open(this);
            }
        }

        /// <summary>
        /// Same toggle pattern for the party window; the Party hotkey calls it.
        /// </summary>
        public void ButtonParty()
        {
            if (Party.isOpen)
            {
                Party.Close();
            }
            else
            {
                Default(0);
                Party.Open(this);
            }
        }

        /// <summary>
        /// Same toggle pattern for the world window; the World hotkey calls it.
        /// </summary>
        public void ButtonWorld()
        {
            if (World.isOpen)
            {
                World.Close();
            }
            else
            {
                Default(0);
                World.Open(this);
            }
        }

        /// <summary>
        /// When the game screen is the current navigation target, this enables the menu canvas and
        /// moves to the pause window; otherwise it calls Pause.Resume, so one button or key both
        /// enters and leaves pause.
        /// </summary>
        public void ButtonPause()
        {
            if (UI.Navigation.Current == Lib.UI.Game)
            {
                Lib.UI.MenuCanvas.gameObject.SetActive(true);
                switch (UI.Mode)
                {
                    case _Mode.Mobile:
                        // Mobile moves both this window and the tutorial forward to Pause, with no
                        // animation argument or callbacks.
                        UI.Navigation.Move(new UIWindow[] { this, Lib.UI.Tutorial }, UI.Direction.FORWARD, new UIWindow[] { Lib.UI.Pause });
                        break;
                    case _Mode.Desktop:
                        // Desktop uses the ShiftAlphaNext animation and hands over two callbacks:
                        // the first locks navigation with Lock(2), shows the lock overlays on this
                        // window and on the tutorial, and moves the tutorial's transform to
                        // sibling index 3; the second re-activates this game object. ButtonUnlock,
                        // ButtonRate and ButtonEnd repeat the same pair.
                        UI.Navigation.Move(new UIWindow[] { this }, UI._Animation.ShiftAlphaNext, UI.Direction.FORWARD, new UIWindow[] { Lib.UI.Pause }, () =>
                        {
                            UI.Navigation.Lock(2);
                            Lock.gameObject.SetActive(true);
                            Lib.UI.Tutorial.Lock.gameObject.SetActive(true);
                            Lib.UI.Tutorial.Transform.SetSiblingIndex(3);
                        },
                        () =>
                        {
                            gameObject.SetActive(true);
                        });
                        break;
                }
            }
            else
            {
                Lib.UI.Pause.Resume();
            }
        }

        /// <summary>
        /// Uses ButtonPause's mobile and desktop split without the current-window check. Only the
        /// desktop callback sets Unlock.Mode to 1, so on mobile the unlock window keeps whatever
        /// mode it already had.
        /// </summary>
        internal void ButtonUnlock()
        {
            Lib.UI.MenuCanvas.gameObject.SetActive(true);
            switch (UI.Mode)
            {
                case _Mode.Mobile:
                    UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Unlock);
                    break;
                case _Mode.Desktop:
                    UI.Navigation.Move(new UIWindow[] { this }, UI._Animation.ShiftAlphaNext, UI.Direction.FORWARD, new UIWindow[] { Lib.UI.Unlock }, () =>
                     {
                         Lib.UI.Unlock.Mode = 1;
                         UI.Navigation.Lock(2);
                         Lock.gameObject.SetActive(true);
                         Lib.UI.Tutorial.Lock.gameObject.SetActive(true);
                         Lib.UI.Tutorial.Transform.SetSiblingIndex(3);
                     },
                    () =>
                    {
                        gameObject.SetActive(true);
                    });
                    break;
            }
        }

        /// <summary>
        /// Same route as ButtonUnlock, targeting the rate window and without setting any mode;
        /// developer keys "50" and "64" call it directly.
        /// </summary>
        internal void ButtonRate()
        {
            Lib.UI.MenuCanvas.gameObject.SetActive(true);
            switch (UI.Mode)
            {
                case _Mode.Mobile:
                    UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Rate);
                    break;
                case _Mode.Desktop:
                    UI.Navigation.Move(new UIWindow[] { this }, UI._Animation.ShiftAlphaNext, UI.Direction.FORWARD, new UIWindow[] { Lib.UI.Rate }, () =>
                    {
                        UI.Navigation.Lock(2);
                        Lock.gameObject.SetActive(true);
                        Lib.UI.Tutorial.Lock.gameObject.SetActive(true);
                        Lib.UI.Tutorial.Transform.SetSiblingIndex(3);
                    },
                    () =>
                    {
                        gameObject.SetActive(true);
                    });
                    break;
            }
        }

        /// <summary>
        /// Same route as ButtonRate, targeting the end window.
        /// </summary>
        internal void ButtonEnd()
        {
            Lib.UI.MenuCanvas.gameObject.SetActive(true);
            switch (UI.Mode)
            {
                case _Mode.Mobile:
                    UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.End);
                    break;
                case _Mode.Desktop:
                    UI.Navigation.Move(new UIWindow[] { this }, UI._Animation.ShiftAlphaNext, UI.Direction.FORWARD, new UIWindow[] { Lib.UI.End }, () =>
                    {
                        UI.Navigation.Lock(2);
                        Lock.gameObject.SetActive(true);
                        Lib.UI.Tutorial.Lock.gameObject.SetActive(true);
                        Lib.UI.Tutorial.Transform.SetSiblingIndex(3);
                    },
                    () =>
                    {
                        gameObject.SetActive(true);
                    });
                    break;
            }
        }

        /// <summary>
        /// Ends the week directly. Unlike the Turn hotkey in Update, it checks neither an active
        /// tutorial nor the navigation lock.
        /// </summary>
        public void ButtonTurn()
        {
            Instance.World.EndWeek();
        }

        /// <summary>
        /// Grows the turn image on both axes at 15 units per second until its width exceeds the
        /// starting width by 5, then shrinks it until the width is back at or just below the start.
        /// At 60 frames per second each step adds 0.25, so the grow phase takes about 20 frames and
        /// the shrink about as many again. Steps follow deltaTime, so the peak can overshoot the
        /// goal slightly.
        /// </summary>
        IEnumerator TurnAnimation()
        {
            float width = TurnImageTransform.sizeDelta.x;
            float speed = 15;
            float goal = 5;
            while (TurnImageTransform.sizeDelta.x < width + goal)
            {
                TurnImageTransform.sizeDelta = new Vector2(TurnImageTransform.sizeDelta.x + UnityEngine.Time.deltaTime * speed, TurnImageTransform.sizeDelta.y + UnityEngine.Time.deltaTime * speed);
                yield return null;
            }
            while (TurnImageTransform.sizeDelta.x > width)
            {
                TurnImageTransform.sizeDelta = new Vector2(TurnImageTransform.sizeDelta.x - UnityEngine.Time.deltaTime * speed, TurnImageTransform.sizeDelta.y - UnityEngine.Time.deltaTime * speed);
                yield return null;
            }
        }

        /// <summary>
        /// Brings the screen to a baseline before a window opens. The toggle buttons pass 0; mode 1
        /// also closes every game window on all platforms, resets the simple calendar and, in drag
        /// mode, resets the drag state of the four main windows. Each call ends by opening the
        /// simple calendar view.
        /// </summary>
        internal void Default(int mode)
        {
            // The single | evaluates both operands; the condition holds on mobile for any mode and
            // on desktop only for mode 1.
            if (UI.Mode == _Mode.Mobile | mode == 1)
            {
                // Walks from the last window to the first, so if Close removes a window from
                // Windows, no entry is skipped.
                for (int i = Windows.Count - 1; i >= 0; i--)
                {
                    Windows[i].Close();
                }
            }
            if (mode == 1)
            {
                Calendar.Simple.Reset();
            }
            // With dragging enabled the four main windows stay open and only mode 1 resets their
            // drag state; without dragging, each open main window is closed, as are the simple
            // calendar's own windows.
            if (UI.Drag)
            {
                if (mode == 1)
                {
                    Country.DragReset();
                    Party.DragReset();
                    World.DragReset();
                    Calendar.DragReset();
                }
            }
            else
            {
                if (Country.isOpen)
                {
                    Country.Close();
                }
                if (Party.isOpen)
                {
                    Party.Close();
                }
                if (World.isOpen)
                {
                    World.Close();
                }
                if (Calendar.isOpen)
                {
                    Calendar.Close();
                }
                Calendar.Simple.CloseWindows();
            }
            // On mobile the parliament state and the calendar selection are cleared as well;
            // SelectedConfirm and SelectedRequirements go to null together, and RefreshTurn
            // invokes SelectedRequirements only while SelectedConfirm is set.
            if (UI.Mode == _Mode.Mobile)
            {
                Instance.Country.Parliament.Reset();
                Calendar.SelectedWeek = null;
                Calendar.SelectedConfirm = null;
                Calendar.SelectedRequirements = null;
            }
            Calendar.Simple.Open();
        }

        /// <summary>
        /// Builds the console command table for the current debug mode: User gets UserKeys, Tester
        /// adds TesterKeys, Developer adds DeveloperKeys as well, and any other mode falls back to
        /// UserKeys. Outside User mode a new dictionary is built on every read.
        /// </summary>
        internal static Dictionary<string, Action> Keys
        {
            get
            {
                switch (Lib.UI.Debug.Mode)
                {
                    case UIDebug._DebugMode.User:
                        return UserKeys;
                    case UIDebug._DebugMode.Tester:
                        // Union compares whole key/value pairs, and distinct delegates never
                        // match, so a key defined in two tables survives Union twice; GroupBy then
                        // keeps the first occurrence. For example, a key present in both UserKeys
                        // and DeveloperKeys runs the UserKeys action.
                        return UserKeys.Union(TesterKeys).GroupBy(x => x.Key).ToDictionary(x => x.Key, x => x.First().Value);
                    case UIDebug._DebugMode.Developer:
                        return UserKeys.Union(TesterKeys).Union(DeveloperKeys).GroupBy(x => x.Key).ToDictionary(x => x.Key, x => x.First().Value);
                    default:
                        return UserKeys;
                }
            }
        }

        /// <summary>
        /// Runs all five refreshers in order. refreshActive gates only the party, money and country
        /// readouts, so time, windows and the turn button still update while it is false.
        /// </summary>
        internal void Refresh()
        {
            RefreshTime();
            RefreshCountry();
            RefreshParty();
            RefreshWindows();
            RefreshTurn();
        }

        /// <summary>
        /// Writes the member count and the voter share with two decimals (12.5 becomes "12.50"),
        /// then calls RefreshMoney. On desktop only, it counts active missions whose type isn't
        /// Victory; three active missions with one Victory show "2", and zero hides the badge.
        /// </summary>
        internal void RefreshParty()
        {
            if (!refreshActive)
            {
                return;
            }
            Members.text = Instance.Party.Members.Count.ToString();
            Percentage.text = Instance.Party.Voters.ToString("F2");
            RefreshMoney();
            if (UI.Mode == _Mode.Desktop)
            {
                int missions = Instance.Party.MissionsActive.Count(x => x.Data.Type != _Mission._Type.Victory);
                if (missions > 0)
                {
                    MissionObject.SetActive(true);
                    MissionValue.text = missions.ToString();
                }
                else
                {
                    MissionObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// In sandbox games both money readouts show "-" and their balances and arrows are hidden.
        /// Otherwise the money uses N0 group separators (12345 becomes "12,345" under an English
        /// culture). The balance sign picks the visuals: zero hides balance and arrow, positive
        /// gives a green tint and Up, negative shows the magnitude with a red tint and Down, so
        /// -150 shows "150" with the Down arrow.
        /// </summary>
        internal void RefreshMoney()
        {
            if (!refreshActive)
            {
                return;
            }
            if (Instance.Data.sandbox)
            {
                Money.text = "-";
                MoneyBalance.gameObject.SetActive(false);
                MoneyArrow.gameObject.SetActive(false);
                Black.text = "-";
                BlackBalance.gameObject.SetActive(false);
                BlackArrow.gameObject.SetActive(false);
                return;
            }
            Money.text = Instance.Party.Money.ToString("N0");
            if (Instance.Party.MoneyBalance == 0)
            {
                MoneyBalance.gameObject.SetActive(false);
                MoneyArrow.gameObject.SetActive(false);
            }
            else if (Instance.Party.MoneyBalance > 0)
            {
                MoneyBalance.gameObject.SetActive(true);
                MoneyBalance.text = Instance.Party.MoneyBalance.ToString();
                MoneyBalance.color = Color.Lerp(Color.white, Color.green, 0.5f);
                MoneyArrow.gameObject.SetActive(true);
                MoneyArrow.sprite = Up;
            }
            else
            {
                MoneyBalance.gameObject.SetActive(true);
                MoneyBalance.text = Mathf.Abs(Instance.Party.MoneyBalance).ToString();
                MoneyBalance.color = Color.Lerp(Color.white, Color.red, 0.6f);
                MoneyArrow.gameObject.SetActive(true);
                MoneyArrow.sprite = Down;
            }
            // Black money shows "-" unless it is positive. Its balance appears only when positive,
            // and the arrow's sprite isn't changed here, so it keeps the sprite it was set up
            // with.
            Black.text = Instance.Party.Black > 0 ? Instance.Party.Black.ToString("N0") : "-";
            if (Instance.Party.BlackBalance > 0)
            {
                BlackBalance.gameObject.SetActive(true);
                BlackArrow.gameObject.SetActive(true);
                BlackBalance.text = Instance.Party.BlackBalance.ToString();
                BlackBalance.color = Color.Lerp(Color.white, Color.green, 0.5f);
            }
            else
            {
                BlackBalance.gameObject.SetActive(false);
                BlackArrow.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The budget icon comes from the budget value even in sandbox, where the number shows "-".
        /// Outside sandbox the balance follows RefreshMoney's zero, positive and negative cases,
        /// but its colours come from the country's parliament data instead of fixed tints.
        /// </summary>
        internal void RefreshCountry()
        {
            if (!refreshActive)
            {
                return;
            }
            BudgetImage.sprite = _Icon.Budget(Instance.Country.Budget);
            if (Instance.Data.sandbox)
            {
                BudgetValue.text = "-";
                BudgetBalance.gameObject.SetActive(false);
                BudgetArrow.gameObject.SetActive(false);
            }
            else
            {
                BudgetValue.text = Instance.Country.Budget.ToString();
                BudgetValue.color = Instance.Country.Data.Parliament.CountryValuesColor;
                if (Instance.Country.BudgetBalance == 0)
                {
                    BudgetBalance.gameObject.SetActive(false);
                    BudgetArrow.gameObject.SetActive(false);
                }
                else if (Instance.Country.BudgetBalance > 0)
                {
                    BudgetBalance.gameObject.SetActive(true);
                    BudgetBalance.text = Instance.Country.BudgetBalance.ToString();
                    BudgetBalance.color = Instance.Country.Data.Parliament.CountryPositive;
                    BudgetArrow.gameObject.SetActive(true);
                    BudgetArrow.sprite = Up;
                }
                else
                {
                    BudgetBalance.gameObject.SetActive(true);
                    BudgetBalance.text = Mathf.Abs(Instance.Country.BudgetBalance).ToString();
                    BudgetBalance.color = Instance.Country.Data.Parliament.CountryNegative;
                    BudgetArrow.gameObject.SetActive(true);
                    BudgetArrow.sprite = Down;
                }
            }
            PopulationValue.text = Instance.Country.Population.ToString("N0");
            PopulationValue.color = Instance.Country.Data.Parliament.CountryValuesColor;
            // Only the magnitude is printed and the sign is carried by the icon from
            // _Icon.Happiness: -7 shows "7" with the icon picked for -7, and 0 shows "-".
            if (Instance.Country.Happiness != 0)
            {
                HappinessValue.text = Math.Abs(Instance.Country.Happiness).ToString();
            }
            else
            {
                HappinessValue.text = "-";
            }
            HappinessValue.color = Instance.Country.Data.Parliament.CountryValuesColor;
            HappinessImage.sprite = _Icon.Happiness(Instance.Country.Happiness);
            // With current research, the value reads progress over total, so Progress 3 and Time
            // 10 give "3/10", and the icon depends on whether the research ID is above 0. The
            // balance and arrow appear only for a positive balance, and the arrow sprite isn't set
            // here. Without current research, the whole block is hidden.
            if (Instance.Country.ResearchCurrent != null)
            {
                ResearchObject.SetActive(true);
                ResearchValue.text = Instance.Country.ResearchCurrent.Progress + "/" + Instance.Country.ResearchCurrent.Time;
                ResearchValue.color = Instance.Country.Data.Parliament.CountryValuesColor;
                ResearchIcon.sprite = Instance.Country.ResearchCurrent.ID > 0 ? UI.Sprite(18, 1) : UI.Sprite(18, 3);
                if (Instance.Country.ResearchBalance > 0)
                {
                    ResearchBalance.gameObject.SetActive(true);
                    ResearchBalance.text = Instance.Country.ResearchBalance.ToString();
                    ResearchBalance.color = Color.Lerp(Color.white, Color.green, 0.5f);
                    ResearchArrow.gameObject.SetActive(true);
                }
                else
                {
                    ResearchBalance.gameObject.SetActive(false);
                    ResearchArrow.gameObject.SetActive(false);
                }
            }
            else
            {
                ResearchObject.SetActive(false);
            }
            // The active event count is shown only on desktop; on mobile EventsObject is left as
            // it is.
            if (UI.Mode == _Mode.Desktop)
            {
                if (Instance.Country.EventsActive.Count > 0)
                {
                    EventsObject.SetActive(true);
                    EventsValue.text = Instance.Country.EventsActive.Count.ToString();
                }
                else
                {
                    EventsObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Prints the week ID and the year date on two lines. A rank appears only when the player's
        /// country has more than 0 points and the leading country, sorted by points with population
        /// breaking ties, has nonzero points. The rank itself is the 1-based position in RankPoints
        /// followed by a period, so index 2 shows "3.".
        /// </summary>
        internal void RefreshTime()
        {
            Time.text = Instance.Country.Calendar.Week.ID + "\n" + Instance.Country.Calendar.Year.Date;
            if (Instance.Country.Points > 0)
            {
                _Country first = Instance.World.Countries.OrderByDescending(x => x.Points).ThenByDescending(x => x.Population).FirstOrDefault();
                Rank.text = first.Points != 0 ? (Instance.World.RankPoints.FindIndex(x => x.ID == Instance.Country.ID) + 1) + "." : "";
            }
            else
            {
                Rank.text = "";
            }
        }

        /// <summary>
        /// Refreshes the four main windows first, then every window in Instance.Game.Windows.
        /// </summary>
        internal void RefreshWindows()
        {
            Party.RefreshFocused();
            World.RefreshFocused();
            Country.RefreshFocused();
            Calendar.RefreshFocused();
            foreach (UIWindow window in Instance.Game.Windows)
            {
                window.RefreshFocused();
            }
        }

        /// <summary>
        /// Chooses the turn button sprite by priority: the game-end sprites unless the player
        /// continues, then the pending calendar confirmation, then the icon of an unchecked week
        /// element, then the default sprite. A Status other than the three listed cases falls
        /// through to the later checks.
        /// </summary>
        internal void RefreshTurn()
        {
            // StatusID above 0 means the game has ended. Victory shows its sprite; defeat and
            // failure share the other.
            if (Instance.Data.StatusID > 0 && !Instance.Data.Continue)
            {
                switch (Instance.Data.Status)
                {
                    case Instance._Status.Victory:
                        TurnImage.sprite = UI.Sprite(19, 1);
                        return;
                    case Instance._Status.Defeat:
                    case Instance._Status.Failure:
                        TurnImage.sprite = UI.Sprite(20, 1);
                        return;
                }
            }
            if (Calendar.SelectedConfirm != null)
            {
                // SelectedRequirements is invoked as a delegate, and its result picks between the
                // two confirmation sprites.
                TurnImage.sprite = Calendar.SelectedRequirements() ? UI.Sprite(17, 0) : UI.Sprite(17, 1);
                return;
            }
            // The current week's element decides only while it is unchecked; once checked, or when
            // the week has none, the default sprite is used.
            TurnImage.sprite = Instance.Country.Calendar.Week.Element != null && !Instance.Country.Calendar.Week.Element.Checked ? Instance.Country.Calendar.Week.Element.Icon.Sprite : UI.Sprite(20, 0);
        }

        /// <summary>
        /// Per-frame hotkeys. Nothing runs while the EventSystem has a selected object, so keys
        /// typed into a focused UI element don't trigger game actions.
        /// </summary>
        void Update()
        {
            if (Main.Engine.EventSystem.currentSelectedGameObject)
            {
                return;
            }
            // The Turn key closes an active tutorial instead of ending the week; without a
            // tutorial it ends the week only while navigation is unlocked.
            if (Settings.Controls.Turn.Down())
            {
                if (_Tutorial.isActive)
                {
                    Lib.UI.Tutorial.Close();
                }
                else if (!UI.Navigation.Locked)
                {
                    Instance.World.EndWeek();
                }
            }
            // Tutorial games block every later hotkey while navigation is locked. In
            // other modes the window keys still work when locked.
            if (Instance.Data.Mode == Instance._Mode.Tutorial && UI.Navigation.Locked)
            {
                return;
            }
            // The window keys go through the toggle methods, so a second press closes the window
            // again.
            if (Settings.Controls.Party.Down())
            {
                Instance.Game.ButtonParty();
            }
            if (Settings.Controls.Nation.Down())
            {
                Instance.Game.ButtonCountry();
            }
            if (Settings.Controls.World.Down())
            {
                Instance.Game.ButtonWorld();
            }
            if (Settings.Controls.Calendar.Down())
            {
                Instance.Game.ButtonCalendar();
            }
            if (Settings.Controls.Pause.Down())
            {
                Instance.Game.ButtonPause();
            }
            // The Alert key first closes the open game window whose Mode is 1, if any, then opens
            // the first alert, so pressing it while such a window is open replaces it with the
            // first alert.
            if (Settings.Controls.Alert.Down())
            {
                if (Instance.Game.Windows.Any(x => x.Mode == 1))
                {
                    Instance.Game.Windows.Find(x => x.Mode == 1).Close();
                }
                if (Instance.Game.Alerts.Elements.Count > 0)
                {
                    Instance.Game.Alerts.Elements.First().Open();
                }
            }
            // The Close key or a right click, only while in game, closes the topmost open Game or
            // Popup window in the navigation series and returns. Each press therefore closes one
            // window, and the choice keys aren't checked in that frame.
            if (Settings.Controls.Close.Down() || Input.GetMouseButtonDown(1))
            {
                if (UI.Navigation.inGame)
                {
                    List<UIWindow> series = UI.Navigation.Series.FindAll(x => x.Type == UIWindow._Type.Game || x.Type == UIWindow._Type.Popup);
                    for (int i = series.Count - 1; i >= 0; i--)
                    {
                        // The series[i] test uses Unity's object truth check, so destroyed windows
                        // are skipped along with closed ones.
                        if (series[i] && series[i].isOpen)
                        {
                            series[i].Close();
                            return;
                        }
                    }
                }
            }
            // Choice keys 1, 2 and 3 vote options 0, 1 and 2, only when the calendar's current
            // window shows a page with ID 2; each check in the chain guards the member access
            // after it.
            if (Settings.Controls.Choice1.Down() && Calendar.currentWindow && Calendar.currentWindow.currentPage && Calendar.currentWindow.currentPage.ID == 2)
            {
                Calendar.currentWindow.currentPage.Vote(0);
            }
            if (Settings.Controls.Choice2.Down() && Calendar.currentWindow && Calendar.currentWindow.currentPage && Calendar.currentWindow.currentPage.ID == 2)
            {
                Calendar.currentWindow.currentPage.Vote(1);
            }
            if (Settings.Controls.Choice3.Down() && Calendar.currentWindow && Calendar.currentWindow.currentPage && Calendar.currentWindow.currentPage.ID == 2)
            {
                Calendar.currentWindow.currentPage.Vote(2);
            }
        }

        /// <summary>
        /// At each _Routine.Wait01 interval it logs and runs the action stored under keysPressed in
        /// the table Keys returns at that moment, looping until stopped from outside. keysPressed
        /// must name an entry for the current debug mode, because the dictionary indexer throws
        /// KeyNotFoundException for a missing key.
        /// </summary>
        IEnumerator ConsoleRoutine()
        {
            while (true)
            {
                Log.EDITOR("CONSOLE: " + keysPressed);
                Keys[keysPressed]();
                yield return _Routine.Wait01;
            }
        }

        /// <summary>
        /// When false, RefreshParty, RefreshMoney and RefreshCountry return at once, leaving those
        /// readouts as they were.
        /// </summary>
        internal bool refreshActive = true;
        /// <summary>
        /// The command text that ConsoleRoutine looks up in Keys; it starts empty.
        /// </summary>
        string keysPressed = "";

        /// <summary>
        /// The next tutorial ID opened by developer key "58"; the post-increment opens 47 on the
        /// first press and 48 on the next.
        /// </summary>
        static int tutorialCount = 47;

        /// <summary>
        /// Commands available in every debug mode. The "send" entries pass a label and file paths
        /// to Engine.ReportComplete, the "wipe" entries delete stored data, and "tester" raises the
        /// mode so TesterKeys merge in.
        /// </summary>
        internal static Dictionary<string, Action> UserKeys = new Dictionary<string, Action>()
        {
            {"send save", () =>
                {
                    // Passes only the current game's save directory, while "send saves" passes the
                    // directory of every save in Instance.Saves.
                    Engine.ReportComplete("Savegame", new string[] { Instance.Data.Directory });
                }
            },
            {"send saves", () =>
                {
                    Engine.ReportComplete("All", Instance.Saves.Select(x => x.Directory).ToArray());
                }
            },
            {"send settings", () =>
                {
                    Engine.ReportComplete("Settings", new string[] { Settings.Path });
                }
            },
            {"send parties", () =>
                {
                    Engine.ReportComplete("Parties", new string[] { Parties.Path });
                }
            },
            {"send statistics", () =>
                {
                    Engine.ReportComplete("Statistics", new string[] { Statistics.Path });
                }
            },
            {"send version", () =>
                {
                    Engine.ReportComplete("Version", new string[] { Version.Path });
                }
            },
            {"test", () =>
                {

                }
            },
            {"wipe savegame", () =>
                {
                    Instance.DeleteAll();
                }
            },
            {"wipe parties", () =>
                {
                    Parties.Delete();
                }
            },
            {"wipe statistics", () =>
                {
                    Statistics.Delete();
                }
            },
            {"wipe settings", () =>
                {
                    Settings.Delete();
                }
            },
            {"wipe all", () =>
                {
                    // After Version.Wipe, statistics, settings, parties, instances and language
                    // are loaded again in that order.
                    Version.Wipe();
                    Statistics.Load();
                    Settings.Load();
                    Parties.Load();
                    Instance.Load();
                    Language.Load();
                }
            },
            {"achievement clear all", () =>
                {
                    // Clears all achievements; the numbered entries below each complete one
                    // achievement by its number, 1 through 20.
                    _Achievement.ClearAll();
                }
            },
            {"achievement 1", () =>
                {
                    _Achievement.Complete(1);
                }
            },
            {"achievement 2", () =>
                {
                    _Achievement.Complete(2);
                }
            },
            {"achievement 3", () =>
                {
                    _Achievement.Complete(3);
                }
            },
            {"achievement 4", () =>
                {
                    _Achievement.Complete(4);
                }
            },
            {"achievement 5", () =>
                {
                    _Achievement.Complete(5);
                }
            },
            {"achievement 6", () =>
                {
                    _Achievement.Complete(6);
                }
            },
            {"achievement 7", () =>
                {
                    _Achievement.Complete(7);
                }
            },
            {"achievement 8", () =>
                {
                    _Achievement.Complete(8);
                }
            },
            {"achievement 9", () =>
                {
                    _Achievement.Complete(9);
                }
            },
            {"achievement 10", () =>
                {
                    _Achievement.Complete(10);
                }
            },
            {"achievement 11", () =>
                {
                    _Achievement.Complete(11);
                }
            },
            {"achievement 12", () =>
                {
                    _Achievement.Complete(12);
                }
            },
            {"achievement 13", () =>
                {
                    _Achievement.Complete(13);
                }
            },
            {"achievement 14", () =>
                {
                    _Achievement.Complete(14);
                }
            },
            {"achievement 15", () =>
                {
                    _Achievement.Complete(15);
                }
            },
            {"achievement 16", () =>
                {
                    _Achievement.Complete(16);
                }
            },
            {"achievement 17", () =>
                {
                    _Achievement.Complete(17);
                }
            },
            {"achievement 18", () =>
                {
                    _Achievement.Complete(18);
                }
            },
            {"achievement 19", () =>
                {
                    _Achievement.Complete(19);
                }
            },
            {"achievement 20", () =>
                {
                    _Achievement.Complete(20);
                }
            },
            {"throw", () =>
                {
                    // Throws an Exception with a fixed message from inside the action, which
                    // ConsoleRoutine calls directly.
                    throw new Exception("Just a test");
                }
            },
            {"tester", () =>
                {
                    // Switches to Tester mode, so the next read of Keys also includes TesterKeys.
                    Lib.UI.Debug.Mode = UIDebug._DebugMode.Tester;
                    Log.EDITOR("CONSOLE TESTER");
                }
            },
            {"close", () =>
                {
                    Lib.UI.Debug.Switch();
                }
            }
        };


        /// <summary>
        /// Merged on top of UserKeys in Tester and Developer modes. "user" drops back to User mode,
        /// "research all" adds each research in ResearchesLeft in game mode, and the remaining key
        /// switches to Developer mode.
        /// </summary>
        internal static Dictionary<string, Action> TesterKeys = new Dictionary<string, Action>()
        {
            {"user", () =>
                {
                    Lib.UI.Debug.Mode = UIDebug._DebugMode.User;
                }
            },
            {"research all", () =>
            {
                foreach (_ResearchData sData in Instance.Country.ResearchesLeft)
                {
                    _Research.Add(new _Research(sData), _Research.AddMode.Game);
                }
            }
            },
            {"belaueidl", () =>
                {
                    Lib.UI.Debug.Mode = UIDebug._DebugMode.Developer;
                    Log.EDITOR("CONSOLE DEVELOPER");
                }
            }
        };

        /// <summary>
        /// Merged only in Developer mode; most entries are numbered actions that change game state
        /// directly or log values.
        /// </summary>
        internal static Dictionary<string, Action> DeveloperKeys = new Dictionary<string, Action>()
        {
            {"tester", () =>
                {
                    Lib.UI.Debug.Mode = UIDebug._DebugMode.Tester;
                }
            },
            {"11", () =>
                {
                    // "11" adds 50 voters to the player's party.
                    Instance.Party.AddVoters(50);
                }
            },
            {"12", () =>
                {
                    // "12", "24" and "46" call Trends.Set with 10, 4 and 3.
                    Instance.Country.Trends.Set(10);
                }
            },
            {"13", () =>
                {
                    Log.A(_Math.Linear(70, 5, 100, 0.25f, 1, true));
                }
            },
            {"14", () =>
                {
                    Instance.Party.Leader.Leave();
                }
            },
            {"15", () =>
                {
                    // "15" picks a random available event and adds it with a random index into
                    // that event's elements.
                    _EventData sData = Instance.Country.AvailableEvents.Random();
                    _Event.Add(sData, sData.Elements.RandomIndex());
                }
            },
            {"16", () =>
            {
                _Hint.Add(Lib.Hints.Random().ID);
            }
            },
            {"17", () =>
            {
                Instance.Country.StartAnimation();
            }
            },
            {"18", () =>
            {
                Instance.World.Yearbooks.Add(new _Yearbook(Instance.Country.Calendar.Years[0]));
            }
            },
            {"19", () =>
            {
                Instance.Party.Leader.Die(_Person._DeathType.Natural);
            }
            },
            {"20", () =>
            {
                // "20" completes the game as a Victory, passing 4 and an array holding only the
                // player's country ID.
                Instance.Data.Complete(Instance._Status.Victory, 4, new int[] { Instance.Country.ID });
            }
            },
            {"21", () =>
                {
                    Instance.Party.Competitors.RandomOrDefault().Remove();
                }
            },
            {"22", () =>
                {
                    foreach (_ResearchData sData in Instance.Country.ResearchesAvailable)
                    {
                        _Research.Add(new _Research(sData), _Research.AddMode.Game);
                    }
                }
            },
            {"23", () =>
                {
                    _Research.Add(new _Research(Lib.Researches[23]), _Research.AddMode.Game);
                }
            },
            {"24", () =>
                {
                    Instance.Country.Trends.Set(4);
                    // Runs the weekly population ideology step once without ending the week.
                    Instance.Country.EndWeekPopulationIdeology();
                }
            },
            {"25", () =>
                {
                    // "25" assigns the money directly to -2, so RefreshMoney shows a negative
                    // total.
                    Instance.Party.Money = -2;
                }
            },
            {"26", () =>
                {
                    Instance.Party.AddBlack(500);
                }
            },
            {"27", () =>
                {
                    Instance.Country.RelationsParties.Set(Instance.Party, Instance.Party.Competitors[0], 3);
                }
            },
            {"28", () =>
                {
                    Instance.Party.AddVotersQueue(1, new float[] { 2, 5, 8 });
                }
            },
            {"29", () =>
                {
                    // "29" logs the names of persons whose Busy is 2, joined with ", " and ending
                    // with that separator.
                    string Persons = "";
                    foreach (_Person person in Instance.Country.Persons.FindAll (x => x.Busy == 2)) {
                        Persons += person.Name + ", ";
                    }
                    Log.A(Persons);
                }
            },
            {"30", () =>
                {
                    foreach (_Year year in Instance.Country.Calendar.Years) {
                        Log.A(year.Date);
                    }
                }
            },
            {"31", () =>
                {
                    Instance.Party.Leader.Move(Instance.Party.Competitors.Random());
                }
            },
            {"32", () =>
                {
                    // "32" schedules two referendums, one writing a random writable law and one
                    // removing a random removable law; each lawmaker is drawn from the
                    // organization with ID 2, and both go in at Instance.Turn + 2 with Shift mode.
                    _Law sLaw = new _Law(Instance.Country.AvailableLawsWrite.Random().Data);
                    sLaw.Lawmaker = Instance.World.Organizations.Find(x => x.ID == 2).Persons.Random();
                    _Referendum sReferendum = new _Referendum(_Law._Mode.Write, sLaw, sLaw.Lawmaker);
                    Instance.Country.Calendar.Add(sReferendum, Instance.Turn + 2, _Calendar.Mode.Shift);
                    sLaw = new _Law(Instance.Country.AvailableLawsRemove.Random().Data);
                    sLaw.Lawmaker = Instance.World.Organizations.Find(x => x.ID == 2).Persons.Random();
                    sReferendum = new _Referendum(_Law._Mode.Remove, sLaw, sLaw.Lawmaker);
                    Instance.Country.Calendar.Add(sReferendum, Instance.Turn + 2, _Calendar.Mode.Shift);
                }
            },
            {"33", () =>
            {
                _Message.Add(10, Instance.Party.Leader.ID);
            }
            },
            {"34", () =>
                {
                    Log.A(Instance.Country.AvailableAmendments(new _Law(Lib.Laws[77])).Count);
                }
            },
            {"35", () =>
                {
                    Lib.UI.Debug.SwitchAuto(UIDebug._AutoType.Test);
                }
            },
            {"36", () =>
                {
                    // "36" sorts by length, longest first, then by string descending: the
                    // six-letter word, then "22%" and "10%", then "th", "5%", "2%" and "1%",
                    // logged with a trailing space.
                    string[] sWords = new string[] { "10%", "2%", "5%", "morgan", "1%", "22%", "th" };
                    string sString = "";
                    foreach (string sWord in sWords.OrderByDescending(x => x.Length).ThenByDescending(x => x))
                        sString += sWord + " ";
                    Log.A(sString);
                }
            },
            {"37", () =>
                {
                    // "37" adds the first event with element 0 and sets its personID to the leader
                    // of the first competitor.
                    _Event.Add(Lib.Events[0], 0).personID = Instance.Party.Competitors[0].Leader.ID;
                }
            },
            {"38", () =>
                {
                    Instance.Country.Parliament.Government.President.Die(_Person._DeathType.Natural);
                }
            },
            {"39", () =>
                {
                    foreach (_LawData sData in Lib.Laws.Values)
                    Instance.Country.Laws.Add(new _Law(sData));
                }
            },
            {"40", () =>
                {
                    // "40" adds the event with ID 22, using an element index from _Random.Range(0,
                    // 5).
                    _Event.Add(Lib.Events.First(x => x.ID == 22), _Random.Range(0, 5));
                }
            },
            {"41", () =>
                {
                    // "41" picks a random ideology, moves a random-sized batch of citizens who
                    // don't already hold it onto it, then recomputes demands and repaints the
                    // country window.
                    int iIdeology = Instance.Country.Ideologies.Random().ID;
                    Instance.Country.Citizens.Where(x => x.ideologyID != iIdeology).Take(_Random.Range(1, 100)).ToList().ForEach(x => x.ideologyID = iIdeology);
                    Instance.Country.SetDemands();
                    Instance.Game.Country.RefreshFocused();
                }
            },
            {"42", () =>
                {
                    Instance.Country.Parliament.Plenary.Lawmakers.Random().Die(_Person._DeathType.Natural);
                }
            },
            {"43", () =>
                {
                     _Mission.Add(6, true);
                }
            },
            {"44", () =>
                {
                    Instance.Game.Alerts.RemoveAll();
                }
            },
            {"45", () =>
                {
                    foreach (_Law sLaw in Instance.Country.AvailableLawsRemove)
                    {
                        Log.B(sLaw);
                    }
                    foreach (List<int> cooldown in Instance.Country.VotesCooldown)
                    {
                        Log.A(cooldown);
                    }
                }
            },
            {"46", () =>
                {
                    Instance.Country.Trends.Set(3);
                }
            },
            {"47", () =>
                {
                    // "47" moves a random plenary lawmaker to a random competitor of that
                    // lawmaker's own party.
                    _Person sLawmaker = Instance.Country.Parliament.Plenary.Lawmakers.Random();
                    sLawmaker.Move(sLawmaker.Party.Competitors.Random());
                }
            },
            {"48", () =>
                {
                    // "48" adds a fundraise with an offset from _Random.Range(26, 52) in Shift
                    // mode.
                    Instance.Country.Calendar.Add(new _Fundraise(), _Random.Range(1 * 26, 1 * 52), _Calendar.Mode.Shift);
                }
            },
            {"49", () =>
                {
                    Instance.Party.Competitors.Random().Members.Random().Die(_Person._DeathType.Natural);
                }
            },
            {"50", () =>
                {
                    Instance.Game.ButtonRate();
                }
            },
            {"51", () =>
                {
                    // "51" and "52" pick three persons independently, so the same or different
                    // persons may lose or gain experience, popularity and loyalty points.
                    Instance.Country.Persons.Random().Experience.RemovePoints(_Random.Range(1, 10));
                    Instance.Country.Persons.Random().Popularity.RemovePoints(_Random.Range(1, 10));
                    Instance.Country.Persons.Random().Loyalty.RemovePoints(_Random.Range(1, 10));
                }
            },
            {"52", () =>
                {
                    Instance.Country.Persons.Random().Experience.AddPoints(_Random.Range(1, 10));
                    Instance.Country.Persons.Random().Popularity.AddPoints(_Random.Range(1, 10));
                    Instance.Country.Persons.Random().Loyalty.AddPoints(_Random.Range(1, 10));
                }
            },
            {"53", () =>
                {
                    // "53" adds 100 random citizens; "72" and "76" each add 200.
                    for (int iIndex = 0; iIndex < 100; iIndex++)
                    {
                        Instance.Country.AddCitizenRandom();
                    }
                }
            },
            {"54", () =>
                {
                    // "54" logs the demands, then one line per ideology; sString is reset for each
                    // ideology and the demand names are joined without a separator.
                    Log.A(Instance.Country.Demands);
                    string sString = "";
                    foreach (_Ideology sIdeology in Instance.Country.Ideologies)
                    {
                        sString = sIdeology.Data.Name + " -> ";
                        foreach (int iDemand in sIdeology.Demands)
                            sString += Instance.Country.Parameters.Where(x => x.ID == iDemand).First().Data.Name;
                        Log.B(sString);
                    }
                }
            },
            {"55", () =>
                {
                    // "55" replaces the current week's element with poll ID 3, which RefreshTurn
                    // then shows on the turn button while it is unchecked.
                    Instance.Country.Calendar.Week.Element = new _Poll(Lib.Polls.Where(x => x.ID == 3).First());
                }
            },
            {"56", () =>
                {
                    foreach (_CountryData sData in Lib.Countries.Values.ToArray().Random(2))
                        Log.A(sData.Name);
                }
            },
            {"57", () =>
                {
                    UI.Navigation.Move(Lib.UI.Game, UI.Direction.FORWARD, Lib.UI.Genuine);
                }
            },
            {"58", () =>
                {
                    // "58" opens an information tutorial with the ID held in tutorialCount.
                    _Tutorial.Open(tutorialCount++, _Tutorial._Type.Information, _Tutorial._Option.Normal);
                }
            },
            {"59", () =>
                {
                    Instance.Country.Calendar.GetWeek(53);
                }
            },
            {"60", () =>
                {
                    Instance.Country.AddLaw(new _Law(Lib.Laws[84]));
                }
            },
            {"61", () =>
                {
                    // "61" adds a deep clone of a random stored party to the country and gives the
                    // clone 5 voters.
                    _Party sParty = Parties.Data.Parties.Random().DeepCloneSerialization();
                    Instance.Country.AddParty(sParty);
                    sParty.AddVoters(5);
                }
            },
            {"62", () =>
                {
                     _Person[] persons = new _Person[] {Instance.Party.Leader};
                    Log.A(persons.Random().Name);
                }
            },
            {"63", () =>
                {
                    Log.A(Instance.World.maxParameter);
                }
            },
            {"64", () =>
                {
                    Instance.Game.ButtonRate();
                }
            },
            {"65", () =>
                {
                    Instance.Game.ButtonUnlock();
                }
            },
            {"66", () =>
                {
                    Resources.UnloadUnusedAssets();
                }
            },
            {"67", () =>
                {
                    Instance.Country.Laws.Add(new _Law(Lib.Laws[112]));
                }
            },
            {"68", () =>
                {
                    foreach (_Person member in Instance.Country.Persons)
                    {
                        member.AddRecord(3);
                    }
                }
            },
            {"69", () =>
                {
                    Instance.Party.Leader.Prison(10);
                }
            },
            {"70", () =>
                {
                    // "70" adds 20 activists to the player's party.
                    for (int i = 0; i < 20; i++)
                        Instance.Party.AddActivist();
                }
            },
            {"71", () =>
                {
                    // "71" adds 20 voters, then calls Loyalty.Add for each lawmaker of the
                    // player's party.
                    Instance.Party.AddVoters(20);
                    foreach (_Person sLawmaker in Instance.Party.Lawmakers)
                        sLawmaker.Loyalty.Add();
                }
            },
            {"72", () =>
                {
                    for (int i = 0; i < 200; i++)
                    {
                        Instance.Country.AddCitizenRandom();
                    }
                }
            },
            {"73", () =>
                {
                    // "73" loops while i is below half the seat count, so 101 seats give 51
                    // passes. Each pass picks a random competitor and moves one seat to the player
                    // only if that competitor still has lawmakers.
                    for (int i = 0; i < Instance.Country.Parliament.Plenary.SeatNumber / 2f; i++)
                    {
                        _Party party = Instance.Party.Competitors.Random();
                        if (party.Lawmakers.Count > 0)
                        {
                            party.RemoveLawmaker();
                            Instance.Party.AddLawmaker();
                        }
                    }
                    // Repaints the plenary and the party readouts after the seats have moved.
                    Instance.Country.Parliament.Plenary.Refresh();
                    Instance.Game.RefreshParty();
                }
            },
            {"74", () =>
                {
                    _Achievement.Complete(1);
                }
            },
            {"75", () =>
                {
                    foreach (_Hint sHint in Lib.Hints.Values)
                        Log.A(sHint.ID);
                }
            },
            {"76", () =>
                {
                    for (int i = 0; i < 200; i++)
                    {
                        Instance.Country.AddCitizenRandom();
                    }
                }
            },
            {"77", () =>
                {
                    // "77" logs the first three ideology numbers of each party, so each party
                    // needs at least three ideology entries or the index throws.
                    foreach (_Party sParty in Instance.Country.Parties)
                    {
                        Log.A(sParty.Ideologies[0].Number, sParty.Ideologies[1].Number, sParty.Ideologies[2].Number);
                    }
                }
            },
            {"78", () =>
                {
                    // "78" adds an election at the current turn with Shift mode.
                    Instance.Country.Calendar.Add( new _Election(0), Instance.Turn, _Calendar.Mode.Shift);
                }
            }
        };
    }
}
