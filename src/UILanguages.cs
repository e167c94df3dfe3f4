/*
 * Builds the language picker once in Start, with one element per loaded language sorted by name,
 * then refreshes it. The desktop and mobile hooks only show or hide the frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UILanguages : UIWindow
	{
		public Text Description;
		public UILanguagesElement Language;
		public RectTransform Directory;
		internal UILanguagesElement[] Elements;



		internal void Start()
		{
			int i = 0;

			Elements = new UILanguagesElement[Lib.Languages.Length];

			// Elements follows alphabetical order, not the order of Lib.Languages. For example,
			// languages loaded as German then English put English at index 0.
			foreach (_LanguageData data in Lib.Languages.OrderBy(x => x.Name))
			{
				Elements[i] = Instantiate(Language, Directory, false);

				Elements[i].Data = data;

				Elements[i].RefreshParent();

				i++;
			}

			RefreshAlways();
		}



		internal override void RefreshDesktop()
		{
			Background.gameObject.SetActive(true);
			Border.gameObject.SetActive(true);
		}

		internal override void RefreshMobile()
		{
			Background.gameObject.SetActive(false);
			Border.gameObject.SetActive(false);
		}

		internal override void RefreshLanguage()
		{
			// The field named Language hides the Language class, so the name is qualified with the
			// namespace here.
			Description.text = Politics.Language.Description.SelectLanguage;
		}

		internal override void RefreshFonts()
		{
			Description.font = Politics.Language.Bold;
		}
	}
}
