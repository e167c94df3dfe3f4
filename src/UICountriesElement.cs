/*
 * One entry in the country list. It shows a flag and a localized name and opens that country's
 * settings. Picking a country stores it in both the standard and advanced settings and resets the
 * party to a valid one for that country if needed, before returning to the window chosen by the
 * picker's Mode.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	/// <summary>
	/// Created and given its Data by UICountries.
	/// </summary>
	public class UICountriesElement : MonoBehaviour
	{
		/// <summary>
		/// Kept out of Unity serialization; it is set only at run time.
		/// </summary>
		[System.NonSerialized]
		internal _CountryData Data;

		public Button Button;
		public Image Flag;
		public Text Text;
		public GameObject Lock;


		// ------------------

		// SETTING PARENT

		internal void RefreshParent()
		{
			// REFRESH FLAG
			Flag.sprite = Data.Flag;

			// ASSIGN BUTTON
			Button.onClick.AddListener(() =>
			{
				// The listener calls SelectCountry with this element's own Data; each call to
				// RefreshParent adds another listener.
				SelectCountry(Data);
			});

			// REFRESH LANGUAGE
			RefreshLanguage();
		}

		internal void RefreshLanguage()
		{
			// Looks up the localized name by country ID and uses the bold font.
			Text.text = Language.Countries[Data.ID];
			Text.font = Language.Bold;
		}


		// -------------

		// SETTINGS

		public void Edit()
		{
			// Passes this country and the picker's current Mode on to the country settings window.
			UI.Navigation.Move(Lib.UI.Countries, UI.Direction.FORWARD, Lib.UI.CountrySettings, () =>
			{
				Lib.UI.CountrySettings.Data = Data;
				Lib.UI.CountrySettings.Mode = Lib.UI.Countries.Mode;
			});
		}


		// ------------

		// COUNTRY

		public void SelectCountry(_CountryData data)
		{
			// A locked country cannot be picked.
			if (!Lock.activeSelf)
			{
				// FIND ACCORDING WINDOW
				UIWindow window;
				// Mode 0 returns to the standard setup window, and any other mode to the advanced
				// one.
				if (Lib.UI.Countries.Mode == 0)
				{
					window = Lib.UI.Standard;
				}
				else
				{
					window = Lib.UI.Advanced;
				}

				UI.Navigation.Move(Lib.UI.Countries, UI.Direction.BACK, window, () =>
				{
					// CONFIRM GAME SETTINGS
					Settings.Data.Standard.CountryID = data.ID;
					// Both setup modes take the same country, whichever window opened the picker.
					Settings.Data.Advanced.CountryID = data.ID;

					// FIND ALL PARTIES WITH THIS COUNTRY
					List<_Party> parties = Parties.Data.Custom.FindAll(x => x.countryID == 0 || x.countryID == data.ID);
					// The candidates are custom parties with country 0 or this country, plus
					// library parties of this country.
					parties.AddRange(Parties.Data.Parties.FindAll(x => x.Data.Country.ID == data.ID));

					// CHECK IF FOUND PARTIES CONTAINS CURRENT PARTY ID
					if (!parties.Any(x => x.ID == Settings.Data.Standard.PartyID))
					{
						// Only the standard party ID is checked, but both IDs are reset to the
						// first library party of the country; First throws if the country has
						// none.
						Settings.Data.Standard.PartyID = Lib.Parties.First(x => x.Country.ID == data.ID).ID;
						Settings.Data.Advanced.PartyID = Lib.Parties.First(x => x.Country.ID == data.ID).ID;
					}

					// REFRESH PARTIES UI
					Lib.UI.Parties.RefreshCountryParties();

					// Saves after the party list has been refreshed.
					Settings.Save();
				});
			}
		}
	}
}
