/*
 * Holds references to a button, its icon and a count label, with no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIVote : MonoBehaviour
    {
        public Button Button;
        public Image Icon;
        public Text Count;
    }
}
