/*
 * Opens a mail's content view and passes the mail text to it and the claim button.
 */
using UnityEngine;

public class ToMailContentButton : MonoBehaviour
{
	public MailContent mailContent;
	public ToMailConfirmButton button;
	public string mail;
	
	void OnClick()
	{
		mailContent.mail = mail;
		button.mail = mail;
		mailContent.gameObject.SetActive(true);
	}
}
