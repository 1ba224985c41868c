/*
 * Passes each click on this object to Tutorial.Tap.
 */
using UnityEngine;

public class DialogueDismisser : MonoBehaviour
{
	void OnClick()
	{
		Tutorial.Tap();
	}
}
