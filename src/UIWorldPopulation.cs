/*
 * Shows every country ranked by population change in one tab of the world window. RefreshStart
 * returns earlier rows to Lib.Pool.Rank, takes one pooled UIWorldRankElement per country in
 * Instance.World.Countries with Mode 2, and then calls Refresh. Refresh puts the rows in the order
 * of Instance.World.RankPopulationChange, numbers them and redraws each one. Focus widens and
 * highlights the tab button, builds the rows on the first visit and only reorders them on later
 * visits. Unfocus restores the button.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIWorldPopulation:UIElement
    {
        //assign
        public UIWorld Window;
        public Image Button;
        public Text Title;

        public RectTransform Vertical;
        public UIWorldRankElement Element;
        /// <summary>
        /// Pooled rows; on a rebuild they go back to Lib.Pool.Rank instead of being destroyed.
        /// </summary>
        private List<UIWorldRankElement> Elements;

        // Initialize.
        // ----------------------------------------------------------
        internal override void RefreshStart()
        {
            // Reset.
            if (Elements != null)
                foreach (UIWorldRankElement element in Elements)
                    Lib.Pool.Rank.Return(element);
            Elements = new List<UIWorldRankElement>();

            // Each Country.
            foreach (_Country country in Instance.World.Countries)
            {
                // Create Element.
                UIWorldRankElement rank = Lib.Pool.Rank.Take(Vertical).GetComponent<UIWorldRankElement>();
                rank.Country = country;
                // Mode 2 makes the row show population and its change instead of points.
                rank.Mode = 2;
                rank.RefreshStart();
                Elements.Add(rank);
            }

            // Order and place numbers are set only here, not by the rows themselves.
            Refresh();
        }
        // ----------------------------------------------------------
        internal override void RefreshLanguage()
        {
            Title.text = Language.System.Population;
            Title.font = Language.Bold;
        }
        // Refresh.
        // ----------------------------------------------------------
        internal override void Refresh()
        {
            // Scrolls the list back to the top on every refresh.
            Vertical.anchoredPosition = Vector3.zero;

            // Each Order.
            List<_Country> order = Instance.World.RankPopulationChange;
            for (int n = 0; n < order.Count; n++)
            {
                // Find.
                UIWorldRankElement element = Elements.Find(delegate (UIWorldRankElement x) { return x.Country.ID == order[n].ID; });
                // Sibling order drives the layout: the third country in the ranking gets index 2
                // and the label "3.".
                element.transform.SetSiblingIndex(n);

                // Number.
                element.Rank.text = (n + 1) + ".";

                element.Refresh();
            }
        }
        // ----------------------------------------------------------
        internal override void Focus()
        {
            Window.SetHelp(53);

            // Widened from 80 to 95 to mark the active tab; Unfocus sets it back to 80.
            Button.rectTransform.sizeDelta = new Vector3(95, 0, 0);
            Button.sprite = Window.Selected;

            // Rows are built once; later focuses reuse them and only reorder.
            if (!RefreshStarted) RefreshStart();
            else Refresh();
        }
        // ----------------------------------------------------------
        internal override void Unfocus()
        {
            Button.rectTransform.sizeDelta = new Vector3(80, 0, 0);
            Button.sprite = Window.Normal;
        }
        // ----------------------------------------------------------
    }
}
