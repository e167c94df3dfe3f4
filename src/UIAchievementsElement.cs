/*
 * Holds the name, description and icon of one achievement row, which UIAchievements fills in.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIAchievementsElement : MonoBehaviour
    {
        // Assign.
        public Text Name;
        public Text Description;
        public Image Icon;
    }
}
