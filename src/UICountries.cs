/*
 * Builds the country picker's list once, creating one element per library country sorted by name,
 * and re-localizes the heading and every element when the language changes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    /// <summary>
    /// Country picker; its Mode is read by the elements to decide where a pick returns.
    /// </summary>
    public class UICountries : UIWindow
    {
        /// <summary>
        /// Filled by RefreshStart; RefreshLanguage iterates it.
        /// </summary>
        internal List<UICountriesElement> Elements;

        public Text Description;
        public GameObject Country;
        public RectTransform Directory;


        internal override void RefreshStart()
        {
            // Starts a new list each time it runs; items already created under Directory are not
            // removed here.
            Elements = new List<UICountriesElement>();

            // Sorted by the country's Name field, not by the translated name shown on screen.
            foreach (_CountryData country in Lib.Countries.Values.OrderBy(x => x.Name))
            {
                // INSTANTIATE ELEMENT AND PASS VALUES
                UICountriesElement element = Instantiate(Country, Directory, false).GetComponent<UICountriesElement>();
                // Data must be set before RefreshParent, which reads it.
                element.Data = country;

                // ADD AS ELEMENT
                Elements.Add(element);
                element.RefreshParent();
            }
        }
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


        /// <summary>
        /// Loops over the elements, so it relies on RefreshStart having filled Elements.
        /// </summary>
        internal override void RefreshLanguage()
        {
            Description.text = Language.Description.SelectCountry;

            foreach (UICountriesElement element in Elements)
            {
                element.RefreshLanguage();
            }
        }
    }
}
