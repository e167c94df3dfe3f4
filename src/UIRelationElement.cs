/*
 * Draws one party's relation to the player's party: its icon, full name, up to two ideology
 * sprites, a value, a slider thumb and a coalition marker. RefreshStart reads the relation once
 * from the country's party relations, and that value drives the thumb position, text, marker and
 * colours.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UIRelationElement : UIElement
	{
        [NonSerialized]
		internal _Party Party;

        public Image Icon;
        public Text Name;
        public Image Coalition;
        public Image[] Ideology;
        public Text Value;
        public Outline Outline;
        public Image ThumbIcon;
        public RectTransform ThumbTransform;
        const int size = 250;


        internal override void RefreshStart ()
        {
            Icon.sprite = Party.ColorData.Party;
            Name.text = Party.Fullname;

            // Sorts with the highest Number first; FirstOrDefault gives null on an empty list, so
            // the party needs at least one ideology.
            Ideology[0].sprite = Party.Ideologies.OrderByDescending(x => x.Number).FirstOrDefault().Data.Sprite;

            // The second icon shows only for a party with a second ideology.
            if (Party.Ideologies.Count > 1)
            {
                Ideology[1].gameObject.SetActive(true);
                Ideology[1].sprite = Party.Ideologies.OrderByDescending(x => x.Number).ToList()[1].Data.Sprite;
            }
            else
            {
                Ideology[1].gameObject.SetActive(false);
            }


            float relation = Instance.Country.RelationsParties.Value(Instance.Party, Party);
            // Scales the relation to an x offset clamped to ±size, e.g. 10 gives 112.5, while 30
            // gives 337.5 and is held at 250.
            ThumbTransform.anchoredPosition = new Vector3(Mathf.Clamp(relation * 11.25f, -size, size), 0);
            // Only the magnitude is shown; the colours set below carry the sign.
            Value.text = Mathf.Abs(relation).ToString();

            // The coalition marker needs at least 15, so 14.9 hides it.
            if (relation >= 15)
            {
                Coalition.gameObject.SetActive(true);
            }
            else
            {
                Coalition.gameObject.SetActive(false);
            }


            // A relation of exactly zero takes the neutral colours.
            if (relation > 0)
            {
                Value.color = UI.ColorPositive;
                Outline.effectColor = UI.ColorPositiveOutline;

                ThumbIcon.color = UI.ColorPositive;
            }
            else if (relation < 0)
            {
                Value.color = UI.ColorNegative;
                Outline.effectColor = UI.ColorNegativeOutline;

                ThumbIcon.color = UI.ColorNegative;
            }
            else
            {
                Value.color = UI.ColorNeutral;
                Outline.effectColor = UI.ColorNeutralOutline;

                ThumbIcon.color = UI.ColorNeutral;
            }
        }
	}
}
