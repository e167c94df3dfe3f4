/*
 * References for one budget-source row: its name and icon, plus a positive and a negative group,
 * each with icon and value text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UICountryBudgetElement : MonoBehaviour
    {
        public Text Name;
        public Image Icon;

        public GameObject Positive;
        public GameObject Negative;

        public Image BudgetIcon;
        public Text BudgetValue;

        public Image BudgetNegativeIcon;
        public Text BudgetNegativeValue;
    }
}
