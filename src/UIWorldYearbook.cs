/*
 * Fills the yearbook tab with one pooled UIYearbookBox per released yearbook, newest first.
 * Refresh stops any build still running, scrolls to the top, returns the old boxes to
 * Lib.Pool.Yearbook and starts RefreshRoutine on Main.Engine. The routine takes and initializes
 * boxes, spreading the work over several frames once the list grows past ten. RRefresh holds the
 * running routine so that a new Refresh can cancel it, and the routine clears it when it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIWorldYearbook:UIElement
    {
        //assign
        public UIWorld Window;
        public Button Button;
        public Text Title;
        public RectTransform Vertical;

        /// <summary>
        /// Boxes of the current build, filled in by RefreshRoutine as it runs.
        /// </summary>
        private List<UIYearbookBox> YearbookBoxes;
        private List<_Yearbook> yearbooks;
        private UIYearbookBox box;

        // Initialize.
        // ----------------------------------------------------------
        internal override void RefreshStart()
        {
            Refresh();
        }
        // Refresh.
        // ----------------------------------------------------------
        internal override void Refresh()
        {
            //stop refresh
            if(RRefresh != null)
                Main.Engine.StopCoroutine(RRefresh);

            //reset
            Vertical.anchoredPosition = Vector3.zero;

            //delete previous boxes
            if(YearbookBoxes != null)
                foreach (UIYearbookBox box in YearbookBoxes)
                    Lib.Pool.Yearbook.Return(box);         
            // The old routine is stopped before this because it appends to this field; left
            // running, it would add its boxes to the new list alongside the new build's.
            YearbookBoxes = new List<UIYearbookBox>();

            //start it routine
            Main.Engine.StartCoroutine(RRefresh = RefreshRoutine());
        }
        // ----------------------------------------------------------
        protected override IEnumerator RefreshRoutine()
        {
            //query
            yearbooks = Instance.World.Yearbooks.Where(x => x.released).OrderByDescending(x => x.Year.ID).ToList();

            // The first boxes are built without a pause, then the routine waits a frame at i = 10,
            // 15, 20 and so on; with 23 yearbooks it pauses after the 11th, 16th and 21st boxes.
            for(int i = 0; i < yearbooks.Count; i++)
            {
                //box take
                box = Lib.Pool.Yearbook.Take(Vertical).GetComponent<UIYearbookBox>();
                // Only released yearbooks are shown, sorted by Year.ID from highest to lowest.
                box.Yearbook = yearbooks[i];
                box.Initialize(Window);

                //language
                box.RefreshLanguage();

                //add to list
                YearbookBoxes.Add(box);

                //frame rate
                if (i >= 10 && i % 5 == 0)
                    yield return null;
            }

            //clean
            RRefresh = null;
        }
        // ----------------------------------------------------------
        internal override void RefreshLanguage()
        {
            Title.text = Language.System.Yearbook;
            Title.font = Language.Bold;
        }
        // ----------------------------------------------------------
        internal override void Focus()
        {
            // This tab has no help entry, so the window's help is reset.
            Window.ResetHelp();

            // Widened to 95 with the selected sprite while this tab is active.
            Button.image.rectTransform.sizeDelta = new Vector3(95, 0, 0);
            Button.image.sprite = Window.Selected;

            // Unlike the ranking tabs, later focuses also rebuild all the boxes, because Refresh
            // repools them.
            if (!RefreshStarted) RefreshStart();
            else Refresh();
        }
        // ----------------------------------------------------------
        internal override void Unfocus()
        {
            Button.image.rectTransform.sizeDelta = new Vector3(80, 0, 0);
            Button.image.sprite = Window.Normal;
        }
        // ----------------------------------------------------------
    }
}
