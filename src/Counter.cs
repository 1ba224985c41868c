/*
 * Writes the screams, shekels or evilness count into its label every frame and replays the bump
 * animation whenever the value rises.
 */
using UnityEngine;

public class Counter : MonoBehaviour
{
	public enum Type
	{
		shekel,
		evilness,
		scream
	}
	
	/// <summary>
	/// The value -1 marks that nothing has been shown yet, so the first value shown never bumps.
	/// </summary>
	int countLast = -1;
	public Animation bump;
	public Type type;
	
	void Update ()
	{
		int count = type == Type.scream? Game.screams : type == Type.shekel? globalData.Decryptionnum(Game.shekels) : globalData.Decryptionnum(Game.evilness);
	
		GetComponent<UILabel>().text = "" + count;
		if(count > countLast && countLast != -1)
		{
			bump.Stop ();
			bump.Play ();
		}
		countLast = count;
	}
}
