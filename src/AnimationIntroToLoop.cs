/*
 * Plays an intro clip when enabled, then switches to a looping clip once the intro has finished.
 */
using UnityEngine;

public class AnimationIntroToLoop : MonoBehaviour
{
	public string intro = "enable";
	public string loop = "idle";

	void OnEnable()
	{
		animation.Play(intro);
	}

	void Update()
	{
		AnimationState i = animation[intro];
		AnimationState l = animation[loop];
		if(i.enabled || l.enabled) return;
		if(Jive.IsFinished(i) || Jive.IsFinished(l))
		{
			animation.Play(loop);
		}
	}
}
