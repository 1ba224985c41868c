using UnityEngine;

/// <summary>
/// The gameObject field hides the inherited property, so the assigned object is deactivated when
/// this object's animation finishes.
/// </summary>
public class DisableOtherOnFinish : MonoBehaviour
{
	public string finishAnimation;
	public GameObject gameObject;
	
	void Update ()
	{
		if(Jive.IsFinished(animation[finishAnimation]))
		{
			gameObject.SetActive(false);
		}
	}
}
