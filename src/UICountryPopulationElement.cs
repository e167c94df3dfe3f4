/*
 * References for one ideology row: name, icon, a toggled count and percentage group, and demand
 * icon slots.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UICountryPopulationElement : MonoBehaviour
    {
        public Text Name;
        public Image Icon;
        public GameObject ValueObject;
        public Text Value;
        public Text Percentage;
        public Image[] DemandsIcon;
    }
}
