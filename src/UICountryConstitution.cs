/*
 * Lists a country's constitutional laws on a tab, sorted by localized name, using law boxes taken
 * from and returned to the shared Lib.Pool.Laws. RefreshStart scrolls the list back to the top and
 * then builds it. Later focuses call Refresh, which returns every previous box to the pool before
 * taking new ones, keeping the scroll position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UICountryConstitution : UIElement
    {
        public UICountry Window;

        public Image Button;
        public Image Icon;
        public Text Name;
        public RectTransform LawDirectory;
        /// <summary>
        /// Null until the first Refresh; holds the pooled boxes currently shown.
        /// </summary>
        [NonSerialized] List<UILawBox> LawBoxes;

        internal override void RefreshStart()
        {
            // Resets the scroll so the first view starts at the top; Refresh alone keeps the
            // current position.
            LawDirectory.anchoredPosition = Vector3.zero;
            Refresh();
        }
        internal override void RefreshLanguage()
        {
            Name.text = Language.System.Constitution;
            Name.font = Language.Bold;
            // Boxes exist only after the first Refresh, so an earlier language change skips them.
            if (LawBoxes != null)
            {
                foreach (UILawBox item in LawBoxes)
                {
                    item.RefreshLanguage();
                }
            }
        }
        internal override void Refresh()
        {
            if (LawBoxes != null)
            {
                foreach (UILawBox box in LawBoxes)
                {
                    // Boxes go back to the pool instead of being destroyed, so they can be taken
                    // again below.
                    Lib.Pool.Laws.Return(box);
                }
            }
            LawBoxes = new List<UILawBox>();
            // Sorting by localized name makes the order follow the current language; every law ID
            // needs an entry in Language.Laws.
            foreach (_Law law in Window.Country.Constitution.OrderBy(x => Language.Laws[x.ID].Name))
            {
                UILawBox box = Lib.Pool.Laws.Take(LawDirectory).GetComponent<UILawBox>();
                box.Mode = 1;
                box.Law = law;
                box.Initialize(Window);

                LawBoxes.Add(box);
            }
        }
        internal override void Focus()
        {
            Window.SetHelp(31);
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
