/*
 * Derives from ScrollRect and replaces its three drag handlers with empty bodies, so pointer drags
 * no longer move the content while other base behaviour stays.
 */
using UnityEngine;
using UnityEngine.UI;

using Politics;
using _Math = Politics._Math;

namespace Politics
{
	public class UIScroll : ScrollRect
	{
		public override void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
		{

		}

		public override void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
		{

		}

		public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
		{

		}
	}
}
