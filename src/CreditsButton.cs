/*
 * Activates the credits object and plays the category sound on click.
 */
using UnityEngine;

public class CreditsButton : MonoBehaviour
{
	public GameObject credits;
	
	void OnClick ()
	{
		credits.SetActive(true);	
		Audio.Play (Audio.audioIns.category);
	}
}
