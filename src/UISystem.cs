/*
 * A UIWindow that only adds inspector-set object, text and container references.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics {
public class UISystem : UIWindow {
	public GameObject Logo;
	public GameObject News;
	public GameObject Social;
	public Text Build;
	public RectTransform NewsDirectory;
	public GameObject AchievementsButton;
}
}
