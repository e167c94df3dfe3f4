/*
 * Fills an ideology entry with its first localized name element and its sprite, and passes Select
 * on to an assignable callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UIIdeologyBox : UIElement
	{
        [NonSerialized]
		internal _Ideology Ideology;

        public Text Name;
        public Image Icon;
        public Button Button;

        /// <summary>
        /// Starts as an empty callback, so Select does nothing until a caller assigns a real
        /// action.
        /// </summary>
        [NonSerialized]
        internal Action Action = new Action(() =>  {

        });


        internal override void RefreshStart ()
        {
            RefreshLanguage();
        }


        internal override void RefreshLanguage ()
        {
            Name.text = Language.Ideologies [Ideology.ID].Elements[0];
            Icon.sprite = Ideology.Data.Sprite;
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
