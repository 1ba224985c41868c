/*
 * Copies scene references into statics for code that has no instance, and offers helpers to check
 * for an animation's end and to jump straight to it.
 */
using UnityEngine;

public class Jive : MonoBehaviour
{
	public GameObject trapShelfV;
	public GameObject iapLoadingV;

	public static GameObject trapShelf;
	public static GameObject iapLoading;

	void Awake()
	{
		trapShelf = trapShelfV;
		iapLoading = iapLoadingV;
	}

	public static bool IsFinished(AnimationState state)
	{
		return state.time >= state.length && !state.enabled;
	}

	public static void PlayAnimationEnd(Animation anim, string name)
	{
		if(anim.Play(name))
		{
			anim[name].time = anim[name].length;
		}
	}
}
