/*
 * Opens the shared popup in the configured mode and plays the category sound.
 */
using UnityEngine;

public class ToPopupExtras : MonoBehaviour
{
	public PopupExtras popup;	
	public PopupExtras.Show showOn;
	
	void OnClick ()
	{
		popup.ShowOn(showOn);	
		Audio.Play(Audio.audioIns.category);
	}
}
