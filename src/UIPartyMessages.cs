/*
 * Lists the party's messages, newest turn first, as pooled boxes built in a coroutine, and lets
 * single boxes be removed by message. Refresh stops any running build, returns the old boxes to
 * the pool and starts again from the top.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Politics
{
	public class UIPartyMessages : UIElement
	{
		public UIParty Window;
		public Text Name;
		public Button Button;
		public RectTransform Vertical;
		[System.NonSerialized] private List<UIMessageBox> MessageBoxes;
		private List<_Message> messages;
		private UIMessageBox box;

		internal override void RefreshStart()
		{
			Refresh();
		}

		internal override void Refresh()
		{
			if (RRefresh != null) Main.Engine.StopCoroutine(RRefresh);

			// Resets the scroll content's anchored position so the rebuilt list is shown from its
			// start.
			Vertical.anchoredPosition = Vector3.zero;

			if (MessageBoxes != null)
			{
				foreach (UIMessageBox MessageBox in MessageBoxes) Lib.Pool.Messages.Return(MessageBox);
			}

			MessageBoxes = new List<UIMessageBox>();

			Main.Engine.StartCoroutine(RRefresh = RefreshRoutine());
		}

		protected override IEnumerator RefreshRoutine()
		{
			// Within a turn, ties are broken by Red in ascending order.
			messages = Window.Party.Messages.OrderByDescending(x => x.Turn).ThenBy(x => x.Red).ToList();

			for (int i = 0; i < messages.Count; i++)
			{
				box = Lib.Pool.Messages.Take(Vertical).GetComponent<UIMessageBox>();
				box.Message = messages[i];
				box.Initialize(Window);
				box.RefreshLanguage();
				MessageBoxes.Add(box);

				// The first 11 boxes are built in one frame, then the loop yields after every
				// fifth.
				if (i >= 10 && i % 5 == 0) yield return null;
			}

			RRefresh = null;
		}

		internal override void RefreshLanguage()
		{
			Name.text = Language.System.Messages;
			Name.font = Language.Bold;
		}

		internal void Remove(_Message message)
		{
			// Does nothing before the first build, or when no box shows this message. Otherwise
			// the box leaves the list before going back to the pool, so a later Refresh does not
			// return it again.
			if ((MessageBoxes != null) && (MessageBoxes.Any(x => x.Message == message)))
			{
				UIMessageBox Box = MessageBoxes.Find(x => x.Message == message);
				MessageBoxes.Remove(Box);
				Lib.Pool.Messages.Return(Box);
			}
		}

		internal override void Focus()
		{
			Window.SetHelp(27);
			Window.DeleteButton.gameObject.SetActive(true);
			Button.image.rectTransform.sizeDelta = new Vector3(UIParty.buttonSizeMax, 0, 0);
			Button.image.sprite = Window.Selected;
			if (!RefreshStarted) RefreshStart(); else Refresh();
		}

		internal override void Unfocus()
		{
			Button.image.rectTransform.sizeDelta = new Vector3(UIParty.buttonSizeMin, 0, 0);
			Button.image.sprite = Window.Normal;
		}
	}
}
