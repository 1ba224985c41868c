/*
 * Mirrors whether this component is enabled in the public isShow flag.
 */
using UnityEngine;

public class SignIn : MonoBehaviour
{
	public bool isShow;

	void OnEnable()
	{
		isShow = true;
	}

	void OnDisable()
	{
		isShow = false;
	}
}
