/*
 * On pointer down, adds an EventTrigger to this object, hooks its pointer-up to ButtonUp and runs
 * ActionDown. ButtonUp runs ActionUp and destroys that trigger, so each press gets a fresh one. A
 * press does nothing when ActionDown is null.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Politics
{
	public class UIContainer : MonoBehaviour, IPointerDownHandler
	{
		public Image Icon;
		internal UIElement Element;
		internal Action ActionDown;
		internal Action ActionUp;

		public void OnPointerDown(PointerEventData eventData)
		{
			if(ActionDown != null)
			{
				gameObject.AddComponent<EventTrigger>();
				EventTrigger trigger = GetComponentInParent<EventTrigger>();
				EventTrigger.Entry entry = new EventTrigger.Entry();
				entry.eventID = EventTriggerType.PointerUp;
				entry.callback.AddListener((data) => { ButtonUp(); });
				trigger.triggers.Add(entry);

				ActionDown();
			}
		}

		public void ButtonUp()
		{
			if(ActionUp != null)
				ActionUp();

			Destroy(GetComponent<EventTrigger>());
		}
	}
}
