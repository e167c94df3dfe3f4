/*
 * Calendar pages for elections and events, plus the cell that draws one calendar week.
 * UICalendarElection picks a layout from the page ID (1 prepares a new election, 3 shows the
 * upcoming one with a vote-buying option, 2 and 4 show result bars) and later redraws the bars
 * from the election's display state. UICalendarEvent either lets the player pick an event and size
 * it with a slider, or shows a running event with its donate, fix, steal and suppress actions.
 * Each page's Initialize stores the election or event that Refresh and the button handlers read,
 * so it must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics {
	/// <summary>
	/// Election page; ID 1 is preparation, 2 and 4 are result views, and 3 is the pre-election view
	/// with a party list.
	/// </summary>
	public class UICalendarElection : UICalendarPage
	{
		[NonSerialized]
		public _Election Election;

		public GameObject Prepare;
		public GameObject View;

		public Text CostName;
		public Text MoneyCost;

		public Text prepareTitle;

		public Text Name;

		public GameObject Turnout;
		public Text TurnoutName;
		public Text TurnoutValue;
		public Text TurnoutPercentage;

		public Text SeatsName;
		public Text SeatsValue;

		public GameObject Blank;
		public Text BlankName;
		public Text BlankValue;
		public Text BlankPercentage;

		public GameObject Threshold;
		public Text ThresholdName;
		public Text ThresholdValue;

		public Button Buy;
		public Text BuyName;
		public Text BuyCost;

		public Transform PartiesDirectory;
		/// <summary>
		/// Rows rebuilt on each ID 3 Initialize; the old rows are destroyed first so the list never
		/// duplicates.
		/// </summary>
		internal List<UIModel1> Parties;

		public UICalendarElectionElement ElementPrefab;
		/// <summary>
		/// Result rows, kept in the same order as Election.Data, because Refresh pairs Elements[i]
		/// with Data[i].
		/// </summary>
		internal List<UICalendarElectionElement> Elements;
		public Transform PartiesResultDirectory;

		internal void Initialize(_Election election)
		{
			Election = election;
			switch (ID)
			{
				case 1:
					Prepare.SetActive(true);
					View.SetActive(false);
					MoneyCost.text = Price.ToString();
					break;
				case 2:
				case 4:
					Prepare.SetActive(false);
					View.SetActive(true);
					// A Seats value of 0 falls back to the plenary's seat count.
					if (Election.Seats == 0) { SeatsValue.text = Instance.Country.Parliament.Plenary.SeatNumber.ToString(); }
					else { SeatsValue.text = Election.Seats.ToString(); }
					// The threshold row is only switched on here, when the plenary has a positive
					// threshold.
					if (Instance.Country.Parliament.Plenary.Threshold > 0) {
						Threshold.SetActive(true);
						ThresholdValue.text = (Instance.Country.Parliament.Plenary.Threshold).ToString("F0");
					}
					Turnout.SetActive(true);
					Blank.SetActive(true);
					if (Elements != null) { foreach (UICalendarElectionElement element in Elements) { Destroy(element.gameObject); } }
					Elements = new List<UICalendarElectionElement>();
					// The sort must happen before the rows are built so row i matches entry i. ID
					// 2 orders by the past percentage, ID 4 by the current one, and ties go by
					// party name.
					switch (ID)
					{
						case 2:
							Election.Data = (from x in Election.Data orderby x.PercentPast descending select x).
						   ThenBy(x => x.Party.Name).ToList();
							break;
						case 4:
							Election.Data = (from x in Election.Data orderby x.Percent descending select x).
								ThenBy(x => x.Party.Name).ToList();
							break;
					}
					for (int i = 0; i < Election.Data.Count; i++) {
						UICalendarElectionElement element = Instantiate(ElementPrefab, PartiesResultDirectory, false);
						element.PartyIcon.sprite = Election.Data[i].Party.ColorData.Party;
						element.Acronym.text = Election.Data[i].Party.Acronym;
						element.Bar.color = Election.Data[i].Party.ColorData.Color;
						// Bars start at zero width; for ID 4 the Refresh below sets them straight
						// away.
						element.Set(0f);
						Elements.Add(element);
					}
					// ID 4 jumps to the final display state (status 1) and draws it at once.
					if (ID == 4) {
						Election.displayStatus = 1;
						Refresh();
					}
					break;
				case 3:
					Prepare.SetActive(false);
					View.SetActive(true);
					// The buy row's parent is shown so the cost is visible even when the button
					// cannot be used.
					Buy.transform.parent.gameObject.SetActive(true);
					BuyCost.text = Election.votersCost.ToString();
					// Buying is enabled only when the party's black money covers the cost and it
					// has not paid yet.
					if (Instance.Party.Black >= Election.votersCost && (!Election.votersPaid)) { Buy.interactable = true; }
					if (Election.Seats == 0) { SeatsValue.text = Instance.Country.Parliament.Plenary.SeatNumber.ToString(); }
					else { SeatsValue.text = Election.Seats.ToString(); }
					if (Instance.Country.Parliament.Plenary.Threshold > 0) {
						Threshold.SetActive(true);
						ThresholdValue.text = (Instance.Country.Parliament.Plenary.Threshold).ToString("F0");
					}
					Turnout.SetActive(false);
					Blank.SetActive(false);
					if (Parties != null) { foreach (UIModel1 element in Parties) { Destroy(element.gameObject); } }
					Parties = new List<UIModel1>();
					// Parties are listed by VotersElection, highest first, with ties broken by
					// name.
					foreach (_Party item in (from x in Instance.Country.Parties orderby x.VotersElection descending select x)
						.ThenBy(x => x.Name)) {
						UIModel1 element = Instantiate(Lib.Prefab.Model1, PartiesDirectory, false);
						element.Icon.sprite = item.ColorData.Party;
						element.Text.text = item.Fullname;
						Parties.Add(element);
					}
					break;
			}
			RefreshLanguage();
		}

		/// <summary>
		/// Scales every bar against the highest current percentage, so the leading party reaches 85
		/// and gets width 1 + 85 * 2 = 171. With a leader at 40% and a party at 20%, the second bar
		/// gets 42.5, which gives width 86. Status 0 draws the running displayVotes; status 1 draws
		/// final percentages with arrows and lawmaker counts.
		/// </summary>
		internal override void Refresh()
		{
			float highest = (from x in Election.Data orderby x.Percent descending select x).FirstOrDefault().Percent;
			int size = 85;
			switch (Election.displayStatus)
			{
				case 0:
					for (int i = 0; i < Election.Data.Count; i++)
					{
						// Bars in status 0 use displayVotes[i], which must line up index by index
						// with Data and Elements.
						Elements[i].Set((Election.displayVotes[i] / highest) * size);
						Elements[i].Percentage.text = Election.displayVotes[i].ToString("F2") + "%";
						TurnoutValue.text = Election.displayTurnout.ToString("F0");
						BlankValue.text = Election.displayBlank.ToString("F0");
					}
					break;
				case 1:
					TurnoutValue.text = Election.displayTurnout.ToString("F0");
					BlankValue.text = Election.displayBlank.ToString("F0");
					TurnoutPercentage.gameObject.SetActive(true);
					// Turnout is a share of Suffrage, while blank votes are a share of Turnout. A
					// displayTurnout of 600 with a Suffrage of 1000 shows "| 60.0%".
					TurnoutPercentage.text ="| " + ((Election.displayTurnout / Election.Suffrage) * 100).ToString("F1") + "%";
					BlankPercentage.gameObject.SetActive(true);
					BlankPercentage.text= "| " + ((Election.displayBlank / Election.Turnout) * 100).ToString("F1") + "%";
					for (int i = 0; i < Election.Data.Count; i++)
					{
						Elements[i].Set((Election.Data[i].Percent / highest) * size);
						Elements[i].SetArrow(Election.Data[i].Percent, Election.Data[i].PercentPast);
						Elements[i].Percentage.text = Election.Data[i].Percent.ToString("F2") + "%";
						Elements[i].LawmakerIcon.gameObject.SetActive(true);
						Elements[i].Lawmakers.gameObject.SetActive(true);
						// Parties with no lawmakers show "-" rather than 0.
						if (Election.Data[i].Lawmakers > 0) { Elements[i].Lawmakers.text = Election.Data[i].Lawmakers.ToString(); }
						else { Elements[i].Lawmakers.text = "-"; }
					}
					break;
			}
		}

		internal override void RefreshLanguage()
		{
			Name.text = Language.System.Elections;
			ThresholdName.text = Language.System.Threshold;
			TurnoutName.text = Language.System.Turnout;
			BuyName.text = Language.System.Buy;
			CostName.text = Language.System.Cost;
			prepareTitle.text = Language.System.Elections;
			BlankName.text = Language.System.BlankVotes;
			SeatsName.text = Language.System.Seats;
		}

		/// <summary>
		/// Fixed cost of calling an election; the preparation page shows it and Confirm charges it
		/// to the country budget.
		/// </summary>
		internal static int Price { get { return 200; } }

		internal bool Requirements() {
			return true;
		}

		/// <summary>
		/// Takes the price from the budget and clears every election or _VotePerson found in the
		/// weeks GetNextWeeks returns for the chosen turn, refreshing each cleared cell. It then
		/// schedules the new election at that turn and a _VotePerson two turns later, both in Shift
		/// mode. If FindLastElements finds an election within the last 20 weeks, the party loses a
		/// random 0 to 0.5 of its voters.
		/// </summary>
		internal void Confirm()
		{
			Instance.Country.RemoveBudget(Price);
			foreach (_Week week in Instance.Country.Calendar.GetNextWeeks(Window.Week.Turn)) {
				if (week.Element is _Election) { 
					week.Element = null; 
					Instance.Game.Calendar.Simple.Refresh(week.ID); 
				}
				else if (week.Element is _VotePerson) {
					week.Element = null;
					Instance.Game.Calendar.Simple.Refresh(week.ID);
				}
			}
			Instance.Country.Calendar.Add(new _Election(0), Window.Week.Turn, _Calendar.Mode.Shift);
			Instance.Country.Calendar.Add(new _VotePerson(), Window.Week.Turn + 2, _Calendar.Mode.Shift);
			if (Instance.Country.Calendar.FindLastElements<_Election>(Window.Week, 20).Count > 0) { Instance.Party.RemoveVoters(_Random.Range(0f, 0.5f)); }
			Window.Close();
			Instance.Game.RefreshCountry();
			Instance.Save(Instance._Type.Auto);
		}

		public void BuyButton() { 
			// Funds are checked again here because the button state was set when the page opened.
			if (Instance.Party.Black >= Election.votersCost) {
				Instance.Party.RemoveBlack(Election.votersCost);
				Election.votersPaid = true;
				// Buying voters adds 4 corruption and then disables the button, so it cannot be
				// bought twice from this page.
				Instance.Country.AddCorruption(4);
				Buy.interactable = false;
				Instance.Save(Instance._Type.Auto);
			}
		}

	}
	/// <summary>
	/// One result row: party icon, acronym, a bar sized through BarLayout, a trend arrow, and
	/// lawmaker figures.
	/// </summary>
	public class UICalendarElectionElement : MonoBehaviour
	{
		public Image PartyIcon;
		public Text Acronym;
		public Image Bar;
		public LayoutElement BarLayout;
		public Image Arrow;
		public Text Percentage;
		public Text Lawmakers;
		public Image LawmakerIcon;

		internal void Set(float percent)
		{
			float size = 1f + (percent * 2); //size is one unit and if percent is equal to 100, maxSize add one aswell, so we have 1+100*2=201
			BarLayout.preferredWidth = size;
		}

		internal void SetArrow(float percent, float pastPercent)
		{
			// A past percentage of 0 means there is no earlier result to compare with, so the
			// arrow is left alone. Equal values get the Constant sprite.
			if (pastPercent != 0)
			{
				Arrow.gameObject.SetActive(true);
				if (percent == pastPercent) { Arrow.sprite = Instance.Game.Constant; }
				else if (percent > pastPercent) { Arrow.sprite = Instance.Game.Up; }
				else { Arrow.sprite = Instance.Game.Down; }
			}
		}
	}
	/// <summary>
	/// One week cell in the calendar grid, drawn from the _Week it holds.
	/// </summary>
	public class UICalendarElement : MonoBehaviour
	{
		internal _Week Week;
		public LayoutElement Layout;
		public Image Background;
		public Text Number;
		public Image Icon;
		public Image Mark;

		internal void Initialize()
		{
			Refresh();
		}

		/// <summary>
		/// A week holding an element shows that element's icon, plus its mark when it has one, in
		/// place of the number, and stays clickable even when past. An empty week shows its ID and
		/// can be clicked only if it is not in the past. Past weeks are tinted with PastColor.
		/// </summary>
		internal void Refresh()
		{
			if (Week.Element != null)
			{
				Number.enabled = false;
				Icon.sprite = Week.Element.Icon.Sprite;
				Icon.enabled = true;
				if (Week.Element.Mark != null)
				{
					Mark.sprite = Week.Element.Mark.Sprite;
					Mark.enabled = true;
				}
				else { Mark.enabled = false; }
				GetComponent<Button>().interactable = true;
				if (Week.Turn < Instance.Turn) { Background.color = Instance.Game.Calendar.PastColor; }
				else { Background.color = Color.white; }
			}
			else
			{
				if (Week.Turn < Instance.Turn) { GetComponent<Button>().interactable = false; Background.color = Instance.Game.Calendar.PastColor; }
				else { GetComponent<Button>().interactable = true; Background.color = Color.white; }
				Icon.enabled = false;
				Mark.enabled = false;
				Number.text = Week.ID.ToString();
				Number.enabled = true;
			}
		}

		public void Open()
		{
			// Clicks are ignored while Instance.RTurn is set.
			if (Instance.RTurn != null) { return; }
			Lib.UI.Game.Calendar.Open(Week);
		}

		/// <summary>
		/// Minimum and preferred sizes are both set to the same value so layout cannot stretch or
		/// shrink the square cell.
		/// </summary>
		internal void Size(float size, int fontSize)
		{
			Layout.preferredHeight = size;
			Layout.preferredWidth = size;
			Layout.minHeight = size;
			Layout.minWidth = size;
			Number.fontSize = fontSize;
		}
	}
	/// <summary>
	/// Event page; ID 1 prepares a new event from the list, and any other ID shows the event passed
	/// to Initialize.
	/// </summary>
	public class UICalendarEvent : UICalendarPage
	{
		[NonSerialized]
		public _Event Event;

		public Text NewEventName;
		public Text EventName;

		public GameObject Prepare;
		public GameObject PrepareSecond;
		public GameObject Cost;
		public Text CostName;
		public Text CostMoney;
		public GameObject CostBlackObject;
		public Text CostBlack;

		public GameObject View;

		public Text Name;

		public GameObject SliderObject;
		public Text SliderName;
		public Text SliderValue;
		public Image SliderIcon;
		public Slider Slider;

		public Transform Box;

		public Text ChangesName;

		public Text DurationName;
		public Text DurationValue;
		public Text DurationTotal;

		public GameObject Party;
		public Image PartyIcon;
		public Text PartyName;

		public Text[] Values;
		public Image[] Sprites;

		public Button DonateButton;
		public Text DonateName;
		public Text DonateValue;

		public Button FixButton;
		public Text FixName;
		public Text FixValue;

		public Button StealButton;
		public Text StealName;
		public Text[] StealValue;

		public Button SupressButton;
		public Text SupressName;
		public Text SupressValue;

		internal void Initialize(_Event e)
		{
			Event = e;
			Window.SetTutorial(29);
			// Moves where the window's opening animation ends; the value is set before any content
			// is built.
			Window.openEnd = new Vector2(0, -200);
			switch (ID) {
				case 1:
					View.SetActive(false);
					Prepare.SetActive(true);
					break;
				default:
					{
						View.SetActive(true);
						Prepare.SetActive(false);
						List<UILaw._Element> changes = UILaw.Changes(Event);
						// Ordering by the bool puts non-negative changes first, since false sorts
						// before true. Values are shown without their sign.
						changes = (from x in changes orderby x.value < 0 select x).ToList();
						// Only as many changes as there are Sprites slots are shown, and Values is
						// indexed with the same i, so it needs at least as many entries.
						for (int i = 0; i < Mathf.Min(changes.Count, Sprites.Length); i++) {
							Sprites[i].sprite = changes[i].sprite;
							Sprites[i].gameObject.SetActive(true);
							Values[i].text = Mathf.Abs(changes[i].value).ToString();
							Values[i].gameObject.SetActive(true);
						}
						if (Event.Data.Type == _Event._Type.Party) {
							Party.SetActive(true);
							PartyIcon.sprite = Event.Person.Party.ColorData.Party;
							PartyName.text = Event.Person.Party.Name;
						}
						break;
					}
			}
			Refresh();
			RefreshLanguage();
			RefreshFonts();
		}

		/// <summary>
		/// With no event chosen, the slider and cost areas are hidden. Events 9 and 20 use the
		/// slider as a percentage chance; all others use it as a duration.
		/// </summary>
		internal override void Refresh()
		{
			if (Event != null) {
				PrepareSecond.SetActive(true);
				switch (Event.ID)
				{
					case 9:
					case 20: 
						SliderName.text = Language.System.Chance;
						SliderIcon.gameObject.SetActive(false);
						break;
					default: 
						SliderName.text = Language.System.Duration;
						SliderIcon.gameObject.SetActive(true);
						break;
				}
				Cost.SetActive(true);
				// The total is shown only after the event has started counting down, that is once
				// TurnsLeft differs from Turns.
				if (Event.Turns == Event.TurnsLeft) {
					DurationValue.text = Event.TurnsLeft.ToString();
					DurationTotal.text = "";
				}
				else
				{
					DurationValue.text = Event.TurnsLeft.ToString();
					DurationTotal.text = Event.Turns.ToString();
				}
				// Suppression needs a party event that allows it and a party president. The price
				// shown is TurnsLeft * 5, so 4 turns left shows 20.
				if (Event.Data.Type == _Event._Type.Party && Event.Data.Supression && Instance.Party.President != null)
				{
					SupressButton.gameObject.SetActive(true);
					SupressValue.text = (Event.TurnsLeft * 5).ToString();
					// Every action button works only on the current turn's week and only while the
					// event has not already been donated to, fixed, stolen from or suppressed.
					SupressButton.interactable = (!Event.donated) && (Window.Week.Turn == Instance.Turn);
				}
				if (Event.Data.Donation)
				{
					// A party with a president gets Fix and Steal, which draw on the country
					// budget; otherwise it gets a plain Donate from party money.
					if (Instance.Party.President != null) {
						FixButton.gameObject.SetActive(true);
						FixValue.text = Event.CostDonate.ToString();
						StealButton.gameObject.SetActive(true);
						StealValue[0].text = Event.CostDonate.ToString();
						// The second steal figure is 70% of the donation cost rounded up, as
						// Steal pays it, so 15 shows 11.
						StealValue[1].text = _Math.RoundUp(Event.CostDonate * 0.7f).ToString();
					}
					else
					{
						DonateButton.gameObject.SetActive(true);
						DonateValue.text = Event.CostDonate.ToString();
					}
					DonateButton.interactable = (Instance.Party.Money >= Event.CostDonate) && (!Event.donated) && (Window.Week.Turn == Instance.Turn);
					FixButton.interactable = (!Event.donated) && (Window.Week.Turn == Instance.Turn);
					StealButton.interactable = (!Event.donated) && (Window.Week.Turn == Instance.Turn);
				}
			}
			else {
				PrepareSecond.SetActive(false);
				Cost.SetActive(false);
			}
		}

		internal override void RefreshLanguage()
		{
			NewEventName.text = Language.Description.NewEvent;
			EventName.text = Language.System.Event;
			CostName.text = Language.System.Cost;
			if (Event != null) { Name.text = Language.Events[Event.ID].Name; }

			ChangesName.text = Language.System.Changes;

			DurationName.text = Language.System.Duration;

			DonateName.text = Language.System.Donate;
			FixName.text = Language.System.Fix;
			StealName.text = Language.System.Steal;
			SupressName.text = Language.System.Supress;
		}

		/// <summary>
		/// Fills a list window with every available event. Events that are not listed or fail their
		/// requirements are greyed out and disabled. Choosing an enabled one moves its box into
		/// Box, replacing any earlier choice, and sets up the slider range.
		/// </summary>
		public void OpenEvents() {
			UIList list = Instantiate(Lib.Prefab.List, Window.Transform, false);
			list.Open(Window);
			foreach (_EventData item in _Event.GetAvailable()) {
				UIEventBox element = Instantiate(Lib.Prefab.EventBox, list.Directory, false);
				element.Event = new _Event(item);
				element.Mode = 1;
				element.RefreshStart();
				if (!element.Event.Listed()) {
					element.Button.targetGraphic.color = UI.ColorDisabled;
					element.Button.interactable = false;
				}
				else if (!_Event.Requirements(element.Event.Data)){
					element.Button.targetGraphic.color = UI.ColorDisabled;
					element.Button.interactable = false;
				}
				else
				{
					element.Action = delegate
					{
						if (Event != null) { Destroy(Box.GetChild(0).gameObject); }
						element.transform.SetParent(Box, false);
						// The moved box stops catching clicks, so it works as a display only.
						element.Button.targetGraphic.raycastTarget = false;
						Event = element.Event;
						Event.Settings = new _ElementSettings();
						Event.Settings.Icon = new _Icon(14, 0);
						switch (Event.ID)
						{		
							case 9: 
								Event.Settings.Offset = Instance.Country.ChanceCoup;
								Event.Settings.Step = 1;
								Event.Settings.Min = Event.Settings.Offset;
								Event.Settings.Max = Event.Settings.Offset + 10;
								break;
							case 20:
								Event.Settings.Offset = Instance.Country.ChanceRevolution;
								Event.Settings.Step = 1;
								Event.Settings.Min = Event.Settings.Offset;
								Event.Settings.Max = Event.Settings.Offset + 10;
								break;
							default:
								Event.Settings.Offset = 0;
								Event.Settings.Step = 1;
								Event.Settings.Min = Event.Settings.Offset + 2;
								Event.Settings.Max = Event.Settings.Offset + 10;
								break;
						}
						SliderObject.SetActive(true);
						Slider.minValue = Event.Settings.Min;
						Slider.maxValue = Event.Settings.Max;
						Slider.value = Slider.minValue;
						Event.Turns = Event.Settings.Value;
						Event.personID = Instance.Party.Leader.ID;
						Refresh();
						RefreshSlider();
						Window.Calendar.Game.RefreshTurn();
						list.Close();
					};
				}			
			}
		}

		/// <summary>
		/// Rounds the slider value and snaps it down to a multiple of Step. With Step 1, 7.6
		/// becomes 8 and stays 8. It then copies the value into Turns before pricing, so PriceMoney
		/// and PriceBlack see the new size.
		/// </summary>
		public void RefreshSlider()
		{
			Event.Settings.Value = _Math.Round(Slider.value);
			Event.Settings.Value -= Event.Settings.Value % Event.Settings.Step;
			switch (Event.ID)
			{
				case 9:
				case 20:
					SliderValue.text = Event.Settings.Value.ToString() + "%";
					break;
				default: 
					SliderValue.text = Event.Settings.Value.ToString();
					break;
			}
			Event.Turns = Event.Settings.Value;
			CostMoney.text = Event.PriceMoney().ToString();
			// The black-money cost row appears only when that price is positive.
			if (Event.PriceBlack() > 0) {
				CostBlackObject.SetActive(true);
				CostBlack.text = Event.PriceBlack().ToString();
			}
			else { CostBlackObject.SetActive(false); }
			Window.Calendar.Game.RefreshTurn();
		}

		public void Donate()
		{

			// The effects run in the callback passed to RemoveMoney, not straight after the call.
			Instance.Party.RemoveMoney(Event.CostDonate , delegate {
				Event.donated = true;
				Instance.Party.AddVoters(_Random.Range(0.5f, 1.3f));
				Instance.Country.RemoveCorruption(_Random.Range(2,3));
				_Achievement.Complete(22);
				Refresh();
				Instance.Save(Instance._Type.Auto);
			});
		}

		/// <summary>
		/// Pays the donation cost from the country budget and cuts the remaining turns to 70%,
		/// rounded up, so 5 turns become 4.
		/// </summary>
		public void Fix()
		{
			Instance.Country.RemoveBudget(Event.CostDonate);
			Instance.Party.AddVoters(_Random.Range(0.5f, 1.3f));
			Event.donated = true;
			Event.TurnsLeft = _Math.RoundUp(Event.TurnsLeft * 0.7f);
			Refresh();
			Instance.Game.RefreshCountry();
			Instance.Save(Instance._Type.Auto);
		}

		/// <summary>
		/// Pays the cost from the budget, credits 70% of it, rounded up, to the party as black
		/// money, and adds 3 corruption. It also stretches the remaining turns by 1.2, rounded up,
		/// so 5 turns become 6.
		/// </summary>
		public void Steal()
		{
			Instance.Country.RemoveBudget(Event.CostDonate);
			Instance.Party.AddBlack(_Math.RoundUp(Event.CostDonate * 0.7f));
			Event.donated = true;
			Instance.Country.AddCorruption(3);
			Event.TurnsLeft = _Math.RoundUp(Event.TurnsLeft * 1.2f);
			Refresh();
			Instance.Game.RefreshCountry();
			Instance.Game.RefreshMoney();
			Instance.Save(Instance._Type.Auto);
		}

		/// <summary>
		/// Ends the event at once by zeroing TurnsLeft and removing it from the country's events.
		/// The price is CostSupress, the party loses 0.5 to 1 of its voters, and democracy drops by
		/// 2.
		/// </summary>
		public void Supress()
		{
			Instance.Country.RemoveBudget(Event.CostSupress);
			Instance.Party.RemoveVoters(_Random.Range(0.5f, 1f));
			Event.donated = true;
			Instance.Country.RemoveDemocracy(2);
			Event.TurnsLeft = 0;
			Instance.Country.Events.Remove(Event);
			Refresh();
			Instance.Game.RefreshCountry();
			Instance.Save(Instance._Type.Auto);
		}

		/// <summary>
		/// Needs a chosen event with slider settings, passing event requirements, and enough money
		/// and black money for the current prices.
		/// </summary>
		internal bool Requirements()
		{
			if ((Event != null) && (Event.Settings != null) && _Event.Requirements(Event.Data) && Instance.Party.Money >= Event.PriceMoney() && Instance.Party.Black >= Event.PriceBlack()) { return true; }
			return false;
		}

		internal void Confirm()
		{
			// The expenditure is recorded before charging so the stored amounts match what is
			// taken. The event replaces whatever the chosen week held.
			Event.TurnsLeft = Event.Settings.Value;
			Instance.Country.Calendar.Add(Event, Window.Week.Turn, _Calendar.Mode.Replace);
			Event.Expenditure = Event.PriceMoney();
			Event.ExpenditureBlack = Event.PriceBlack();
			Instance.Party.RemoveMoney(Event.Expenditure);
			Instance.Party.RemoveBlack(Event.ExpenditureBlack);
			Window.Close();
			Instance.Save(Instance._Type.Auto);
		}
	}
}
