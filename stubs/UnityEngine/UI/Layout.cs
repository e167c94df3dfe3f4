// Stands in for Unity's UI layout, canvas and raycaster types: they keep their settings; no layout is computed and the raycaster hits nothing.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	[Serializable]
	public class RectOffset
	{
		public int left, top, bottom;
	}

	public class Canvas : Behaviour { }

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	public class LayoutElement : UIBehaviour
	{
		public float minWidth = -1f, minHeight = -1f, preferredWidth = -1f, preferredHeight = -1f;
	}

	public class LayoutGroup : UIBehaviour
	{
		public RectOffset padding = new RectOffset();
	}

	public class HorizontalLayoutGroup : LayoutGroup
	{
		public float spacing;
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize = new Vector2(100f, 100f);
	}

	public class CanvasScaler : UIBehaviour { }

	public class GraphicRaycaster : UIBehaviour
	{
		// Headless: there is no screen to hit, so nothing is found.
		public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
	}
}
