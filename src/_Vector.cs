using UnityEngine;

namespace Politics
{
	public static class _Vector
	{
		/// <summary>
		/// The transform's screen rectangle, centred on its position, with y counted from the bottom.
		/// </summary>
		internal static Rect ToScreenSpace(this RectTransform transform)
		{
			Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
			return new Rect((Vector2)transform.position - (size * 0.5f), size);
		}

		/// <summary>
		/// The transform's screen rectangle placed by its pivot, with y counted from the top of the
		/// screen.
		/// </summary>
		internal static Rect ToScreenSpacePivot(this RectTransform transform)
		{
			Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
			Rect rect = new Rect(transform.position.x, Screen.height - transform.position.y, size.x, size.y);
			rect.x -= transform.pivot.x * size.x;
			rect.y -= (1f - transform.pivot.y) * size.y;
			return rect;
		}
	}
}
