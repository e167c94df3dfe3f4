/*
 * Shows a country's happiness tab: the overall happiness icon, one row per active parameter with
 * supply, demand and contribution, one row per happiness-changing event, and the contributions
 * from laws and difficulty. Refresh destroys and rebuilds both row lists every time it runs.
 * RefreshStart only calls Refresh, and RefreshLanguage sets the fixed labels while the rows take
 * localized names when they are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UICountryHappiness : UIElement
    {
        public UICountry Window;

        public Image Button;
        public Image Icon;
        public Text Name;

        public Text LawsName;
        public Text LawsValue;
        public Image LawsIcon;
        public Text DifficultyName;
        public Text DifficultyValue;
        public Image DifficultyIcon;

        public UICountryHappinessElement Element;
        public Transform ElementDirectory;
        /// <summary>
        /// Null until the first Refresh; holds the parameter rows currently shown.
        /// </summary>
        [NonSerialized] List<UICountryHappinessElement> Elements;

        public UIModel2 Model2;
        public Transform EventDirectory;
        [NonSerialized] List<UIModel2> Events;

        internal override void RefreshStart()
        {
            Refresh();
        }
        internal override void Refresh()
        {
            Icon.sprite = _Icon.Happiness(Window.Country.Happiness);

            if (Elements != null)
            {
                foreach (UICountryHappinessElement item in Elements)
                {
                    Destroy(item.gameObject);
                }
            }
            // Copies ParametersActive into a local list, which is then sorted for display.
            List<_Parameter> parameters = new List<_Parameter>();
            foreach (_Parameter parameter in Window.Country.ParametersActive)
            {
                parameters.Add(parameter);
            }
            Elements = new List<UICountryHappinessElement>();
            // Highest demand comes first; ties are ordered by the position of the parameter's
            // research in Window.Country.Researches. E.g. two parameters with demand 3 whose
            // research indices are 2 and 5 show the index-2 one first, and FindIndex gives -1 for
            // a missing research, putting it ahead among ties.
            foreach (_Parameter parameter in parameters.OrderByDescending(x => x.Demand).ThenBy(x => Window.Country.Researches.FindIndex(y => y.ID == x.Data.Research.ID)))
            {
                UICountryHappinessElement element = Instantiate(Element, ElementDirectory, false);
                element.Name.text = Language.Parameters[parameter.ID];
                element.HappinessIcon.sprite = parameter.Data.Sprite;
                element.HappinessSupply.text = parameter.Supply.ToString();
                // Supply and demand fill two texts that read together as, e.g., "4" and "/ 6".
                element.HappinessDemand.text = "/ " + parameter.Demand.ToString();
                element.Icon.sprite = _Icon.Happiness(parameter.Value);
                // The icon is always set from the signed value, but zero leaves the number empty;
                // otherwise only the magnitude is printed.
                if (parameter.Value != 0)
                {
                    element.Value.text = Mathf.Abs(parameter.Value).ToString();
                }
                else
                {
                    element.Value.text = "";
                }

                Elements.Add(element);
            }

            if (Events != null)
            {
                foreach (UIModel2 item in Events)
                {
                    Destroy(item.gameObject);
                }
            }
            Events = new List<UIModel2>();
            // Only events with a nonzero happiness effect get a row.
            foreach (_Event ev in Window.Country.Events.FindAll(x => x.happiness != 0))
            {
                UIModel2 element = Instantiate(Model2, EventDirectory, false);
                element.Image.sprite = UI.Sprite(16, 1);
                element.Name.text = Language.Events[ev.ID].Name;
                element.Value.text = Mathf.Abs(ev.happiness).ToString();
                element.Icon.sprite = _Icon.Happiness(ev.happiness);
                Events.Add(element);
            }

            // Same rule as parameter rows: the icon comes from the signed value and zero leaves
            // the number blank.
            LawsIcon.sprite = _Icon.Happiness(Window.Country.HappinessLaws);
            if (Window.Country.HappinessLaws != 0)
            {
                LawsValue.text = Mathf.Abs(Window.Country.HappinessLaws).ToString();
            }
            else
            {
                LawsValue.text = "";
            }

            DifficultyIcon.sprite = _Icon.Happiness(Window.Country.HappinessDifficulty);
            if (Window.Country.HappinessDifficulty != 0)
            {
                DifficultyValue.text = Mathf.Abs(Window.Country.HappinessDifficulty).ToString();
            }
            else
            {
                DifficultyValue.text = "";
            }
        }
        /// <summary>
        /// Parameter and event rows are not touched here; they pick up localized names on the next
        /// Refresh.
        /// </summary>
        internal override void RefreshLanguage()
        {
            Name.text = Language.System.Happiness;
            Name.font = Language.Bold;
            LawsName.text = Language.System.Laws;
            DifficultyName.text = Language.System.Difficulty;
        }
        internal override void Focus()
        {
            Window.SetHelp(12);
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
