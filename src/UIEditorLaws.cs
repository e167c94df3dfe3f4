/*
 * An empty window type that adds nothing to the UIWindow base class.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Politics
{
	public class UIEditorLaws : UIWindow
	{
	}
}
