/*
 * Each time it is enabled, fills the title and content labels from the mail JSON; a missing key
 * gives empty text.
 */
using UnityEngine;
using System;
using System.Collections;

public class MailContent : MonoBehaviour
{
	public UILabel title;
	public UILabel content;
	public string mail = string.Empty;

	void OnEnable()
	{
		Hashtable t = globalData.strToTable(mail);
		title.text = Convert.ToString(t["title"]);
		content.text = Convert.ToString(t["content"]);
	}
}
