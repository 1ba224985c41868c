/*
 * isShow follows whether the mail box component is enabled.
 */
using UnityEngine;

public class MailBox : MonoBehaviour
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
