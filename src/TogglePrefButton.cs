/*
 * Music or sound toggle stored in an int PlayerPrefs key, where 1 means on. A click flips and
 * saves the key, updates the matching Audio flag, and switches the sprite between onName and
 * offName.
 */
using UnityEngine;
using System;

public class TogglePrefButton : MonoBehaviour
{
	public enum Type
	{
		music,
		sound
	}
	
	public string onName;
	public string offName;
	public string key;
	
	public Type type;
	
	void OnClick ()
	{
		int current = PlayerPrefs.GetInt(key);
		// Any value other than 1 becomes 1, including the 0 returned for a missing key.
		current = current == 1? 0 : 1;
	
		PlayerPrefs.SetInt(key,current);
		PlayerPrefs.Save();

		try
		{
			if(type == Type.music)
			{
				Audio.musicOn = current == 1;	
			}
			else if(type == Type.sound)
			{
				Audio.soundOn = current == 1;
			}
		}
		catch(Exception) { Debug.Log("Exception on Kontagent @ TogglePrefButton.OnClick()"); }
		
		Audio.Play(Audio.audioIns.category);

		Refresh ();
	}
	
	void Refresh ()
	{
		int current = PlayerPrefs.GetInt(key);
		GetComponent<UISprite>().spriteName = current == 1? onName : offName;
	}
	
	void OnEnable ()
	{
		// A new key defaults to 1, so both options start switched on.
		if(!PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.SetInt(key,1);
		}

		Refresh ();
	}
}
