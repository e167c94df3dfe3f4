/*
 * Lists the country's ideologies on the population tab, highest Percent first, each with its
 * localized name, icon, supporter count and percentage, and one icon per demand. Refresh destroys
 * and re-instantiates every row. RefreshStart only calls Refresh, and RefreshLanguage sets just
 * the tab title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UICountryPopulation : UIElement
    {
        public UICountry Window;

        public Image Button;
        public Image Icon;
        public Text Name;
        public UICountryPopulationElement Element;
        public Transform ElementDirectory;
        /// <summary>
        /// Null until the first Refresh; holds the ideology rows currently shown.
        /// </summary>
        [NonSerialized] List<UICountryPopulationElement> Elements;
        internal override void RefreshStart()
        {
            Refresh();
        }
        internal override void RefreshLanguage()
        {
            Name.text = Language.System.Population;
            Name.font = Language.Bold;
        }
        internal override void Refresh()
        {
            if (Elements != null)
            {
                foreach (UICountryPopulationElement item in Elements)
                {
                    Destroy(item.gameObject);
                }
            }
            Elements = new List<UICountryPopulationElement>();
            foreach (_Ideology ideology in Window.Country.Ideologies.OrderByDescending(x => x.Percent))
            {
                UICountryPopulationElement element = Instantiate(Element, ElementDirectory, false);
                // The row's name is entry 1 of the ideology's Elements in the language data.
                element.Name.text = Language.Ideologies[ideology.ID].Elements[1];
                element.Icon.sprite = ideology.Data.Sprite;
                // The count and percentage group is activated only for a positive Number;
                // otherwise it keeps the prefab's state.
                if (ideology.Number > 0)
                {
                    element.ValueObject.SetActive(true);
                    element.Value.text = ideology.Number.ToString("N0");
                    element.Percentage.text = " " + ideology.Percent.ToString("F1") + "%";
                }
                // One icon slot is filled per demand up to the length of DemandsIcon; demands
                // beyond the available slots are skipped.
                for (int i = 0; i < ideology.Demands.Count; i++)
                {
                    if (element.DemandsIcon.Length > i)
                    {
                        element.DemandsIcon[i].gameObject.SetActive(true);
                        // Demand values are one-based indexes into Lib.Parameters, e.g. demand 1
                        // uses Lib.Parameters[0].
                        element.DemandsIcon[i].sprite = Lib.Parameters[ideology.Demands[i] - 1].Sprite;
                    }
                }

                Elements.Add(element);
            }
        }
        internal override void Focus()
        {
            Window.SetHelp(13);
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
