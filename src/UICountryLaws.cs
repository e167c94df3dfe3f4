/*
 * Lists a country's ordinary laws, sorted by localized name, using pooled law boxes built over
 * several frames by a coroutine run on Main.Engine. Refresh stops any build still running, scrolls
 * to the top, returns the old boxes to the pool and starts a new build. RRefresh holds the running
 * build, so a new Refresh cancels the previous one before reusing the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UICountryLaws : UIElement
    {
        public UICountry Window;

        public Image Button;
        public Image Icon;
        public Text Name;
        public RectTransform LawDirectory;
        /// <summary>
        /// Internal, so other code can read the boxes currently shown; it is replaced on every
        /// Refresh.
        /// </summary>
        [NonSerialized] internal List<UILawBox> LawBoxes;

        /// <summary>
        /// Working state of the running build coroutine, kept across its yields.
        /// </summary>
        List<_Law> laws;
        UILawBox box;

        internal override void RefreshStart()
        {
            Refresh();
        }
        internal override void Refresh()
        {
            // Stopping the old build first keeps it from adding more boxes after the list below
            // has been replaced.
            if (RRefresh != null)
            {
                Main.Engine.StopCoroutine(RRefresh);
            }
            LawDirectory.anchoredPosition = Vector3.zero;
            if (LawBoxes != null)
            {
                foreach (UILawBox box in LawBoxes)
                {
                    Lib.Pool.Laws.Return(box);
                }
            }
            LawBoxes = new List<UILawBox>();

            // The coroutine runs on Main.Engine rather than on this component, and its handle is
            // kept in RRefresh.
            Main.Engine.StartCoroutine(RRefresh = RefreshRoutine());
        }
        protected override IEnumerator RefreshRoutine()
        {
            laws = Window.Country.Ordinary.OrderBy(x => Language.Laws[x.ID].Name).ToList();
            for (int i = 0; i < laws.Count; i++)
            {
                box = Lib.Pool.Laws.Take(LawDirectory).GetComponent<UILawBox>();
                box.Mode = 1;
                box.Law = laws[i];
                box.Initialize(Window);
                // Each box localizes itself here because this class's RefreshLanguage does not
                // visit the boxes.
                box.RefreshLanguage();

                LawBoxes.Add(box);

                // Yields come after boxes 20, 25, 30 and so on, so the first frame builds 21 boxes
                // (0 to 20) and each later frame builds five more.
                if(i >=20 && i % 5 == 0)
                {
                    yield return null;
                }
            }

            // Clearing the handle marks that no build is running, so the next Refresh has nothing
            // to stop.
            RRefresh = null;
        }
        internal override void RefreshLanguage()
        {
            Name.text = Language.System.Laws;
            Name.font = Language.Bold;
        }
        internal override void Focus()
        {
            Window.SetHelp(9);
            Button.rectTransform.sizeDelta = new Vector3(95, 0, 0);
            Button.sprite = Window.Selected;
            if (!RefreshStarted)
            {
                RefreshStart();
            }
            else
            {
                Refresh();
            }
        }
        internal override void Unfocus()
        {
            Button.rectTransform.sizeDelta = new Vector3(80, 0, 0);
            Button.sprite = Window.Normal;
        }
    }
}
