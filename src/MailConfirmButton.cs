/*
 * Clicking hides the assigned popup and plays the category sound.
 */
using UnityEngine;

public class MailConfirmButton : MonoBehaviour
{
	public GameObject popup;
	public bool isMail;

	void OnClick()
	{
		popup.SetActive(false);
		Audio.Play(Audio.audioIns.category);
	}
}
