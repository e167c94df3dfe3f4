/*
 * Drives the credits screen. RefreshStart writes the build string into both this window's label
 * and the shared system label, and hides the rate entry when rating is off. The desktop and mobile
 * hooks pick which of those two labels is visible. Buttons open external pages or move to other
 * windows, and most links log an analytics event. ResetStart and ResetStop share one coroutine
 * field: the first begins a delayed debug switch, and the second cancels it if it is still
 * pending.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UICredits : UIWindow
	{
		public GameObject Logo;
		public Text RateName;
		public Text FeedbackName;
		public Text ContributorsName;
		public Text Copyright;
		public Text BackName;
		public GameObject RateObject;
		public Text Build;
		/// <summary>
		/// The running reset coroutine, or null when none is pending. It keeps a second one from
		/// starting.
		/// </summary>
		IEnumerator Routine;



		internal override void RefreshDesktop()
		{
			Lib.UI.System.Build.gameObject.SetActive(true);
			Build.gameObject.SetActive(false);
			Logo.SetActive(false);
		}

		internal override void RefreshMobile()
		{
			Lib.UI.System.Build.gameObject.SetActive(false);
			Build.gameObject.SetActive(true);
			Logo.SetActive(true);
		}

		internal override void RefreshStart()
		{
			Build.text = Main.FullVersion;
			Lib.UI.System.Build.text = Main.FullVersion;

			if (!Main.rate)
			{
				RateObject.SetActive(false);
			}

			Copyright.text = "SelreVia © 2019";
		}

		internal override void RefreshAlways()
		{
			switch (UI.Mode)
			{
				case _Mode.Mobile:
					RateName.text = Language.Description.Rate.ToUpper();
					break;

				case _Mode.Desktop:
					RateName.text = Language.Description.Rate.ToUpper();
					break;
			}
		}

		internal override void RefreshLanguage()
		{
			BackName.text = Language.System.Back.ToUpper();
			FeedbackName.text = Language.System.Feedback.ToUpper();
			ContributorsName.text = Language.System.Contributors.ToUpper();
		}



		public void Feedback()
		{
			UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Feedback, () =>
			{
				// The feedback window's Back goes to BackWindow, so the field must point here
				// before the move.
				Lib.UI.Feedback.BackWindow = this;
			},

			() =>
			{
				Build.gameObject.SetActive(false);
			});
		}

		public void Contributors()
		{
			UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Contributors, () =>
			{

			},

			() =>
			{
				Build.gameObject.SetActive(false);
			});
		}

		public void Rate()
		{
			Main.OpenFull();

			_Analytics.Add("url_rate");
		}

		public void Home()
		{
			Application.OpenURL("https://www.selrevia.com");

			_Analytics.Add("url_homepage");
		}

		public void Facebook()
		{
			Application.OpenURL("https://www.facebook.com/SelreVia");

			_Analytics.Add("url_facebook");
		}

		public void Twitter()
		{
			Application.OpenURL("https://twitter.com/SelreVia");

			_Analytics.Add("url_twitter");
		}

		public void Privacy()
		{
			Application.OpenURL("https://www.selrevia.com");
		}

		public void ResetStart()
		{
			if (Routine == null)
			{
				// Assigning inside the call makes the field hold the same enumerator that is
				// running, which StopCoroutine in ResetStop needs.
				StartCoroutine(Routine = ResetRoutine());
			}
		}

		IEnumerator ResetRoutine()
		{
			// Only reached if ResetStop has not run first. After the wait the debug window is
			// switched and the field cleared, so a later press can start again.
			yield return _Routine.Wait3;

			Log.ENGINE("Debug");

			Lib.UI.Debug.Switch();

			Routine = null;
		}

		public void ResetStop()
		{
			if (Routine != null)
			{
				StopCoroutine(Routine);

				Routine = null;
			}
		}

		public void Back()
		{
			UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Main,

			() =>
			{
				// On desktop the shared build label is hidden again on leaving, which undoes what
				// RefreshDesktop turned on.
				if (UI.Mode == _Mode.Desktop)
				{
					Lib.UI.System.Build.gameObject.SetActive(false);
				}
			},

			() =>
			{
				Build.gameObject.SetActive(false);
			});
		}
	}
}
