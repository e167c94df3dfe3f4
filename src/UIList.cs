/*
 * A window with a child container; closing also removes it from the game's window list.
 */
using UnityEngine;

namespace Politics
{
	public class UIList : UIWindow
	{
        public Transform Directory;

		//
		//Close window
		//
		public override void Close ()
		{
			Instance.Game.Windows.Remove (this);
			base.Close ();
		}
	}
}
