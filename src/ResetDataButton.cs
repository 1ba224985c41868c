/*
 * Clears the saved game data through Persistent and plays the category sound.
 */
using UnityEngine;

public class ResetDataButton : MonoBehaviour
{
	void OnClick ()
	{
		Persistent.ResetData ();
		Audio.Play(Audio.audioIns.category);
	}
}
