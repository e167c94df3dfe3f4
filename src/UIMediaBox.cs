/*
 * Shows a media entry with its sprite, a follower count scaled by the country's adults, an
 * optional ideology icon and its name, and passes Select on to a replaceable callback.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UIMediaBox : UIElement
	{
        [NonSerialized]
		internal _Media Media;

        public Button Button;

        public Image Icon;
        public Text Name;

        public GameObject Ideology;
        public Image IdeologyIcon;

        public Text Followers;
        public Image[] Sprites;

        [NonSerialized]
        internal Action Action = new Action(() =>  {

        });


        internal override void RefreshStart ()
        {
            Icon.sprite = Media.Data.Sprite;
            // The follower value is multiplied by the adult count and shown with no decimals, e.g.
            // 0.25 with 8000 adults shows 2000.
            Followers.text = (Media.Followers * Instance.Country.Adults.Count).ToString("F0");

            // An ideology ID of zero or less hides the icon; otherwise First requires a library
            // entry with that ID.
            if (Media.Ideology > 0)
            {
                Ideology.SetActive(true);

                _IdeologyData ideology = Lib.Ideologies.First(x => x.ID == Media.Ideology);
                IdeologyIcon.sprite = ideology.Sprite;
            }
            else
            {
                Ideology.SetActive(false);
            }


            RefreshLanguage ();
        }


        internal override void RefreshLanguage ()
        {
            Name.text = Media.Data.NameDisplay;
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
