/*
 * Collects feedback text and sends it either alone or as a full report with file paths, depending
 * on the savegame toggle. RefreshAlways resets the form on each refresh: the toggle is off, the
 * send icon hidden and the input's bottom set to 450. Back returns to BackWindow, which the
 * opening window must set beforehand.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UIFeedback : UIWindow
	{
		public Text Description;
		public Text InputDescription;
		public Text SendName;
		public GameObject Savegame;
		public Text SavegameName;
		public Toggle SavegameToggle;
		public Text InputText;
		public RectTransform InputField;
		public Image SendImage;
		public Sprite RefreshSprite;
		public Sprite CompleteSprite;
		public Sprite ErrorSprite;
		/// <summary>
		/// Stays null until a caller sets it, and Back moves to whatever it holds.
		/// </summary>
		internal UIWindow BackWindow;
		public Text BackName;



		internal override void RefreshDesktop()
		{
			Transform.sizeDelta = new Vector2(720, 1100);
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
			SavegameToggle.isOn = false;
			SendImage.gameObject.SetActive(false);

			Lib.UI.Feedback.Savegame.SetActive(true);

			InputField.SetBottom(450);
		}

		internal override void RefreshLanguage()
		{
			SendName.text = Language.System.Send.ToUpper();
			Description.text = Language.Description.Feedback;
			InputDescription.text = Language.System.EnterText;
			SavegameName.text = Language.Description.IncludeSavegame;
			BackName.text = Language.System.Back.ToUpper();
		}



		public void ButtonSend()
		{
			// With the toggle on, the report attaches the loaded game's directory when a game
			// exists. The parties, settings and version paths are always attached, and the send
			// icon is shown.
			if (SavegameToggle.isOn)
			{
				if (Instance.Data != null)
				{
					Engine.ReportComplete(InputText.text, new[] { Instance.Data.Directory, Parties.Path, Settings.Path, Version.Path });
				}

				else
				{
					Engine.ReportComplete(InputText.text, new[] { Parties.Path, Settings.Path, Version.Path });
				}

				SendImage.gameObject.SetActive(true);
			}

			else
			{
				// Without the toggle only the text is sent, and the send icon stays hidden.
				Engine.Feedback(InputText.text);
			}
		}

		public void Back()
		{
			UI.Navigation.Move(this, UI.Direction.BACK, BackWindow, null, null);
		}
	}
}
