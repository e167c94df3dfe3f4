/*
 * Shows the party's members as draggable rows in pooled containers, then a separate list of
 * available citizens, and lets the player reorder members by dragging. Refresh returns all pooled
 * objects and restarts a coroutine that rebuilds both lists over several frames. Pressing a
 * container starts a per-frame raycast loop that moves it to the sibling slot under the pointer.
 * ReOrder then sorts the party's member list to match the on-screen order. Releasing clears
 * RMoveElement, which ends that loop.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using Object = UnityEngine.Object;

namespace Politics
{
	public class UIPartyMembers : UIElement
	{
		public UIParty Window;
		public Image Button;
		public Text Name;
		public Image Icon;
		public Transform Members;
		public Transform Available;
		[NonSerialized] private List<UIPersonBox> Elements;
		[NonSerialized] private List<UIContainer> Containers;

		internal override void RefreshStart()
		{
			Icon.sprite = Window.Party.ColorData.Man;
			Refresh();
		}

		internal override void Refresh()
		{
			// Stops a build that is still running, so two coroutines never add rows to the same
			// lists.
			if (RRefresh != null) Main.Engine.StopCoroutine(RRefresh);

			if (Elements != null)
			{
				// Elements holds both member and available-citizen boxes, while Containers holds
				// only the member wrappers, so each list goes back to its own pool.
				foreach (UIPersonBox Element in Elements) Lib.Pool.Persons.Return(Element);
				foreach (UIContainer Container in Containers) Lib.Pool.Containers.Return(Container.gameObject);
			}

			Elements = new List<UIPersonBox>();
			Containers = new List<UIContainer>();

			Main.Engine.StartCoroutine(RRefresh = RefreshRoutine());
		}

		protected override IEnumerator RefreshRoutine()
		{
			List<_Person> persons = Window.Party.Members;

			for (int i = 0; i < persons.Count; i++)
			{
				UIContainer container = Lib.Pool.Containers.Take(Members).GetComponent<UIContainer>();
				container.Icon.sprite = Lib.Sprite.ActionMove;

				UIPersonBox element = Lib.Pool.Persons.Take(container.transform).GetComponent<UIPersonBox>();
				element.Person = persons[i];
				element.Initialize(Window);
				Elements.Add(element);

				container.Element = element;
				Containers.Add(container);

				// A press starts the drag loop. A release nulls RMoveElement, which the loop
				// checks each frame to stop.
				container.ActionDown = () => Move(container);
				container.ActionUp = () => RMoveElement = null;

				// The first 21 rows are built in one frame, then the loop yields after every
				// fifth; with 30 members it yields at i = 20 and 25.
				if (i >= 20 && i % 5 == 0) yield return null;
			}

			List<_Person> available = Instance.Country.AvailableCitizens;
			Available.gameObject.SetActive(available.Count > 0);

			foreach (_Person person in available)
			{
				UIPersonBox element = Lib.Pool.Persons.Take(Available).GetComponent<UIPersonBox>();
				element.Person = person;
				element.Initialize(Window);
				Elements.Add(element);
			}

			RRefresh = null;
		}

		internal IEnumerator RMoveElement;
		internal void Move(UIContainer container)
		{
			StartCoroutine(RMoveElement = MoveElementRoutine(container));
		}

		private IEnumerator MoveElementRoutine(UIContainer container)
		{
			// Runs once per frame until ActionUp nulls RMoveElement; after that, Allow is restored
			// below.
			while (RMoveElement != null)
			{
				PointerEventData data = new PointerEventData(null);
				data.position = Input.mousePosition;
				List<RaycastResult> results = new List<RaycastResult>();
				Main.Engine.GraphicRaycaster.Raycast(data, results);

				if (results.Count > 0)
				{
					// Only a top hit whose parent is a different container moves the dragged
					// container into that container's sibling slot.
					if (results[0].gameObject.transform.parent.GetComponent<UIContainer>())
					{
						if (results[0].gameObject.transform.parent.GetComponent<UIContainer>() != container)
						{
							// Allow stays false while the element is being moved.
							container.Element.Allow = false;
							container.transform.SetSiblingIndex(results[0].gameObject.transform.parent.GetComponent<UIContainer>().transform.GetSiblingIndex());
							ReOrder();
						}
					}
				}

				yield return null;
			}

			container.Element.Allow = true;
		}

		internal void ReOrder()
		{
			List<UIContainer> containers = Members.GetComponentsInChildren<UIContainer>().ToList();
			// Sorts members by the child index of the container holding the same person ID; with
			// children B, A, C the list becomes B, A, C.
			Instance.Party.Members = Instance.Party.Members.OrderBy(x => containers.FindIndex(y => y.Element.GetComponent<UIPersonBox>().Person.ID == x.ID)).ToList();
		}

		internal override void RefreshLanguage()
		{
			Name.text = Language.System.Members;
			Name.font = Language.Bold;
		}

		internal override void Focus()
		{
			Window.SetHelp(24);
			Button.rectTransform.sizeDelta = new Vector3(UIParty.buttonSizeMax, 0, 0);
			Button.sprite = Window.Selected;
			// The first focus goes through RefreshStart to set the party icon; later focuses only
			// rebuild.
			if (!RefreshStarted) RefreshStart(); else Refresh();
		}

		internal override void Unfocus()
		{
			Button.rectTransform.sizeDelta = new Vector3(UIParty.buttonSizeMin, 0, 0);
			Button.sprite = Window.Normal;
		}
	}
}
