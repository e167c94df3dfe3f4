/*
 * Holds references to a seat panel's vote, leader, buy and busy indicators.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UIPanel : MonoBehaviour
	{
		public Image Vote;
		public GameObject Leader;
		public GameObject Buy;
		public Image Busy;
	}
}
