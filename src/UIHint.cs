/*
 * Shows a hint's localized text; closing removes this window from the game's window list, then
 * closes the hint and the base window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{

	public class UIHint : UIWindow
	{
        [System.NonSerialized]
		public _Hint Hint;

        [Header ("Text")]
        public UIFormat Format;


        internal override void RefreshStart ()
        {
            Format.Set(Language.Hints [Hint.ID], "");
        }

		//
        //Close window
        //
        public override void Close ()
        {
            Lib.UI.Game.Windows.Remove(this);
            Hint.Close ();
            base.Close ();
        }
	}
}
