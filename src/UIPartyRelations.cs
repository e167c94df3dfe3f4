/*
 * Lists the party's competitors as pooled relation rows, ordered from the highest relation value
 * with the player's party to the lowest. Each Refresh returns all rows to the pool and rebuilds
 * them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Politics
{
	public class UIPartyRelations : UIElement
	{
		public UIParty Window;
		public Text Name;
		public Image Button;
		public UIRelationElement Element;
		public Transform RelationDirectory;

		[System.NonSerialized] private UIRelationElement[] Elements;

		internal override void RefreshStart()
		{
			Refresh();
		}

		internal override void Refresh()
		{
			if (Elements != null)
			{
				foreach (UIRelationElement Element in Elements) Lib.Pool.Relations.Return(Element);
			}

			int i = 0;
	
			// The array is sized to the competitor count and filled in sorted order through the
			// index i.
			Elements = new UIRelationElement[Window.Party.Competitors.Count];
			// Relations are read between Instance.Party and each competitor, so values 5, -2 and 8
			// give rows in the order 8, 5, -2.
			foreach (_Party party in Window.Party.Competitors.OrderByDescending(x => Instance.Country.RelationsParties.Value(Instance.Party, x)))
			{
				Elements[i] = Lib.Pool.Relations.Take(RelationDirectory).GetComponent<UIRelationElement>();
				Elements[i].Party = party;
				Elements[i].RefreshStart();

				i++;
			}
		}

		internal override void RefreshLanguage()
		{
			Name.text = Language.System.Relations;
			Name.font = Language.Bold;
		}

		internal override void Focus()
		{
			Window.SetHelp(23);
			Button.rectTransform.sizeDelta = new Vector3(UIParty.buttonSizeMax, 0, 0);
			Button.sprite = Window.Selected;
			if (!RefreshStarted) RefreshStart(); else Refresh();
		}

		internal override void Unfocus()
		{
			Button.rectTransform.sizeDelta = new Vector3(UIParty.buttonSizeMin, 0, 0);
			Button.sprite = Window.Normal;
		}
	}
}
