/*
 * Lists saved games. Initialize must run first to create the element list. RefreshStart and
 * RefreshAlways then add one element for each save whose ID is not yet shown. RefreshAlways also
 * resets the scroll position, shows the save count and sorts the entries by date. RefreshElement
 * redraws an existing entry when its data changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UILoadgame : UIWindow
	{
		public UISavegame Savegame;
		public RectTransform Directory;
		public Text LoadgameName;
		public Text LoadgameValue;
		public Text BackName;
		[NonSerialized]
		internal List<UISavegame> Elements;



		internal void Initialize()
		{
			Elements = new List<UISavegame>();
		}

		internal override void RefreshStart()
		{
			//CREATE NEW SAVEGAMES
			for (int i = 0; i < Instance.Saves.Count; i++)
			{
				// Matching is by ID, so a repeated refresh adds only the saves that appeared since
				// the last one.
				if (!Elements.Any(x => x.Data.ID == Instance.Saves[i].ID))
				{
					Create(Instance.Saves[i]);
				}
			}
		}

		internal override void RefreshDesktop()
		{
			Transform.sizeDelta = new Vector2(720, 1280);
			Background.gameObject.SetActive(true);
			Border.gameObject.SetActive(true);
		}

		internal override void RefreshMobile()
		{
			Background.gameObject.SetActive(false);
			Border.gameObject.SetActive(false);
		}





		internal override void RefreshAlways()
		{
			//CREATE NEW SAVEGAMES
			for (int i = 0; i < Instance.Saves.Count; i++)
			{
				if (!Elements.Any(x => x.Data.ID == Instance.Saves[i].ID))
				{
					Create(Instance.Saves[i]);
				}
			}

			Directory.localPosition = Vector3.zero;
			Directory.anchoredPosition = Vector3.zero;
			LoadgameValue.text = "(" + Instance.Saves.Count + ")";

			Order();
		}

		internal override void RefreshLanguage()
		{
			LoadgameName.text = Language.System.LoadGame;
			BackName.text = Language.System.Back.ToUpper();

			foreach (var element in Elements)
			{
				element.RefreshLanguage();
			}
		}

		internal void Create(Instance._Data data)
		{
			var element = Instantiate(Savegame, Directory, false);
			element.Data = data;
			Elements.Add(element);
			element.RefreshParent();
		}

		internal void RefreshElement(Instance._Data data)
		{
			// A save with no element yet is ignored. Otherwise the element gets the new data
			// object and redraws itself.
			if (Elements.Any(x => x.Data.ID == data.ID))
			{
				UISavegame element = Elements.Find(x => x.Data.ID == data.ID);
				element.Data = data;
				element.RefreshParent();
			}
		}

		internal void Order()
		{
			// Sorts newest first: with save A older than save B, B gets sibling index 0 and
			// appears at the top. Each element is redrawn after it is moved.
			Elements = Elements.OrderByDescending(x => x.Data.Date).ToList();

			for (int i = 0; i < Elements.Count; i++)
			{
				Elements[i].transform.SetSiblingIndex(i);

				Elements[i].RefreshParent();
			}
		}



		public void Back()
		{
			UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Main, null, null);
		}
	}
}
