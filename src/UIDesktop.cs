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
	internal RectTransform o;
	internal Transform saveParent;
	internal int savedSiblingIndex;
	internal Vector2 savedAnchorMin;
	internal Vector2 savedAnchorMax;
	internal Vector2 savedAnchoredPosition;
	internal Vector2 savedSizeDelta;

	public UIMove(RectTransform o, RectTransform d) {
		this.o = o;
		saveParent = o.parent;
		savedSiblingIndex = o.GetSiblingIndex();
		savedAnchorMin = o.anchorMin;
		savedAnchorMax = o.anchorMax;
		savedAnchoredPosition = o.anchoredPosition;
		savedSizeDelta = o.sizeDelta;
		// Passes false so the copied anchors, position and size apply in the new parent's space.
		o.SetParent(d.parent, false);
		o.SetSiblingIndex(d.GetSiblingIndex());
		o.anchorMin = d.anchorMin;
		o.anchorMax = d.anchorMax;
		o.anchoredPosition = d.anchoredPosition;
		o.sizeDelta = d.sizeDelta;
	}

	/// <summary>
	/// Passes false as the move does, so the local scale and rotation come back unchanged; the
	/// restored values below set the old layout in the old parent's space.
	/// </summary>
	internal void Revert() {
		o.SetParent(saveParent, false);
		o.SetSiblingIndex(savedSiblingIndex);
		o.anchorMin = savedAnchorMin;
		o.anchorMax = savedAnchorMax;
		o.anchoredPosition = savedAnchoredPosition;
		o.sizeDelta = savedSizeDelta;
	}
}
}
