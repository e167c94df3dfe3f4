/*
 * Shows the party's missions in three sections: proposals, active ones, and finished ones, meaning
 * completed or failed. Refresh returns each section's pooled boxes, shows a section only when it
 * has missions, and fills the proposal and active sections at once. The finished section is filled
 * by a coroutine over several frames, newest start turn first. Each section keeps its own box
 * list, so its boxes go back to the pool before it is rebuilt.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Politics
{
	public class UIPartyMissions : UIElement
	{
		public UIParty Window;
		public Text Name;
		public Image Button;

		public Transform Proposal;
		public Transform Active;
		public Transform Deactive;

		[System.NonSerialized] private List<UIMissionBox> MissionsProposal;
		[System.NonSerialized] private List<UIMissionBox> MissionsActive;
		[System.NonSerialized] private List<UIMissionBox> MissionsDeactive;

		internal override void RefreshStart()
		{
			Refresh();
		}

		internal override void Refresh()
		{
			if (RRefresh != null) Main.Engine.StopCoroutine(RRefresh);

			if (MissionsProposal != null)
			{
				foreach (UIMissionBox box in MissionsProposal) Lib.Pool.Missions.Return(box);
			}

			// Visibility follows the count, so an empty section is hidden.
			if (Window.Party.Missions.Count(x => x.Status == _Mission._Status.Proposal) > 0) { Proposal.gameObject.SetActive(true); } else { Proposal.gameObject.SetActive(false); }
			MissionsProposal = new List<UIMissionBox>();

			foreach (_Mission mission in Window.Party.Missions.Where(x => x.Status == _Mission._Status.Proposal))
			{
				UIMissionBox missionBox = Lib.Pool.Missions.Take(Proposal).GetComponent<UIMissionBox>();
				missionBox.Mission = mission;
				missionBox.Initialize(Window);
				MissionsProposal.Add(missionBox);
			}

			if (MissionsActive != null)
			{
				foreach (UIMissionBox box in MissionsActive) Lib.Pool.Missions.Return(box);
			}

			if (Window.Party.Missions.Count(x => x.Status == _Mission._Status.Active) > 0) { Active.gameObject.SetActive(true); } else { Active.gameObject.SetActive(false); }
			MissionsActive = new List<UIMissionBox>();

			foreach (_Mission mission in Window.Party.Missions.Where(x => x.Status == _Mission._Status.Active))
			{
				UIMissionBox missionBox = Lib.Pool.Missions.Take(Active).GetComponent<UIMissionBox>();
				missionBox.Mission = mission;
				missionBox.Initialize(Window);
				MissionsActive.Add(missionBox);
			}

			if (MissionsDeactive != null)
			{
				foreach (UIMissionBox box in MissionsDeactive) Lib.Pool.Missions.Return(box);
			}

			// Visibility of the finished section is set here, before the coroutine fills it.
			if (Window.Party.Missions.Count(x => x.Status == _Mission._Status.Completed || x.Status == _Mission._Status.Failed) > 0) { Deactive.gameObject.SetActive(true); } else { Deactive.gameObject.SetActive(false); }

			Main.Engine.StartCoroutine(RRefresh = RefreshRoutine());
		}

		protected override IEnumerator RefreshRoutine()
		{
			// Refresh has already returned the old finished boxes before this runs, so the list
			// starts empty.
			MissionsDeactive = new List<UIMissionBox>();
			List<_Mission> deactive = Window.Party.Missions.Where(x => x.Status == _Mission._Status.Completed || x.Status == _Mission._Status.Failed).OrderByDescending(x => x.turnStarted).ToList();

			for (int i = 0; i < deactive.Count; i++)
			{
				UIMissionBox missionBox = Lib.Pool.Missions.Take(Deactive).GetComponent<UIMissionBox>();
				missionBox.Mission = deactive[i];
				missionBox.Initialize(Window);
				MissionsDeactive.Add(missionBox);

				// Builds 11 boxes before the first yield, then yields after every fifth.
				if (i >= 10 && i % 5 == 0) yield return null;
			}

			// Clearing RRefresh marks the build as finished, so Refresh does not try to stop it.
			RRefresh = null;
		}

		internal override void RefreshLanguage()
		{
			Name.text = Language.System.Promises;
		}

		internal override void Focus()
		{
			Window.SetHelp(25);
			Button.rectTransform.sizeDelta = new Vector3(UIParty.buttonSizeMax, 0, 0);
			Button.sprite = Window.Selected;
			// The first focus goes through RefreshStart, which here only calls Refresh.
			if (!RefreshStarted) RefreshStart(); else Refresh();
		}

		internal override void Unfocus()
		{
			Button.rectTransform.sizeDelta = new Vector3(UIParty.buttonSizeMin, 0, 0);
			Button.sprite = Window.Normal;
		}
	}
}
