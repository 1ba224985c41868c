/*
 * Hides the assigned popup on click. OnClickNoAudio does the same without the close sound.
 */
using UnityEngine;

public class CloseOnClick : MonoBehaviour
{
	public GameObject popup;
	
	public void OnClick()
	{
		OnClickNoAudio();
		Audio.Play(Audio.audioIns.unequip);
	}
	
	public void OnClickNoAudio()
	{
		popup.SetActive(false);
	}
}
