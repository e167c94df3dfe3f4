/*
 * Configures a standard new game: the start year, nation, party and difficulty. Every value is
 * read from Settings.Data.Standard and written back to it, with a save after each change. The
 * start year is kept in both a slider and a text field, and each one updates the other. Before
 * drawing, RefreshAlways replaces a stored party ID that no longer exists. Nation and party are
 * picked in other windows, which are opened in mode 0. Start passes the standard settings to
 * UI.Engine.NewGame.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIStandard : UIWindow
    {
        public Text Description;

        public Text TimeDescription;
        public InputField TimeInput;
        public Slider TimeSlider;

        public Text NationDescription;
        public Text NationName;
        public Image NationFlag;

        public Text PartyDescription;
        public Text PartyName;
        public Image PartyIcon;

        public Text DifficultyDescription;
        public Text StartName;
        public Text BackName;

        public Image[] DifficultyImages;
        public Text[] DifficultyValues;

        internal override void RefreshStart()
        {
            // The text field is filled from the slider, not from the stored year, so both widgets
            // start with the same number.
            TimeSlider.value = Settings.Data.Standard.startYear;
            TimeInput.text = TimeSlider.value.ToString("F0");
            // These bounds are also used to check typed years in OnValueChanged and OnEditEnd.
            TimeSlider.minValue = Instance.minYear;
            TimeSlider.maxValue = Instance.maxYear;
        }

        internal override void RefreshDesktop()
        {
            Transform.sizeDelta = new Vector2(750, 1280);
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
            try
            {
                // If the stored party ID is not in Parties.All, each party that also exists in
                // Lib.Parties first gets its countryID copied from the library. The first party of
                // the stored country then becomes the selection and is saved.
                if (!Parties.All.Any(x => x.ID == Settings.Data.Standard.PartyID))
                {
                    foreach (var p in Parties.All)
                    {
                        if (Lib.Parties.Any(x => x.ID == p.ID))
                        {
                            p.countryID = Lib.Parties.First(x => x.ID == p.ID).Country.ID;
                        }
                    }
                    // If no party belongs to the stored country, the [0] index throws. The catch
                    // block logs the error and the rest of the refresh is skipped.
                    Settings.Data.Standard.PartyID = Parties.All.Where(x => x.countryID == Settings.Data.Standard.CountryID).ToList()[0].ID;
                    Settings.Save();
                }

                // SetDifficulty also saves, so every refresh writes the settings to storage.
                SetDifficulty((int)Settings.Data.Standard.Difficulty.Main);

                NationName.text = Language.Countries[Settings.Data.Standard.CountryID];
                NationFlag.sprite = Lib.Countries[Settings.Data.Standard.CountryID].Flag;

                // Find returns null when no ID matches. The next line then throws and the catch
                // block logs it.
                _Party party = Parties.All.Find(x => x.ID == Settings.Data.Standard.PartyID);
                PartyName.text = party.Fullname;
                PartyIcon.sprite = party.ColorData.Party;
            }
            catch (Exception e)
            {
                // Logs error code 40 with the exception and whether the stored party ID exists at
                // the moment of failure.
                Log.ERROR(40, e, Parties.All.Any(x => x.ID == Settings.Data.Standard.PartyID));
            }
        }

        internal override void RefreshLanguage()
        {
            Description.text = Language.System.Standard;

            TimeDescription.text = Language.System.Time;

            NationDescription.text = Language.System.Nation;

            PartyDescription.text = Language.System.Party;

            DifficultyDescription.text = Language.System.Difficulty;

            // Nation and party names use the current language's bold font.
            NationName.font = Language.Bold;
            PartyName.font = Language.Bold;

            StartName.text = Language.System.Start.ToUpper();
            BackName.text = Language.System.Back.ToUpper();
        }

        /// <summary>
        /// The index must be valid for both arrays, and it is cast straight to the difficulty enum.
        /// Example: 2 highlights the third image in green, shows only the third value label and
        /// stores (_Difficulty._Main)2.
        /// </summary>
        public void SetDifficulty(int difficulty)
        {
            for (int i = 0; i < DifficultyImages.Length; i++)
            {
                DifficultyImages[i].color = Color.white;
                DifficultyValues[i].enabled = false;
            }
            DifficultyImages[difficulty].color = Color.green;
            DifficultyValues[difficulty].enabled = true;
            Settings.Data.Standard.Difficulty.Main = (_Difficulty._Main)difficulty;
            Settings.Save();
        }

        public void RefreshSlider()
        {
            // The slider value is formatted with no decimals and parsed back, so a value of 1987
            // is stored as the integer 1987.
            TimeInput.text = TimeSlider.value.ToString("F0");
            Settings.Data.Standard.startYear = int.Parse(TimeInput.text);
            Settings.Save();
        }

        public void ButtonCountries()
        {
            // The callback sets the country picker to mode 0 as part of the move.
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Countries, () => { Lib.UI.Countries.Mode = 0; });
        }

        public void ButtonParties()
        {
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Parties, () => { Lib.UI.Parties.Mode = 0; });
        }

        public void ButtonStart()
        {
            // Two callbacks are passed: one starts a new game from the standard settings, and the
            // other hides the menu canvas.
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Game, () => { UI.Engine.NewGame(Settings.Data.Standard); }, () => { Lib.UI.MenuCanvas.gameObject.SetActive(false); });
        }

        public void OnValueChanged()
        {
            int result;
            // The slider follows the text only while the user is typing and only once the text is
            // a whole number inside the year range. Partial or out-of-range input leaves the
            // slider alone until OnEditEnd clamps it.
            if (TimeInput.isFocused && int.TryParse(TimeInput.text, out result) && _Math.Inside(result, Instance.minYear, Instance.maxYear))
            {
                TimeSlider.value = result;
            }
        }

        public void OnEditEnd()
        {
            // Empty or non-numeric text becomes the first year; in-range years pass through
            // unchanged.
            if (!int.TryParse(TimeInput.text, out int year) || year < Instance.minYear)
            {
                TimeInput.text = Instance.minYear.ToString();
            }
            else if (year > Instance.maxYear)
            {
                TimeInput.text = Instance.maxYear.ToString();
            }

            // By this point the text is either the typed year or one of the bounds, so int.Parse
            // succeeds.
            TimeSlider.value = int.Parse(TimeInput.text);
            Settings.Save();
        }

        public void Back()
        {
            UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Newgame);
        }
    }
}
