/*
 * Shows every country ranked by points in one tab of the world window. RefreshStart returns
 * earlier rows to Lib.Pool.Rank, takes one pooled UIWorldRankElement per country in
 * Instance.World.Countries with Mode 0, and then calls Refresh. Refresh orders the rows by
 * Instance.World.RankPoints, labels each with its place and redraws it. Focus highlights the tab
 * button and builds the list on the first visit or reorders it afterwards. Unfocus restores the
 * button's width and sprite.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIWorldRank : UIElement
    {
        //assign
        public UIWorld Window;
        public Image Button;
        public Text Title;

        public RectTransform Vertical;
        public UIWorldRankElement Element;
        /// <summary>
        /// Rows taken from the pool, handed back on the next RefreshStart.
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
                // Mode 0 makes each row show the country's points.
                rank.Mode = 0;
                rank.RefreshStart();
                Elements.Add(rank);
            }

            // Rows get their order and numbers here, after they have all been created.
            Refresh();
        }
        // ----------------------------------------------------------
        internal override void RefreshLanguage()
        {
            Title.text = Language.System.Points;
            Title.font = Language.Bold;
        }
        // Refresh.
        // ----------------------------------------------------------
        internal override void Refresh()
        {
            // Resets the scroll position to the top.
            Vertical.anchoredPosition = Vector3.zero;

            // Each Order.
            List<_Country> order = Instance.World.RankPoints;
            for (int n = 0; n < order.Count; n++)
            {
                // Find.
                UIWorldRankElement element = Elements.Find(delegate (UIWorldRankElement x) { return x.Country.ID == order[n].ID; });
                // Places the row at its ranking position, e.g. first in RankPoints gets index 0
                // and "1.".
                element.transform.SetSiblingIndex(n);

                // Number.
                element.Rank.text = (n + 1) + ".";

                element.Refresh();
            }
        }
        // ----------------------------------------------------------
        internal override void Focus()
        {
            Window.SetHelp(30);

            // 95 wide with the selected sprite marks this tab as active.
            Button.rectTransform.sizeDelta = new Vector3(95, 0, 0);
            Button.sprite = Window.Selected;

            // The first focus builds the rows; later ones only reorder and redraw them.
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
