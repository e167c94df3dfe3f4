/*
 * Holds references to an image, an icon and name and value labels, with no logic.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIModel2 : MonoBehaviour
    {
        public Image Image;
        public Text Name;
        public Text Value;
        public Image Icon;
    }
}
