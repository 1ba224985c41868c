/*
 * Activates the gift code panel, whose OnEnable resets the prompt and the input.
 */
using UnityEngine;

public class ToGiftCodeButton : MonoBehaviour
{
	public GiftCode giftCode;
	
	void OnClick ()
	{
		giftCode.gameObject.SetActive(true);
	}
}
