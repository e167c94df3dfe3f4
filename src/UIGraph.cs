/*
 * Splits 100% between two labelled parts: Set takes the background share, so 37.5 shows "37.5%"
 * and "62.5%" and fills Overground to 0.625.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIGraph : MonoBehaviour
    {
        public Image Background;
        public Image Overground;
        public Text BackgroundName;
        public Text OvergroundName;
        public Text BackgroundValue;
        public Text OvergroundValue;

        internal void Set(float backgroundValue)
        {
            BackgroundValue.text = backgroundValue.ToString("F1") + "%";
            OvergroundValue.text = (100f - backgroundValue).ToString("F1") + "%";

            Overground.fillAmount = (100f - backgroundValue) * 0.01f;
        }
    }
}
