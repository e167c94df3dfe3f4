/*
 * One entry in the yearbook list, showing its year and, when the player's points rose that year,
 * the gain. Open spawns a UIYearbook window for this yearbook when no other window is open,
 * removes its alert, redraws the entry and autosaves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIYearbookBox : UIElement
    {
        [NonSerialized] internal _Yearbook Yearbook;

        //assign
        public Text Year;
        public Text PointsNumber;
        public GameObject Points;

        // Initialize.
        // ----------------------------------------------------------
        internal override void RefreshStart()
        {
            Year.text = Yearbook.Year.Date.ToString();

            // Only a positive gain is shown; for 0 or less, Points keeps whatever state it had,
            // and RefreshReset is what hides it.
            if (Instance.Country.YearbookPointsChange(Yearbook.Year) > 0)
            {
                Points.SetActive(true);
                PointsNumber.text = Instance.Country.YearbookPointsChange(Yearbook.Year).ToString();
            }

            Refresh();
        }
        // Reset.
        // ----------------------------------------------------------
        internal override void RefreshReset()
        {
            if (Points.activeSelf)
                Points.SetActive(false);
        }
        // Yearbook Open.
        // ---------------------------------------------------------
        public void Open()
        {
            //so only one window can be opened at a time
            if (Window.Windows.Count > 0) return;

            //create template and open
            UIYearbook yearbook = Instantiate(Lib.Prefab.Yearbook, Window.Transform, false);
            // Set before Open, since the window's RefreshStart reads it.
            yearbook.Yearbook = Yearbook;
            yearbook.Open(Window);

            //remove alert
            Instance.Game.Alerts.Remove(Yearbook);
            // Redrawn after the alert is removed so the entry reflects the change.
            Refresh();

            // Saves at once so the removed alert persists.
            Instance.Save(Instance._Type.Auto);
        }
        // ----------------------------------------------------------
    }
}
