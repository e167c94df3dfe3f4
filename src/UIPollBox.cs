/*
 * Shows a poll's name, built by wrapping the poll data in a new _Poll for the current country's
 * ID, and passes Select on to a replaceable callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UIPollBox : UIElement
	{
        [NonSerialized]
		internal _PollData Poll;

        public Text Name;
        public Button Button;

        [NonSerialized]
        internal Action Action = new Action(() =>  {

        });


        internal override void RefreshStart ()
        {
            RefreshLanguage();
        }


        internal override void RefreshLanguage ()
        {
			Name.text = new _Poll(Poll).GetName(Instance.Country.ID);
        }


        //
        //Select
        //
        public void Select ()
        {
            Action.Invoke ();
        }
	}
}
