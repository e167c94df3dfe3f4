/*
 * Holds the arrow, pointer and button rects; it has no behaviour.
 */
using UnityEngine;

namespace Politics
{
	public class UITutorialElement : MonoBehaviour
	{
        public RectTransform Arrow;
        public RectTransform Pointer;
        public RectTransform Button;
	}
}
