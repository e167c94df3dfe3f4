// Stands in for Unity's UnityEngine.EventSystems (event system, input modules, event data, handlers, EventTrigger); no pointer events are dispatched headless.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public int pixelDragThreshold = 10;
		public GameObject currentSelectedGameObject { get; private set; }
		/// <summary>
		/// Only stores the object here, while Unity's EventSystem also sends deselect and select
		/// events to the old and new selection.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
		void OnEnable() { current = this; }
		void OnDisable() { if (current == this) current = null; }
	}

	public class BaseInputModule : UIBehaviour { }

	public class StandaloneInputModule : BaseInputModule
	{
		public bool forceModuleActive;
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public enum EventTriggerType { PointerUp = 3 }

	public class EventTrigger : MonoBehaviour
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable] public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();
	}
}
