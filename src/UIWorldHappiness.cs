/*
 * Ranks every country on the world's selected parameter. RefreshStart returns any earlier rows to
 * the pool and takes one row per country. Refresh orders and numbers the rows by the precomputed
 * ranking for that parameter. Focus marks this tab selected, sets help 54, and builds the rows on
 * first focus or reorders them on later ones.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UIWorldHappiness : UIElement
	{
        public UIWorld Window;
        public Image Button;
        public Image Icon;
        public Text Title;

        public RectTransform Vertical;
        public UIWorldRankElement Element;
        List<UIWorldRankElement> Elements;


        //
        //Refresh
        //
        internal override void RefreshStart ()
        {
            // Rows from an earlier build go back to the pool first, so each rebuild starts from an
            // empty list.
            if (Elements != null)
            {
                foreach (UIWorldRankElement element in Elements)
                {
                    Lib.Pool.Rank.Return (element);
                }
            }


            Elements = new List<UIWorldRankElement> ();

            foreach (_Country country in Instance.World.Countries)
            {
                UIWorldRankElement box = Lib.Pool.Rank.Take(Vertical).GetComponent<UIWorldRankElement>();
                box.Country = country;
                box.Mode = 1;
                box.RefreshStart();
                Elements.Add (box);
            }

            Refresh ();
        }


        internal override void RefreshLanguage ()
        {
            Title.font = Language.Bold;
        }
        

        //
        //Refresh
        //
        internal override void Refresh ()
        {
            // Resets the list offset to zero on each refresh.
            Vertical.anchoredPosition = Vector3.zero;
            Icon.sprite = Lib.Parameters.FirstOrDefault(x => x.ID == Instance.World.parameterID).SpritePoints;
            Title.text = Language.Parameters[Instance.World.parameterID];
            // RankParameters is indexed by parameter ID minus one, e.g. ID 3 reads entry 2.
            List<_Country> order = Instance.World.RankParameters[Instance.World.parameterID - 1];



            for (int i = 0; i < order.Count; i ++)
            {
                // Each ranked country needs a row from RefreshStart; Find returns null when none
                // matches.
                UIWorldRankElement box = Elements.Find(x => x.Country.ID == order[i].ID);
                // Sibling order follows rank, so index 0 shows "1.".
                box.transform.SetSiblingIndex (i);
                box.Rank.text = i + 1 + ".";
                box.Refresh();
            }
        }






        internal override void Focus ()
        {
            Window.SetHelp (54);

            // The selected tab widens from 80 to 95 and switches sprite; Unfocus restores both.
            Button.rectTransform.sizeDelta = new Vector3(95, 0f, 0f);
            Button.sprite = Window.Selected;

            // The first focus builds the rows; later ones only reorder them.
            if (!RefreshStarted)
            {
                RefreshStart();
            }
            else
            {
                Refresh ();
            }
        }


        internal override void Unfocus ()
        {
            Button.rectTransform.sizeDelta = new Vector3(80, 0f, 0f);
            Button.sprite = Window.Normal;
        }
	}
}
