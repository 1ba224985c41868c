/*
 * On click, runs a switch on the button type inside a try block that logs any exception, then
 * plays the category sound.
 */
using System;
using UnityEngine;

public class ChallengeLeaderboardButton : MonoBehaviour
{
	public enum Type
	{
		challenge,
		leaderboard
	}
	
	public Type type;
	
	private void OnClick()
	{
		try
		{
			switch(type)
			{
				case Type.challenge:
				{
					break;
				}
				case Type.leaderboard:
				{
					break;
				}
			}
		}
		catch (Exception exception)
		{
			Debug.Log("Exception on ChallengeLeaderboardButton.OnClick: " + exception);
		}
		Audio.Play(Audio.audioIns.category);
	}
}
