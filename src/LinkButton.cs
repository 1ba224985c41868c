/*
 * Opens customer support on click. For the zenvalor login channel, it requests a support token
 * from the server, reads the value of key d out of the reply by hand, and opens the support page
 * with that token. Other channels show a popup with a support mail address instead.
 */
using UnityEngine;
using System.Collections;

public class LinkButton : MonoBehaviour
{
	public string url;
	public string urlFree;
	
	public string urlAndroid;
	public string urlAndroidFree;
	public string urlAmazon;
	
	public bool rateOurGame;
	
	public PopupExtras popup;
	
	IEnumerator OnClick ()
	{
		if(globalData.login_channel == "zenvalor")
		{
			url = string.Format("{0}/GetSupToken?u={1}",globalData.serverurl,globalData.aid); 
			WWW www = new WWW(url);
			yield return www;
			// A failed token request ends the coroutine, so no page opens and no sound plays.
			if(!string.IsNullOrEmpty(www.error)) yield break;
			string d = www.text;
			string token = string.Empty;
			// Strips newlines, tabs and quotes and then splits on commas, trimming braces from
			// each piece. For example, {"d":"abc"} yields the pair d:abc, so the token is abc.
			d = d.Replace("\n",string.Empty);
			d = d.Replace("\t",string.Empty);
			d = d.Replace("\"",string.Empty);
			string[] strArray = d.Split(',');
			for (int i=0;i<strArray.Length;i++)
			{
				string t = strArray[i];
				int start = t.LastIndexOf("{");
				int end = t.IndexOf("}");
				if(start >= 0)
				{
					t = t.Remove(0,start+1);
				}
				if(end >= 0)
				{
					t = t.Remove(end);
				}
				
				string[] tArray = t.Split(':');
				if (tArray[0].Trim() == "d")
				{
					token = tArray[1].Trim();
					break;
				}
				
			}
			string completeurl = string.Format("http://support.example/cgi-bin/csa/guide_csa.py?act=do_login_with_token&token={0}&refer=/submit_question.html",token);
			Application.OpenURL(completeurl);
		}else
		{
			string s = "客服邮箱: support@mail.example";
			string header = "联系客服";
			popup.ShowOn(PopupExtras.Show.showMessage,header,s);
		}

		Audio.Play(Audio.audioIns.category);
	}
}
