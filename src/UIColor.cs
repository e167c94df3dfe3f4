/*
 * Swatch button that sets the party color in the party settings window, unless its lock object is
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    /// <summary>
    /// One color swatch; Data describes the color it stands for.
    /// </summary>
    public class UIColor : MonoBehaviour
    {
        // ELEMENTS
        public _ColorData   Data;
        public Image        Image;
        public Button       Button;
        public GameObject   Lock;


        // -----------------

        // COLOR

        public void SelectColor(_ColorData data)
        {
            // While the lock object is active, clicks are ignored.
            if (!Lock.activeSelf)
            {
                // Uses the data passed by the caller, not the Data field, and then refreshes the
                // settings window so it shows the new color.
                Lib.UI.PartySettings.Party.ColorID = data.ID;
                Lib.UI.PartySettings.Refresh();
            }
        }
    }
}
