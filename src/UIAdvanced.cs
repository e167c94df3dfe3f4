/*
 * Shows and edits the advanced new-game settings held in Settings.Data.Advanced. Most handlers
 * clamp or flip one field, call Settings.Save, and then call RefreshAlways, which redraws every
 * control from the stored settings. The start-year field is the exception: its handlers write the
 * input text directly and never refresh the whole window. RefreshAlways also repairs a party ID
 * that no longer exists before it draws anything. The buttons open the country, party and mission
 * pickers with Mode 1, which makes a country picked there come back to this window, or they start
 * a game from these settings.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIAdvanced : UIWindow
    {
        public Text Description;
        public Text TimeDescription;
        public InputField TimeInput;
        public Text NationDescription;
        public Text NationName;
        public Image NationFlag;
        public Text PartyDescription;
        public Text PartyName;
        public Image PartyIcon;
        public Text VictoryDescription;
        public UIFormat VictoryValue;
        public Text DifficultyDescription;
        public Text DifficultyValue;
        public Text SpeedDescription;
        public Text SpeedValue;
        public Text PercentageDescription;
        public Text Percentage;
        public Text EventsDescription;
        public Toggle EventsToggle;
        public Text EventsName;
        public Text SandboxName;
        public Toggle SandboxToggle;
        public Text HardcoreName;
        public Toggle HardcoreToggle;
        public Text ResearchName;
        public Toggle ResearchToggle;
        public Text StartName;
        public Text BackName;


        // ---------------

        // RECT SIZE

        internal override void RefreshDesktop()
        {
            // Only the desktop layout sets a fixed 800 by 1280 size; RefreshMobile leaves the size
            // alone.
            Transform.sizeDelta = new Vector2(800, 1280);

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
            // Any exception below is logged with code 43 and stops the refresh, so controls after
            // the failing line keep their old values.
            try
            {
                // CHECK IF PARTY IS VALID
                if (!Parties.All.Any(x => x.ID == Settings.Data.Advanced.PartyID))
                {
                    // CHECK IF ANY LIBRARY PARTY BELONGS TO CUSTOM PARTY
                    foreach (_Party p in Parties.All)
                    {
                        // A party with the same ID in Lib.Parties takes that library party's
                        // country ID, so the country filter below matches library-backed parties.
                        if (Lib.Parties.Any(x => x.ID == p.ID))
                        {
                            // Uses First here because Any on the line above has already shown a
                            // match exists.
                            p.countryID = Lib.Parties.First(x => x.ID == p.ID).Country.ID;
                        }
                    }

                    // SET PARTY TO FIRST PARTY OF COUNTRY
                    Settings.Data.Advanced.PartyID = Parties.All.Where(x => x.countryID == Settings.Data.Advanced.CountryID).ToList()[0].ID;
                    // Saves only when the party ID was replaced, so the repaired ID persists.
                    Settings.Save();
                }

                // SETTING TEXT's VALUES
                DifficultyValue.text = Settings.Data.Advanced.Difficulty.Value.ToString();
                // Voters is stored as a whole number and shown with a percent sign, for example 15
                // becomes "15%".
                Percentage.text      = Settings.Data.Advanced.Voters.ToString() + "%";

                // Speed runs from 0 to 2 (see AddSpeed and RemoveSpeed); any other value leaves
                // the label as it was.
                switch (Settings.Data.Advanced.Speed)
                {
                    case 0: { SpeedValue.text = Language.System.Slow;   break; }
                    case 1: { SpeedValue.text = Language.System.Normal; break; }
                    case 2: { SpeedValue.text = Language.System.Fast;   break; }
                }

                // SETTING START YEAR
                TimeInput.text = Settings.Data.Advanced.startYear.ToString();
                // Also writes the visible text component so the shown year updates right away.
                TimeInput.textComponent.text = TimeInput.text;

                // SETTING NATION
                NationName.text = Language.Countries[Settings.Data.Advanced.CountryID];
                // CountryID is the key for both the localized country names and the library
                // country data.
                NationFlag.sprite = Lib.Countries[Settings.Data.Advanced.CountryID].Flag;

                // SETTING PARTY
                _Party party = Parties.All.Find(x => x.ID == Settings.Data.Advanced.PartyID);
                // Find returns null when no party matches, and that makes the next line throw into
                // the catch below.
                PartyName.text = party.Fullname;
                PartyIcon.sprite = party.ColorData.Party;

                // SETTING SANDBOX
                if (Settings.Data.Advanced.sandbox)
                {
                    SandboxToggle.isOn = true;
                }
                else
                {
                    SandboxToggle.isOn = false;
                }

                // SETTING HARDCORE
                if (Settings.Data.Advanced.hardcore)
                {
                    HardcoreToggle.isOn = true;
                }
                else
                {
                    HardcoreToggle.isOn = false;
                }

                // SETTING RESEARCH
                if (Settings.Data.Advanced.allResearches)
                {
                    ResearchToggle.isOn = true;
                }
                else
                {
                    ResearchToggle.isOn = false;
                }

                // SETTING EVENTS
                if (Settings.Data.Advanced.disableEvents)
                {
                    // The toggle shows events as enabled, so it is the inverse of disableEvents.
                    EventsToggle.isOn = false;
                }
                else
                {
                    EventsToggle.isOn = true;
                }

                // SETTING MISSIONS
                VictoryValue.Set(Language.Missions[Settings.Data.Advanced.Missions[0]].Elements[0], "");
            }
            catch (System.Exception e)
            {
                // The exception is handed to the logger with a fixed code instead of being
                // rethrown.
                Log.ERROR(43, e);
            }
        }

        /// <summary>
        /// Sets only the labels; the values come from RefreshAlways.
        /// </summary>
        internal override void RefreshLanguage()
        {
            // SETTING TEXT
            Description.text = Language.System.Advanced;
            TimeDescription.text = Language.System.Time;
            NationDescription.text = Language.System.Nation;
            PartyDescription.text = Language.System.Party;
            VictoryDescription.text = Language.System.Victory;
            DifficultyDescription.text = Language.System.Difficulty;
            SpeedDescription.text = Language.System.Speed;
            EventsDescription.text = Language.System.Events;
            PercentageDescription.text = Language.System.Voters;

            // SETTING TOGGLES
            ResearchName.text = Language.Description.AllResearches;
            // The sandbox label goes through Format rather than a plain text assignment.
            SandboxName.Format(Language.System.Sandbox);

            // SETTING BUTTONS
            StartName.text = Language.System.Start.ToUpper();
            // Button captions are upper-cased for whatever language is loaded.
            BackName.text  = Language.System.Back.ToUpper();
        }


        // -----------------

        // DIFFICULTY

        public void AddDifficulty()
        {
            // Difficulty.Main is an enum that is stepped as an integer from 0 to 6; the label
            // shows Difficulty.Value instead.
            int difficulty = (int)Settings.Data.Advanced.Difficulty.Main;
            if (difficulty < 6)
            {
                difficulty++;
            }
            else
            {
                // At the top, 6 stays 6, but SetDifficulty still saves and refreshes.
                difficulty = 6;
            }

            SetDifficulty(difficulty);
        }

        /// <summary>
        /// Mirrors AddDifficulty: for example 0 stays 0 and 3 becomes 2.
        /// </summary>
        public void RemoveDifficulty()
        {
            int difficulty = (int)Settings.Data.Advanced.Difficulty.Main;
            if (difficulty > 0)
            {
                difficulty--;
            }
            else
            {
                difficulty = 0;
            }

            SetDifficulty(difficulty);
        }

        public void SetDifficulty(int difficulty)
        {
            // Casts the integer back to the enum with no range check, so callers must pass a value
            // from 0 to 6.
            Settings.Data.Advanced.Difficulty.Main = (_Difficulty._Main)difficulty;
            Settings.Save();

            // Redraws the window so the difficulty label picks up the change.
            RefreshAlways();
        }


        // ----------------

        // SPEED

        public void AddSpeed()
        {
            // Speed is capped at 2; at the cap nothing is saved or redrawn.
            if (Settings.Data.Advanced.Speed < 2)
            {
                Settings.Data.Advanced.Speed++;

                Settings.Save();
                RefreshAlways();
            }
        }
        /// <summary>
        /// Speed never goes below 0; at 0 the call does nothing.
        /// </summary>
        public void RemoveSpeed()
        {
            if (Settings.Data.Advanced.Speed > 0)
            {
                Settings.Data.Advanced.Speed--;

                Settings.Save();
                RefreshAlways();
            }
        }


        // ----------------

        // TIME

        public void AddTime()
        {
            // Reads the year from the input text instead of startYear, so the text must parse as
            // an integer; EditEnd makes sure of that after typing.
            if (int.Parse(TimeInput.text) < Instance.maxYear)
            {
                // Steps one year from the shown value, for example 2000 becomes 2001, provided it
                // was below maxYear.
                Settings.Data.Advanced.startYear = int.Parse(TimeInput.text) + 1;
                TimeInput.text = Settings.Data.Advanced.startYear.ToString();
                TimeInput.textComponent.text = TimeInput.text;

                Settings.Save();
            }
        }
        /// <summary>
        /// Mirrors AddTime, stopping once the shown year reaches minYear.
        /// </summary>
        public void RemoveTime()
        {
            if (int.Parse(TimeInput.text) > Instance.minYear)
            {
                Settings.Data.Advanced.startYear = int.Parse(TimeInput.text) - 1;
                TimeInput.text = Settings.Data.Advanced.startYear.ToString();
                TimeInput.textComponent.text = TimeInput.text;

                Settings.Save();
            }
        }

        public void EditTime()
        {
            // While typing, copies the raw text into the visible component without validating it
            // or saving.
            TimeInput.textComponent.text = TimeInput.text;
        }
        /// <summary>
        /// Runs when editing ends and turns any text into a valid year inside the range minYear to
        /// maxYear.
        /// </summary>
        public void EditEnd()
        {
            int y;

            // Text that is not a number, for example "abc", falls back to minYear.
            if (!int.TryParse(TimeInput.text, out y))
            {
                Settings.Data.Advanced.startYear = Instance.minYear;
            }
            else if (int.Parse(TimeInput.text) < Instance.minYear)
            {
                Settings.Data.Advanced.startYear = Instance.minYear;
            }
            else if  (int.Parse(TimeInput.text) > Instance.maxYear)
            {
                // A year above the range is clamped, so typing a year past maxYear stores maxYear.
                Settings.Data.Advanced.startYear = Instance.maxYear;
            }
            else
            {
                Settings.Data.Advanced.startYear = int.Parse(TimeInput.text);
            }

            // Writes the stored year back into the field, so the clamped value replaces what was
            // typed.
            TimeInput.text = Settings.Data.Advanced.startYear.ToString();
            TimeInput.textComponent.text = TimeInput.text;

            Settings.Save();
        }


        // ---------------

        // VOTERS

        public void AddVoters()
        {
            // Voters stays between 0 and 30; the window is saved and refreshed even when the value
            // is at a limit.
            if (Settings.Data.Advanced.Voters < 30)
            {
                Settings.Data.Advanced.Voters++;
            }

            Settings.Save();
            RefreshAlways();
        }
        /// <summary>
        /// Decrements only above 0, so the stored value never goes negative.
        /// </summary>
        public void RemoveVoters()
        {
            if (Settings.Data.Advanced.Voters > 0)
            {
                Settings.Data.Advanced.Voters--;
            }

            Settings.Save();
            RefreshAlways();
        }


        // ---------------

        // TOGGLES

        public void Events(Toggle t)
        {
            // Stores the opposite of the toggle, because the setting records whether events are
            // disabled.
            if (t.isOn)
            {
                Settings.Data.Advanced.disableEvents = false;
            }
            else
            {
                Settings.Data.Advanced.disableEvents = true;
            }

            Settings.Save();
            RefreshAlways();
        }

        /// <summary>
        /// allResearches follows the toggle state directly.
        /// </summary>
        public void Research(Toggle t)
        {
            if (t.isOn)
            {
                Settings.Data.Advanced.allResearches = true;
            }
            else
            {
                Settings.Data.Advanced.allResearches = false;
            }

            Settings.Save();
            RefreshAlways();
        }

        /// <summary>
        /// sandbox follows the toggle state directly.
        /// </summary>
        public void Sandbox(Toggle t)
        {
            if (t.isOn)
            {
                Settings.Data.Advanced.sandbox = true;
            }
            else
            {
                Settings.Data.Advanced.sandbox = false;
            }

            Settings.Save();
            RefreshAlways();
        }

        /// <summary>
        /// hardcore follows the toggle state directly.
        /// </summary>
        public void Hardcore(Toggle t)
        {
            if (t.isOn)
            {
                Settings.Data.Advanced.hardcore = true;
            }
            else
            {
                Settings.Data.Advanced.hardcore = false;
            }

            Settings.Save();
            RefreshAlways();
        }


        // ----------------

        // BUTTONs

        public void ButtonCountries()
        {
            // Mode 1 tells the country picker it was opened from this window; UICountriesElement
            // then returns there instead of to the standard window.
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Countries, () =>
            {
                // PASS MODE
                Lib.UI.Countries.Mode = 1;
            });
        }

        /// <summary>
        /// Opens the party picker with Mode 1, as the country button does.
        /// </summary>
        public void ButtonParties()
        {
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Parties, () =>
            {
                // PASS MODE
                Lib.UI.Parties.Mode = 1;
            });
        }

        /// <summary>
        /// Opens the mission picker with Mode 1.
        /// </summary>
        public void ButtonMissions()
        {
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Missions, () =>
            {
                // PASS MODE
                Lib.UI.Missions.Mode = 1;
            });
        }

        /// <summary>
        /// Starts a new game built from the advanced settings and hides the menu canvas through the
        /// second callback.
        /// </summary>
        public void ButtonStart()
        {
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Game, () =>
            {
                // Passes the whole Advanced settings object to the engine.
                UI.Engine.NewGame(Settings.Data.Advanced);
            }, () =>
            {
                // DISABLE MENU
                Lib.UI.MenuCanvas.gameObject.SetActive(false);
            });
        }
        /// <summary>
        /// Returns to the new-game window.
        /// </summary>
        public void Back()
        {
            UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Newgame);
        }
    }
}
