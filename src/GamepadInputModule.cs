using UnityEngine.EventSystems;

namespace Politics
{
	/// <summary>
	/// The input module that Engine switches on in gamepad mode in place of the standalone one.
	/// </summary>
	public class GamepadInputModule : StandaloneInputModule
	{
	}
}
