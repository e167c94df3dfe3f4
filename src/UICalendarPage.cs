using UnityEngine;

namespace Politics
{
    public abstract class UICalendarPage : UIElement
    {
        internal UICalendarWindow Window;
        /// <summary>
        /// If field 1-3 is selected
        /// </summary>
        public virtual void Vote (int n) { }

        /// <summary>
        /// Starts at 1, the prepare screen; UICalendarLaw.Initialize switches on this value.
        /// </summary>
        internal int ID = 1; // Page type.
    }
}
