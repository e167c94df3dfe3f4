/*
 * A world window that switches among main, rank, happiness, population and yearbook panels. Open
 * unfocuses and hides the current panel, then focuses and shows the new one. RefreshAlways keeps
 * the happiness icon, the yearbook button and the current panel up to date. Panels call SetHelp or
 * ResetHelp on focus, so Help opens the matching information tutorial and passes this window.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UIWorld : UIWindow
	{
		[System.NonSerialized]
		internal UIElement current;

		public UIWorldMain Main;
		public UIWorldRank Rank;
		public UIWorldHappiness Happiness;
		public UIWorldPopulation Population;
		public UIWorldYearbook Yearbook;

		public Sprite Normal;
		public Sprite Selected;

		public Button HelpButton;
		public Image HappinessIcon;

		internal int helpID;


		//Position
		internal override Vector2 OriginPosition
		{
			get
			{
				switch (UI.Mode)
				{
					default:
						// Every mode falls to the default: origin at 80% of the width and 55% of
						// the height.
						return new Vector2 (UI.width * 0.8f, UI.height * 0.55f);
				}
			}
		}


		//
		//Refresh
		//
		internal override void RefreshStart ()
		{
			Main.RefreshStart();
			Open (Main);
		}




		internal override void RefreshAlways ()
		{
			HappinessIcon.sprite = Lib.Parameters.FirstOrDefault(x => x.ID == Instance.World.parameterID).SpritePoints;
			
			// The yearbook button becomes usable once any yearbook is released.
			Yearbook.Button.interactable = Instance.World.Yearbooks.FindAll(x => x.released).Count > 0;


			// current must already be set; RefreshStart sets it by opening Main, unless a child
			// window blocks Open.
			current.Refresh();
			current.RefreshLanguage();
			current.RefreshFonts();
		}


		internal override void RefreshLanguage ()
		{
			Main.RefreshLanguage();
			Rank.RefreshLanguage();
			Happiness.RefreshLanguage();
			Population.RefreshLanguage();
			Yearbook.RefreshLanguage();
		}


		//
		//Force standard position
		//
		internal override void RefreshUI ()
		{
			// Each UI refresh resets the saved position to the origin.
			SavedPosition = OriginPosition;
		}

	
		public void Open (UIElement element)
		{
			// Switching is refused while any child window is open, and opening the current panel
			// again does nothing.
			if (Windows.Count > 0)
			{
				return;
			}

			if (current == element)
			{
				return;
			}
			

			if(current)
			{
				current.Unfocus ();
				current.gameObject.SetActive (false);
			}
			
			current = element;
			current.Focus ();

			current.gameObject.SetActive (true);
    		OnClickDown();
		}


		internal void SetHelp (int id)
		{
			HelpButton.gameObject.SetActive (true);
			helpID = id;
		}


		internal void ResetHelp ()
		{
			HelpButton.gameObject.SetActive (false);
		}


		public void Help ()
		{
			_Tutorial.Open (helpID, _Tutorial._Type.Information, _Tutorial._Option.Normal, this);
		}
	}
}
