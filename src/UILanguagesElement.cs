/*
 * Displays one language choice and applies it when selected. The choice is stored in the settings,
 * the language is reloaded, the picker closes, and the settings are saved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UILanguagesElement : MonoBehaviour
	{
		[System.NonSerialized]
		internal _LanguageData Data;
		public Image Image;
		public Text Text;
		public Text Percentage;



		internal void RefreshParent()
		{
			Image.sprite = Data.Sprite;
			Text.text = Data.Name;

			// The percentage label is turned on only for translations below 100. At 100 the label
			// keeps whatever state the prefab gave it.
			if (Data.Percentage < 100)
			{
				Percentage.gameObject.SetActive(true);
				Percentage.text = Data.Percentage.ToString() + "%";
			}

			// Languages whose script ID is not 1 get that script's bold font for their name.
			if (Data.Script.ID != 1)
			{
				Text.font = Data.Script.Bold;
			}
		}



		public void Select()
		{
			Settings.Data.Language = Data.ID;

			Language.Load();

			switch(UI.Mode)
			{
				case _Mode.Mobile:
					UI.Navigation.Move(Lib.UI.Languages, UI.Direction.BACK, Lib.UI.Main, null, null);
					break;

				case _Mode.Desktop:
					// On desktop the picker returns to the last recorded window when there is one,
					// and otherwise to the main window.
					if(UI.Navigation.Last)
					{
						UI.Navigation.Move(Lib.UI.Languages, UI.Direction.BACK, UI.Navigation.Last, null, null);
					}
					else
					{
						UI.Navigation.Move(Lib.UI.Languages, UI.Direction.BACK, Lib.UI.Main, null, null);
					}
					break;
			}

			Settings.Save();
		}
	}
}
