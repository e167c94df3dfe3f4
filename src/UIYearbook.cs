/*
 * Window showing how the player's country and party changed during one yearbook's year.
 * RefreshStart writes the date and, for each figure, an arrow chosen from the sign of the change
 * next to the change as text. Most figures are shown as magnitudes, while points keep their sign.
 * RefreshLanguage writes the labels, and Close removes the window from Lib.UI.Game.Windows before
 * the base close runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIYearbook : UIWindow
    {
        /// <summary>
        /// Set by UIYearbookBox.Open before the window opens; RefreshStart reads it for every
        /// figure.
        /// </summary>
        [NonSerialized] internal _Yearbook Yearbook;

        //assign
        public Text Year;
        public Text PopulationName;
        public Image PopulationArrow;
        public Text Population;
        public Text BudgetName;
        public Image BudgetArrow;
        public Text Budget;
        public Text CorruptionName;
        public Image CorruptionArrow;
        public Text Corruption;
        public Text VotersName;
        public Image VotersArrow;
        public Text Voters;
        public Text MoneyName;
        public Image MoneyArrow;
        public Text Money;
        public Text BlackName;
        public Image BlackArrow;
        public Text Black;
        public Text PointsName;
        public Image PointsArrow;
        public Text Points;

        internal override void RefreshStart()
        {
            //year
            Year.text = Yearbook.Year.Date.ToString();
            Year.font = Language.Bold;

            //population
            PopulationArrow.sprite = Sprite(Instance.Country.YearbookPopulationChange(Yearbook.Year));
            // The arrow gives the direction and the text the magnitude, e.g. a change of -40 shows
            // the Down arrow and "40".
            Population.text = Math.Abs(Instance.Country.YearbookPopulationChange(Yearbook.Year)).ToString();

            //budget
            BudgetArrow.sprite = Sprite(Instance.Country.YearbookBudgetChange(Yearbook.Year));
            Budget.text = Math.Abs(Instance.Country.YearbookBudgetChange(Yearbook.Year)).ToString();

            //corruption
            CorruptionArrow.sprite = Sprite(Instance.Country.YearbookCorruptionChange(Yearbook.Year));
            // F0 rounds to a whole number, e.g. -2.6 shows the Down arrow and "3".
            Corruption.text = Math.Abs(Instance.Country.YearbookCorruptionChange(Yearbook.Year)).ToString("F0");

            //points
            PointsArrow.sprite = Sprite(Instance.Country.YearbookPointsChange(Yearbook.Year));
            // Points keep their sign, e.g. -5 shows "-5" next to the Down arrow.
            Points.text = Instance.Country.YearbookPointsChange(Yearbook.Year).ToString();

            //voters
            VotersArrow.sprite = Sprite(Instance.Party.YearbookVotersChange(Yearbook.Year));
            // F2 keeps two decimals, e.g. 1.234 becomes "1.23".
            Voters.text = Math.Abs(Instance.Party.YearbookVotersChange(Yearbook.Year)).ToString("F2");

            //money
            MoneyArrow.sprite = Sprite(Instance.Party.YearbookMoneyChange(Yearbook.Year));
            // Money and Black show whole magnitudes beside their arrows.
            Money.text = Math.Abs(Instance.Party.YearbookMoneyChange(Yearbook.Year)).ToString();

            //black
            BlackArrow.sprite = Sprite(Instance.Party.YearbookBlackChange(Yearbook.Year));
            Black.text = Math.Abs(Instance.Party.YearbookBlackChange(Yearbook.Year)).ToString();
        }
        internal override void RefreshLanguage()
        {
            PopulationName.text = Language.System.Population;
            BudgetName.text = Language.System.Budget;
            CorruptionName.text = Language.System.Corruption;
            MoneyName.text = Language.System.Money;
            BlackName.text = Language.System.Black;
            VotersName.text = Language.System.Voters;
            PointsName.text = Language.System.Points;
        }
        /// <summary>
        /// Zero gives the Constant sprite, any positive value Up and any negative value Down, e.g.
        /// 0.5 gives Up.
        /// </summary>
        private Sprite Sprite(float value)
        {
            if (value == 0) return Instance.Game.Constant;
            if (value > 0) return Instance.Game.Up;
            return Instance.Game.Down;
        }
        public void Help()
        {
            _Tutorial.Open(28, _Tutorial._Type.Information, _Tutorial._Option.Normal, null);
        }
        public override void Close()
        {
            // Removed from the game's window list before the base close runs.
            Lib.UI.Game.Windows.Remove(this);
            base.Close();
        }
    }
}
