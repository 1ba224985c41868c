using UnityEngine;

/// <summary>
/// Deactivates its own object once Jive.IsFinished reports that the named animation has finished.
/// </summary>
public class DisableOnFinish : MonoBehaviour
{
	public string finishAnimation;
	
	void Update ()
	{
		if(Jive.IsFinished(animation[finishAnimation]))
		{
			gameObject.SetActive(false);
		}
	}
}
