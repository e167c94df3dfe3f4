/*
 * Holds a bar's image and labels; Set changes only its preferred layout width and leaves the texts
 * untouched.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIBar : MonoBehaviour
    {
        public Image Image;
        public LayoutElement Layout;
        public Text Value;
        public Text Percentage;

        internal void Set(float width)
        {
            Layout.preferredWidth = width;
        }
    }
}
