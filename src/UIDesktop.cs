using UnityEngine;

namespace Politics {
public class UIDesktop : MonoBehaviour {
	public Transform System;
	public RectTransform Refresh1;
	public RectTransform Refresh2;

	[Tooltip("Need to double size")]
	public RectTransform[] MainScale;

	public RectTransform[] BigScale;
	public RectTransform[] ShiftScale;
	private UIMove Refresh;
}

/// <summary>
/// Temporarily moves a RectTransform into the place of another one and remembers its old layout so
/// Revert can restore it.
/// </summary>
public class UIMove {
	internal RectTransform moved;
	internal Transform savedParent;
	internal int savedSiblingIndex;
	internal Vector2 savedAnchorMin;
	internal Vector2 savedAnchorMax;
	internal Vector2 savedAnchoredPosition;
	internal Vector2 savedSizeDelta;

	public UIMove(RectTransform moved, RectTransform place) {
		this.moved = moved;
		savedParent = moved.parent;
		savedSiblingIndex = moved.GetSiblingIndex();
		savedAnchorMin = moved.anchorMin;
		savedAnchorMax = moved.anchorMax;
		savedAnchoredPosition = moved.anchoredPosition;
		savedSizeDelta = moved.sizeDelta;
		// Passes false so the copied anchors, position and size apply in the new parent's space.
		moved.SetParent(place.parent, false);
		moved.SetSiblingIndex(place.GetSiblingIndex());
		moved.anchorMin = place.anchorMin;
		moved.anchorMax = place.anchorMax;
		moved.anchoredPosition = place.anchoredPosition;
		moved.sizeDelta = place.sizeDelta;
	}

	/// <summary>
	/// Passes false as the move does, so the local scale and rotation come back unchanged; the
	/// restored values below set the old layout in the old parent's space.
	/// </summary>
	internal void Revert() {
		moved.SetParent(savedParent, false);
		moved.SetSiblingIndex(savedSiblingIndex);
		moved.anchorMin = savedAnchorMin;
		moved.anchorMax = savedAnchorMax;
		moved.anchoredPosition = savedAnchoredPosition;
		moved.sizeDelta = savedSizeDelta;
	}
}
}
