/*
 * Shows one party's icon and name; Select runs whatever Action the creator assigned, which this
 * class never sets.
 */
namespace Politics
{
    using UnityEngine;
    using UnityEngine.UI;

    public class UIPartyBox : UIElement
    {
        [System.NonSerialized]
        internal _Party Party;

        /// <summary>
        /// Must be assigned before Select is used, because Select invokes it directly.
        /// </summary>
        [System.NonSerialized]
        internal System.Action Action;

        public Button Button;

        public Image Icon;
        public Text Name;

        internal override void RefreshStart()
        {
            Icon.sprite = Party.ColorData.Party;
            Name.text = Party.Name;
        }

        public void Select()
        {
            Action();
        }
    }
}
