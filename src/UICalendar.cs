/*
 * Calendar window that shows all weeks of SelectedYear in Elements and opens one UICalendarWindow
 * for a chosen week next to the compact UICalendarSimple strip. RefreshAlways redraws from
 * SelectedYear, which Forward, Back, EditEnd and Open(week) change. Year IDs count from 1 at index
 * 0 of Calendar.Years, so the year shown is startYear + ID − 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace Politics
{
	public class UICalendar : UIWindow
	{
		internal _Week SelectedWeek;
		internal _Year SelectedYear;
		public InputField Year;
		public UIGame Game;
		public UICalendarSimple Simple;
		public UICalendarElement[] Elements;

		internal Action SelectedConfirm;
		internal Func<bool> SelectedRequirements;
		internal UICalendarWindow currentWindow;
		internal Color PastColor = new Color32(200,200,200,255);
		public GameObject BackObject, ForwardObject;
		
		internal override Vector2 OriginPosition
		{
			get
			{
				return new Vector2(UI.width * 0.75f, UI.height * 0.5f);
			}
		}

		internal void Initialize()
		{
			Simple.Initialize();
			SelectedYear = Instance.Country.Calendar.Year;
		}

		internal override void RefreshStart()
		{
			
		}

		/// <summary>
		/// SelectedYear.Weeks must hold at least as many weeks as Elements. Back shows from year ID
		/// 2 on, and Forward only while the selected year is before the current one.
		/// </summary>
		internal override void RefreshAlways()
		{
			Year.text = (Instance.Data.startYear + SelectedYear.ID - 1).ToString();
			for(int a = 0; a < Elements.Length; a++)
			{
				Elements[a].Week = SelectedYear.Weeks[a];
				Elements[a].Initialize();
			}
			if(SelectedYear.ID > 1)
				BackObject.SetActive(true);
			else
				BackObject.SetActive(false);

			if(Instance.Country.Calendar.Year.ID > SelectedYear.ID) 
				ForwardObject.SetActive(true);
			else
				ForwardObject.SetActive(false);
		}

		internal override void RefreshUI()
		{
			SavedPosition = OriginPosition;
		}

		/// <summary>
		/// Reopening the week already shown returns early; otherwise the current week window is
		/// closed and replaced, and on Mobile a different week first closes the calendar.
		/// </summary>
		internal void Open(_Week week)
		{
			bool reopening = false;

			if(isOpen)
			{
				reopening = true;
				if(UI.Mode == _Mode.Mobile && !(currentWindow != null && currentWindow.Week.ID == week.ID))
					Close();
			}
				

			if(currentWindow != null)
			{
				if(currentWindow.Week.ID == week.ID)
					return;
				currentWindow.Close();
				reopening = true;
			}

			SelectedYear = week.Year;
			SelectedWeek = week;

			currentWindow = Instantiate(Lib.Prefab.CalendarWindow, Game.CalendarDirectory, false);
			currentWindow.Calendar = this;
			currentWindow.Parent = Simple;
			Simple.Windows.Add(currentWindow);
			currentWindow.Open(SelectedWeek, reopening);

			var instanceRect = _Vector.ToScreenSpace(currentWindow.Transform);
			float halfWidth = instanceRect.width / 2;
			float halfHeight = instanceRect.height / 2;
			// The window sits above the Simple strip by its own half height plus half the height
			// of Simple's last element.
			float windowY = _Vector.ToScreenSpace(Simple.Transform).position.y + halfHeight + _Vector.ToScreenSpace(Simple.Elements.Last().GetComponent<RectTransform>()).height / 2;
			
			float pos;
			switch(UI.Mode)
			{
				case _Mode.Mobile: // Mobile
					pos = Screen.width / 2;
				break;
				default: // Widescreen
					if(Simple.Elements.Any(delegate(UICalendarElement Element){return Element.Week.ID == week.ID;}))
						pos = Simple.Elements.Find(Element => Element.Week.ID == week.ID).GetComponent<RectTransform>().position.x;
					else if(week.ID < Simple.FirstWeek.ID)
						pos = halfWidth;
					else 
						pos = UI.width - halfWidth;
				break;
			}

			// Clamped so the whole window stays on screen; with UI.width 1920 and a window 400
			// wide, a week at x 100 is placed at x 200.
			if(pos < halfWidth)
				currentWindow.Transform.position = new Vector2 (halfWidth, windowY);
			else if(pos > UI.width - halfWidth)
				currentWindow.Transform.position = new Vector2 (UI.width - halfWidth, windowY);
			else
				currentWindow.Transform.position = new Vector2 (pos, windowY);
		}

		public void EditYear()
		{
			Year.textComponent.text = Year.text;
		}

		/// <summary>
		/// Years outside the calendar clamp to the first or the current year; text that is not a
		/// number keeps the current selection.
		/// </summary>
		public void EditEnd()
		{
			if(int.TryParse(Year.text,out int year))
			{
				if(year < Instance.Country.Calendar.Years[0].Date)
					SelectedYear = Instance.Country.Calendar.Years[0];
				else if(year > Instance.Country.Calendar.Year.Date)
					SelectedYear = Instance.Country.Calendar.Year;
				else
					SelectedYear = Instance.Country.Calendar.Years.Find(x => x.Date == year);
			}
			RefreshAlways();
		}
		public void Forward()
		{
			// With IDs starting at 1 at index 0, Years[ID] is the next year and Years[ID-2] the
			// previous one.
			SelectedYear = Instance.Country.Calendar.Years[SelectedYear.ID];
			RefreshAlways();
		}
		public void Back()
		{
			SelectedYear = Instance.Country.Calendar.Years[SelectedYear.ID-2];
			RefreshAlways();
		}

		/// <summary>
		/// The parent argument is ignored and the window always opens under Instance.Game. On
		/// Mobile the Simple strip closes and the windows area's bottom offset becomes 110, which
		/// Close puts back to 130.
		/// </summary>
		internal override void Open(UIWindow parent = null)
		{
			base.Open(Instance.Game);

			if(UI.Mode == _Mode.Mobile)
			{
				Instance.Game.Calendar.Simple.Close();
				Instance.Game.WindowsDirectory.offsetMin = new Vector2(0,110);
			}
		}

		public override void Close()
		{
			base.Close();

			Instance.Game.Default(0);
			if(UI.Mode == _Mode.Mobile)
			{
				Instance.Game.WindowsDirectory.offsetMin = new Vector2(0,130);
			}
		}
	}
}
