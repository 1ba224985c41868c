/*
 * Asks IAP to restore earlier purchases on click, then plays the category sound.
 */
using UnityEngine;

public class RestorePurchasesButton : MonoBehaviour
{
	bool active = true;

	void OnClick ()
	{
		IAP.RestorePurchases();
		Audio.Play(Audio.audioIns.category);
	}
	
	void Update ()
	{
	}
}
