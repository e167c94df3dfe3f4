// Stands in for Unity's UI controls (Selectable, Button, Toggle, Slider, InputField, ScrollRect): state is kept, change events fire as in Unity.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;
		[SerializeField] Graphic m_TargetGraphic;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		// The editor sets the target graphic to the Graphic on the same object when the control is added.
		public Graphic targetGraphic { get { if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>(); return m_TargetGraphic; } set { m_TargetGraphic = value; } }
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
		public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
	}

	/// <summary>
	/// Unlike Unity's Button, this one handles no pointer click or submit event, so onClick runs
	/// only when it is invoked directly.
	/// </summary>
	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		[SerializeField] bool m_IsOn;
		public ToggleEvent onValueChanged = new ToggleEvent();
		public bool isOn { get { return m_IsOn; } set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		[SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
		[SerializeField] bool m_WholeNumbers;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
		public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value); } }
		public float value { get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value); } }
		void Set(float input)
		{
			float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_WholeNumbers) v = Mathf.Round(v);
			if (m_Value == v) return;
			m_Value = v;
			m_OnValueChanged.Invoke(v);
		}
	}

	public class InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[SerializeField] Text m_TextComponent;
		[SerializeField] string m_Text = "";
		[SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
		// Setting the text redraws the label and reports the change, as in Unity.
		public string text
		{
			get { return m_Text; }
			set { value = value ?? ""; if (m_Text == value) return; m_Text = value; if (m_TextComponent != null) m_TextComponent.text = value; m_OnValueChanged.Invoke(value); }
		}
		public bool isFocused => EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject;
	}

	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		/// <summary>
		/// Drags do nothing in this stub, while Unity's ScrollRect moves its content with the
		/// pointer.
		/// </summary>
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
	}
}
