/*
 * One row of the controls window, holding its action label, key label and highlight icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIControlsElement : MonoBehaviour
    {
        public Text Name;
        public Text Key;
        public Image Icon;
    }
}
