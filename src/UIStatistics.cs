/*
 * Shows lifetime play statistics from Statistics.Data beside their translated labels.
 * RefreshAlways formats each stored value into its text field. RefreshLanguage fills only the
 * labels. The reset button clears the statistics and redraws at once. The desktop layout shows the
 * background and border, and the mobile layout hides them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIStatistics : UIWindow
    {
        public Text BackName;
        public Text ResetName;
        public Text TotalTurns;
        public Text TotalTurnsNumber;
        public Text LongestGame;
        public Text LongestGameNumber;
        public Text Highscore;
        public Text HighscoreNumber;
        public Text HighestPopulation;
        public Text HighestPopulationNumber;
        public Text HighestHappiness;
        public Text HighestHappinessValue;
        public Text HighestBudget;
        public Text HighestBudgetValue;
        public Text MostVoters;
        public Text MostVotersValue;
        public Text AverageDifficulty;
        public Text AverageDifficultyValue;
        public Text FavouriteCountryName;
        public Image FavouriteCountryImage;
        public Text FavouriteCountryValue;
        public Text FavouriteIdeologyName;
        public Image FavouriteIdeologyImage;
        public Text FavouriteIdeologyValue;
        public Text MoneySpentName;
        public Text MoneySpentValue;
        public Text BlackMoneySpentName;
        public Text BlackMoneySpentValue;
        public Text GamesPlayedName;
        public Text GamesPlayedValue;
        public Text GamesWonName;
        public Text GamesWonValue;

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
            // N0 adds group separators and drops decimals. The voter share is formatted with one
            // decimal and a percent sign instead.
            TotalTurnsNumber.text = Statistics.Data.Turns.ToString("N0");
            LongestGameNumber.text = Statistics.Data.MaxTurns.ToString("N0");
            HighscoreNumber.text = Statistics.Data.MaxPoints.ToString("N0");
            HighestPopulationNumber.text = Statistics.Data.MaxPopulation.ToString("N0");
            HighestHappinessValue.text = Statistics.Data.MaxHappiness.ToString("N0");
            HighestBudgetValue.text = Statistics.Data.MaxBudget.ToString("N0");
            MostVotersValue.text = Statistics.Data.MaxVoters.ToString("F1") + " %";
            // The average is a float division, so difficulties [1, 2, 2] give 5 / 3 = 1.67, shown
            // as "1.7". An empty list would give 0 / 0, so the label is cleared instead.
            if (Statistics.Data.Difficulties.Count > 0)
            {
                AverageDifficultyValue.text = ((float)Statistics.Data.Difficulties.Sum() / Statistics.Data.Difficulties.Count).ToString("F1");
            }
            else
            {
                AverageDifficultyValue.text = "";
            }

            // The favourite country's First value is a key into Lib.Countries. When the favourite
            // is null or its key is unknown, the flag and the name keep their earlier contents.
            if (Statistics.Data.FavouriteCountry != null)
            {
                if (Lib.Countries.Any(x => x.Key == Statistics.Data.FavouriteCountry.First))
                {
                    FavouriteCountryImage.sprite = Lib.Countries[Statistics.Data.FavouriteCountry.First].Flag;
                    FavouriteCountryValue.text = Language.Countries[Statistics.Data.FavouriteCountry.First];
                }
            }

            if (Statistics.Data.FavouriteIdeology != null)
            {
                // The ideology is looked up by ID. Its sprite and the first element of its
                // language entry are shown.
                if (Lib.Ideologies.Any(x => x.ID == Statistics.Data.FavouriteIdeology.First))
                {
                    FavouriteIdeologyImage.sprite = Lib.Ideologies.First(x => x.ID == Statistics.Data.FavouriteIdeology.First).Sprite;
                    FavouriteIdeologyValue.text = Language.Ideologies[Lib.Ideologies.First(x => x.ID == Statistics.Data.FavouriteIdeology.First).ID].Elements[0];
                }
            }

            MoneySpentValue.text = Statistics.Data.MoneySpent.ToString("N0");
            BlackMoneySpentValue.text = Statistics.Data.BlackMoneySpent.ToString("N0");

            GamesPlayedValue.text = Statistics.Data.Games.ToString("N0");
            GamesWonValue.text = Statistics.Data.GamesWon.ToString("N0");
        }

        internal override void RefreshLanguage()
        {
            TotalTurns.text = Language.Description.TotalTurns;
            LongestGame.text = Language.Description.LongestGame;
            Highscore.text = Language.Description.Highscore;
            HighestPopulation.text = Language.Description.HighestPopulation;
            HighestHappiness.text = Language.Description.HighestHappiness;
            HighestBudget.text = Language.Description.HighestBudget;
            MostVoters.text = Language.Description.MostVoters;
            AverageDifficulty.text = Language.Description.AverageDifficulty;
            FavouriteCountryName.text = Language.Description.FavouriteCountry;
            FavouriteIdeologyName.text = Language.Description.FavouriteIdeology;
            MoneySpentName.text = Language.Description.MoneySpent;
            BlackMoneySpentName.text = Language.Description.BlackMoneySpent;
            GamesPlayedName.text = Language.Description.GamesPlayed;
            GamesWonName.text = Language.Description.GamesWon;

            BackName.text = Language.System.Back.ToUpper();
            ResetName.text = Language.System.Reset.ToUpper();
        }

        public void ButtonReset()
        {
            // The window stays open, so it is redrawn at once to show the cleared values.
            Statistics.Reset();
            RefreshAlways();
        }

        public void Back()
        {
            // Always returns to the main menu.
            UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Main);
        }
    }
}
