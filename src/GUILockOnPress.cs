/*
 * On press-down, tries to take the in-game UI lock through Control.
 */
using UnityEngine;

public class GUILockOnPress : MonoBehaviour
{
	void OnPress (bool down)
	{
		if(down)
		{
			Control.TryTakeLock(GUILock.ingameUI);
		}
	}
}
