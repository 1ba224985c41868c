/*
 * Changes scene behind a wipe. If this object's animation has the wipe clip, the clip plays and a
 * coroutine checks each frame until Jive.IsFinished reports it done before loading; otherwise the
 * scene loads at once.
 */
using UnityEngine;
using System.Collections;

public class Wipe : MonoBehaviour
{
	const string wipeClip = "wipe";

	public void WipeTo(string scene)
	{
		if(animation && animation[wipeClip] != null)
		{
			animation.Play(wipeClip);
			StartCoroutine(LoadAfterWipe(scene));
		}
		else
		{
			Application.LoadLevel(scene);
		}
	}

	IEnumerator LoadAfterWipe(string scene)
	{
		while(!Jive.IsFinished(animation[wipeClip]))
		{
			yield return null;
		}
		Application.LoadLevel(scene);
	}
}
