/*
 * Shows the end-of-game screen for the current instance. RefreshAlways reads the status to choose
 * the headline, the victory or failure art and whether Resume or View is offered. It then picks
 * the explanation text from the numeric status ID. Continue marks the game to go on and returns to
 * it, View returns without that flag, and Exit hands the data to Instance.Update and resets the
 * instance before going to the main window. On desktop the exits also unlock navigation, turn off
 * the lock overlays and restore the sibling order of shared windows.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UIEnd : UIWindow
	{
		public Text Description;
		public GameObject Victory;
		public GameObject Fail;
		public UIFormat Mission;
		public Text Message;
		public Text TurnName;
		public Text TurnValue;
		public GameObject ViewButton;
		public Text ViewName;
		public GameObject ResumeButton;
		public Text ResumeName;
		public Text ExitName;



		internal override void RefreshDesktop()
		{
			Background.gameObject.SetActive(true);
			Border.gameObject.SetActive(true);
			// Desktop sets the height to 800 and keeps the current width. Mobile leaves the size
			// unchanged.
			Transform.sizeDelta = new Vector2(Transform.sizeDelta.x, 800);
		}

		internal override void RefreshMobile()
		{
			Background.gameObject.SetActive(false);
			Border.gameObject.SetActive(false);
		}

		internal override void RefreshAlways()
		{
			TurnValue.text = Instance.Data.Turn.ToString();

			// Victory and Failure offer Resume, while Defeat offers View instead, so a defeat
			// cannot be continued from here. Any other status leaves the previous texts and
			// objects as they were.
			switch (Instance.Data.Status)
			{
				case Instance._Status.Victory:
					Description.text = Language.System.Victory;
					Victory.SetActive(true);
					Fail.SetActive(false);
					ResumeButton.SetActive(true);
					ViewButton.SetActive(false);
					break;

				case Instance._Status.Defeat:
					Description.text = Language.System.GameOver;
					Victory.SetActive(false);
					Fail.SetActive(true);
					ResumeButton.SetActive(false);
					ViewButton.SetActive(true);
					break;

				case Instance._Status.Failure:
					Description.text = Language.System.Failure;
					Victory.SetActive(false);
					Fail.SetActive(true);
					ResumeButton.SetActive(true);
					ViewButton.SetActive(false);
					break;
			}

			// Reads the first mission and the first element of its text, so Missions must not be
			// empty.
			Mission.Set(Language.Missions[Instance.Data.Missions[0]].Elements[0], "");

			// For example, StatusID 2 puts the player's country name before the budget goal text.
			// Case 4 takes the country from the first StatusData entry and leaves the message
			// unchanged when StatusData is null.
			switch (Instance.Data.StatusID)
			{
				case 1:
					Message.text = Language.Description.GoalMoney;
					break;

				case 2:
					Message.text = Language.Countries[Instance.Country.ID] + Language.Description.GoalBudget;
					break;

				case 4:
					if (Instance.Data.StatusData != null)
					{
						Message.text = Language.Countries[Instance.Data.StatusData[0]] + Language.Description.GoalPoints;
					}

					break;

				default:
					Message.text = "Game over for a strange reason XD";

					break;
			}
		}

		internal override void RefreshLanguage()
		{
			ResumeName.text = Language.System.Resume.ToUpper();
			ViewName.text = Language.System.View.ToUpper();
			TurnName.text = Language.Description.TotalTurns;
			ExitName.text = Language.System.Exit.ToUpper();
		}




		public void Continue()
		{
			// The flag is set before RefreshTurn, so the turn refresh already sees the game marked
			// to continue.
			Instance.Data.Continue = true;

			Lib.UI.Game.RefreshTurn();

			switch (UI.Mode)
			{
				case _Mode.Mobile:
					UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Game,

					() => { },

					() =>
					{
						// After the move the second callback hides the menu canvas, leaving the
						// game window in view.
						Lib.UI.MenuCanvas.gameObject.SetActive(false);
					});
					break;

				case _Mode.Desktop:
					UI.Navigation.Move(
						new[] { this }, UI._Animation.ShiftAlphaNext, UI.Direction.BACK,
						new[] { Lib.UI.Game },

					() =>
					{
						// Before the fade, navigation is unlocked, the game and tutorial lock
						// overlays are turned off, and the tutorial window goes back to sibling
						// index 3.
						UI.Navigation.Unlock();

						Lib.UI.Game.Lock.gameObject.SetActive(false);
						Lib.UI.Tutorial.Lock.gameObject.SetActive(false);

						Lib.UI.Tutorial.Transform.SetSiblingIndex(3);
					},

					() =>
					{
						Lib.UI.MenuCanvas.gameObject.SetActive(false);
					});
					break;
			}
		}

		public void View()
		{
			// Makes the same moves as Continue without setting Continue or refreshing the turn. On
			// mobile it moves BACK rather than FORWARD.
			switch (UI.Mode)
			{
				case _Mode.Mobile:
					UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Game,

					() => { },

					() =>
					{
						Lib.UI.MenuCanvas.gameObject.SetActive(false);
					});
					break;

				case _Mode.Desktop:
					UI.Navigation.Move(
						new[] { this }, UI._Animation.ShiftAlphaNext, UI.Direction.BACK,
						new[] { Lib.UI.Game },

					() =>
					{
						UI.Navigation.Unlock();

						Lib.UI.Game.Lock.gameObject.SetActive(false);
						Lib.UI.Tutorial.Lock.gameObject.SetActive(false);

						Lib.UI.Tutorial.Transform.SetSiblingIndex(3);
					},

					() =>
					{
						Lib.UI.MenuCanvas.gameObject.SetActive(false);
					});
					break;
			}
		}

		public void Exit()
		{
			switch (UI.Mode)
			{
				case _Mode.Mobile:
					UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Main,

					() =>
					{
						// The data is passed to Instance.Update before Reset clears the instance,
						// so the update sees the finished game.
						Instance.Update(Instance.Data);

						Instance.Reset();
					},

					null);
					break;

				case _Mode.Desktop:
					UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Main,

					() =>
					{
						// Desktop first brings the overlay and system windows forward and shows
						// the desktop panel. The second callback then sends the system window to
						// the back, hides the game and both locks, and resets the instance last.
						Lib.UI.Overlay.Transform.SetSiblingIndex(5);
						Lib.UI.System.Transform.SetSiblingIndex(2);
						Lib.UI.Desktop.gameObject.SetActive(true);

						UI.Navigation.Unlock();

						Instance.Update(Instance.Data);
					},

					() =>
					{
						Lib.UI.System.Transform.SetSiblingIndex(0);
						Lib.UI.Game.gameObject.SetActive(false);
						Lib.UI.Game.Lock.gameObject.SetActive(false);
						Lib.UI.Tutorial.Lock.gameObject.SetActive(false);

						Lib.UI.Tutorial.Transform.SetSiblingIndex(3);

						Instance.Reset();
					});
					break;
			}
		}
	}
}
