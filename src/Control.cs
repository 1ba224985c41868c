/*
 * Holds one GUI lock that a single owner can take, or take again, at a time, and frees it on any
 * frame with no touches down.
 */
using UnityEngine;

public enum GUILock
{
	none,
	ingameUI
}

public class Control : MonoBehaviour
{
	public static GUILock guiLock = GUILock.none;

	public static bool TryTakeLock(GUILock l)
	{
		if(guiLock != GUILock.none && guiLock != l) return false;
		guiLock = l;
		return true;
	}

	void LateUpdate()
	{
		if(Input.touches.Length == 0)
		{
			guiLock = GUILock.none;
		}
	}
}
