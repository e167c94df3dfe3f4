/*
 * References for one parameter row on the happiness tab: name, contribution icon and value,
 * parameter icon, supply and demand.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UICountryHappinessElement : MonoBehaviour
    {
        public Text Name;
        public Image Icon;
        public Text Value;
        public Image HappinessIcon;
        public Text HappinessSupply;
        public Text HappinessDemand;
    }
}
