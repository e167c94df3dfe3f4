/*
 * Draws one country row in the world rankings, showing points, happiness supply or population
 * according to Mode. RefreshStart sets the flag once and then calls Refresh, which writes the
 * localized country name and shows only the section Mode selects. The player's own country is read
 * from its own figures, while other countries are read from their AI data. For population, the
 * change is measured against the last entry of the country's yearbook population. RefreshReset
 * hides all three sections.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIWorldRankElement : UIElement
    {
        /// <summary>
        /// Set by the owning list before RefreshStart; NonSerialized keeps Unity from saving it
        /// with the object.
        /// </summary>
        [NonSerialized] internal _Country Country;

        //assign
        public Image Background;
        public Text Rank;
        public Image Flag;
        public Text Nation;

        public GameObject Population;
        public Text PopulationValue;
        public Text PopulationChange;
        public Image PopulationArrow;

        public GameObject Happiness;
        public Text HappinessValue;
        public Image HappinessValueIcon;

        public GameObject Points;
        public Text PointsValue;

        /// <summary>
        /// Must be set before RefreshStart; any other value only refreshes the name.
        /// </summary>
        internal int Mode; // 0 = Points, 1 = Happiness, 2 = Population

        // Initialize.
        // ----------------------------------------------------------
        internal override void RefreshStart()
        {
            Flag.sprite = Country.Data.Flag;
            Refresh();
        }
        // Reset.
        // ----------------------------------------------------------
        internal override void RefreshReset()
        {
            if (Points.activeSelf) Points.SetActive(false);

            if (Population.activeSelf) Population.SetActive(false);

            // Unlike the other two, this tests that Happiness exists rather than whether it is
            // active.
            if (Happiness) Happiness.SetActive(false);
        }
        // Refresh.
        // ----------------------------------------------------------
        internal override void Refresh()
        {
            Nation.text = Language.Countries[Country.ID];

            switch (Mode)
            {
                case 0: // Points.
                    Happiness.SetActive(false);
                    Population.SetActive(false);

                    // A country with 0 points shows only its flag and name, and the method returns
                    // early.
                    if (Country.Points == 0)
                    {
                        Points.SetActive(false);
                        return;
                    }
                    Points.SetActive(true);
                    PointsValue.text = Country.Points.ToString();
                    break;

                case 1: // Happiness.
                    // The icon comes from the Lib.Parameters entry whose ID matches
                    // Instance.World.parameterID.
                    HappinessValueIcon.sprite = Lib.Parameters.FirstOrDefault(x => x.ID == Instance.World.parameterID).Sprite;
                    // Hidden first, so a supply that has fallen to zero shows no figure.
                    Happiness.SetActive(false);

                    // Me.
                    if (Instance.Country == Country)
                    {
                        // Something there.
                        if (Country.Parameters.FirstOrDefault(x => x.ID == Instance.World.parameterID).Supply > 0)
                        {
                            // Enable.
                            Happiness.SetActive(true);
                            // For the player, the figure is the Supply of the matching parameter,
                            // shown only when it is above zero.
                            HappinessValue.text = Country.Parameters.FirstOrDefault(x => x.ID == Instance.World.parameterID).Supply.ToString();
                        }
                    }
                    // AI.
                    else
                    {
                        // Something there.
                        if (Country.AI.Parameters.FirstOrDefault(x => x[0] == Instance.World.parameterID)[1] > 0)
                        {
                            // Enable.
                            Happiness.SetActive(true);
                            // AI parameters are arrays where [0] is the ID and [1] the amount,
                            // e.g. an entry {parameterID, 12} shows "12".
                            HappinessValue.text = Country.AI.Parameters.FirstOrDefault(x => x[0] == Instance.World.parameterID)[1].ToString();
                        }
                    }
                    break;

                case 2: // Population.
                    // Population stays visible in this mode, even when there is no change.
                    Population.SetActive(true);

                    if (Instance.Country == Country)
                    {
                        // With no change since the last yearbook, the arrow and the change figure
                        // are both hidden.
                        if (Country.Population - Country.YearbookPopulation.Last() == 0)
                        {
                            PopulationArrow.enabled = false;
                            PopulationChange.enabled = false;
                        }
                        else
                        {
                            PopulationArrow.enabled = true;
                            PopulationChange.enabled = true;
                        }

                        // N0 adds group separators with no decimals, e.g. 1234567 becomes
                        // "1,234,567" under an English culture.
                        PopulationValue.text = Country.Population.ToString("N0");
                        // The figure shows only the size of the change and the arrow shows its
                        // direction, e.g. 1200 against a last yearbook value of 1250 shows "50"
                        // with the Down sprite.
                        PopulationChange.text = Math.Abs(Country.Population - Country.YearbookPopulation.Last()).ToString();
                        PopulationArrow.sprite = Country.Population - Country.YearbookPopulation.Last() >= 0 ? Instance.Game.Up : Instance.Game.Down;
                    }
                    else
                    {
                        // Other countries use AI.Population but the same yearbook baseline and the
                        // same display rules.
                        if (Country.AI.Population - Country.YearbookPopulation.Last() == 0)
                        {
                            PopulationArrow.enabled = false;
                            PopulationChange.enabled = false;
                        }
                        else
                        {
                            PopulationArrow.enabled = true;
                            PopulationChange.enabled = true;
                        }

                        PopulationValue.text = Country.AI.Population.ToString("N0");
                        PopulationChange.text = Math.Abs(Country.AI.Population - Country.YearbookPopulation.Last()).ToString();
                        PopulationArrow.sprite = Country.AI.Population - Country.YearbookPopulation.Last() >= 0 ? Instance.Game.Up : Instance.Game.Down;
                    }
                    break;
            }
        }
        // ----------------------------------------------------------
    }
}
