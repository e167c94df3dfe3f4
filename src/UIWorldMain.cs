/*
 * Shows world totals (nation count, active party count and population) with localized labels and a
 * bold title. Focus hides the world window's help button and marks this tab selected, then builds
 * on first focus or refreshes on later ones. Unfocus restores the tab.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UIWorldMain : UIElement
	{
        public UIWorld Window;
        public Image Button;

        public Text Title;

        public Text NationsName;
        public Text NationsValue;

        public Text PartiesName;
        public Text PartiesValue;

        public Text PopulationName;
        public Text PopulationValue;



        //
        //Refresh
        //
        internal override void RefreshStart ()
        {
            Refresh ();
        }


        internal override void Refresh ()
        {
            NationsValue.text = Instance.World.Countries.Count.ToString();
            PartiesValue.text = Instance.World.PartiesActive.Count.ToString();
            // N0 adds group separators and no decimals, e.g. 1234567 shows as 1,234,567 in a
            // culture that uses commas.
            PopulationValue.text = Instance.World.Population.ToString("N0");
        }


        internal override void RefreshLanguage ()
        {
            NationsName.text = Language.System.Nations;
            PartiesName.text = Language.System.Parties;
            PopulationName.text = Language.System.Population;

            Title.text = Language.System.World;
            Title.font = Language.Bold;
        }

        

        internal override void Focus ()
        {
            Window.ResetHelp ();

            Button.rectTransform.sizeDelta = new Vector3(95, 0f, 0f);
            Button.sprite = Window.Selected;

            // Here RefreshStart only calls Refresh, so both branches update the same values.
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
            // Back to a width of 80 and the normal sprite, undoing Focus.
            Button.rectTransform.sizeDelta = new Vector3(80, 0f, 0f);
            Button.sprite = Window.Normal;
        }
	}
}
