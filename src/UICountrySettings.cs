/*
 * Shows a read-only summary of one country. The caller sets Data before the window refreshes.
 * RefreshAlways then fills the value texts from Data and from the global law and party
 * collections, and RefreshLanguage fills the fixed labels from the current language. The desktop
 * and mobile hooks only show or hide the frame, and Back returns to the countries list with this
 * window's Mode.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UICountrySettings : UIWindow
	{
		/// <summary>
		/// Not serialized, so the scene never fills it. It must be assigned before RefreshAlways
		/// runs, or every Data access there throws a NullReferenceException.
		/// </summary>
		[System.NonSerialized]
		internal _CountryData Data;

		public Text BackText;
		public Image Flag;
		public Text Name;
		public Text PopulationName;
		public Text PopulationValue;
		public Text BudgetName;
		public Text BudgetValue;
		public Text LawsName;
		public Text ConstitutionalValue;
		public Text LawsValue;
		public Text PartiesName;
		public Text PartiesValue;
		public Text TurnoutName;
		public Text TurnoutValue;
		public Text CorruptionName;
		public Text CorruptionValue;
		public Text LifeExpectancyName;
		public Text LifeExpectancyValue;
		public Text RegionsName;
		public Text RegionsValue;
		public Text FoundedName;
		public Text FoundedValue;

		internal override void RefreshStart()
		{

		}



		internal override void RefreshDesktop()
		{
			Background.gameObject.SetActive(true);
			Border.gameObject.SetActive(true);
		}

		internal override void RefreshMobile()
		{
			Background.gameObject.SetActive(false);
			Border.gameObject.SetActive(false);
		}

		internal override void RefreshAlways()
		{
			Flag.sprite = Data.Flag;
			Name.text = Language.Countries[Data.ID];

			PopulationValue.text = Data.Population.ToString();
			BudgetValue.text = Data.Budget.ToString();
			// Counts how often this country appears in each constitutional law's Countries list
			// and adds the counts. For example, two constitutional laws that each list it once
			// give 2. A duplicate entry in one list counts twice.
			ConstitutionalValue.text = Lib.Laws.Values.Where(x => x.Type == _Law._Type.CONSTITUTIONAL).Sum(x => x.Countries.Count(country => country == Data)).ToString();
			// Same count over the laws that are not constitutional, so the two numbers split the
			// laws by type without overlap.
			LawsValue.text = Lib.Laws.Values.Where(x => x.Type != _Law._Type.CONSTITUTIONAL).Sum(x => x.Countries.Count(country => country == Data)).ToString();
			PartiesValue.text = Lib.Parties.Count(x => x.Country == Data).ToString();
			TurnoutValue.text = Data.Turnout.ToString() + "%";
			CorruptionValue.text = Data.Corruption.ToString() + "%";
			LifeExpectancyValue.text = Data.Life.ToString();
			RegionsValue.text = Data.Region.ToString();
			FoundedValue.text = Data.Year.ToString();
			RegionsName.text = Language.GetRegion(Data.ID);
		}

		internal override void RefreshLanguage()
		{
			PopulationName.text = Language.System.Population;
			BudgetName.text = Language.System.Budget;
			LawsName.text = Language.System.Laws;
			PartiesName.text = Language.System.Parties;
			TurnoutName.text = Language.System.Turnout;
			CorruptionName.text = Language.System.Corruption;
			LifeExpectancyName.text = Language.System.LifeExpectancy;
			FoundedName.text = Language.System.Founded;
			BackText.text = Language.System.Back.ToUpper();
		}



		public void Back()
		{
			UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Countries,
				() =>
				{
					// Runs as part of the move, so the countries list takes on the mode this
					// window was opened with.
					Lib.UI.Countries.Mode = Mode;
				}
			);
		}
	}
}
