/*
 * Holds references to an icon and a text label, with no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIModel1 : MonoBehaviour
    {
        public Image Icon;
        public Text Text;
    }
}
