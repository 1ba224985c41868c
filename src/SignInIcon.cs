/*
 * Shows the sign-in entry point and keeps its alert mark current. On enable and on each click it
 * asks the server for the player's sign-in state. It stores the decoded list in
 * globalData.signList for the sign-in panel. A click is ignored while the sales package or mailbox
 * panel is shown.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;

public class SignInIcon : MonoBehaviour {
	public GameObject signIn;
	public GameObject exclamation;
	public GameObject salesPackage;
	public GameObject mailBox;
	
	void OnEnable() {
		StartCoroutine(getSignIn());
	}
	
	void OnClick() {		
		if (salesPackage.GetComponent<salesPackage>().isShow || mailBox.GetComponent<MailBox>().isShow) {
			return;
		}
		
		signIn.GetComponent<SignIn>().isShow = true;
		StartCoroutine(toSignIn());
	}
	
	/// <summary>
	/// Starts a fresh query and opens the panel 0.2 seconds later without waiting for the reply, so
	/// the panel may first read the previous signList.
	/// </summary>
	IEnumerator toSignIn() {
		StartCoroutine(getSignIn());
		yield return new WaitForSeconds(0.2f);
		signIn.SetActive(true);
	}
	
	IEnumerator getSignIn() {
		// "0" means no server address is known yet; the coroutine waits a fixed half second and
		// does not check that an address arrived.
		if (globalData.serverurl == "0") {
				GameObject.Find("globalData").SendMessage("getServerUrl");
				yield return new WaitForSeconds(0.5f); 
		}
	    string url = string.Format("{0}/ContiSign?u={1}&d={2}", globalData.serverurl, globalData.aid, "ANDROID");
		Debug.Log("ContiSign url=" + url);
		WWW www = new WWW(url);
		yield return www;
	    if (string.IsNullOrEmpty(www.error)) {
			string text = www.text;
			Debug.Log("ContiSign?return=" + text);
			Hashtable table = globalData.strToTable(text);
	        // An "s" other than 0 leaves both the mark and signList unchanged.
	        if (Convert.ToInt32(table["s"]) == 0){
				string data = Convert.ToString(table["d"]);
				if(data != "null") {
			    	// The "d" field holds Base64 of UTF-8 text in the same table format, so it is
			    	// parsed a second time.
			    	byte[] decodeBytes = Convert.FromBase64String(data);
				    string signList = Encoding.UTF8.GetString(decodeBytes);
					Hashtable t = globalData.strToTable(signList);
					int canSign = Convert.ToInt32(t["canSign"]);
					if (canSign == 1) {
						exclamation.SetActive(true);
					} else {
						exclamation.SetActive(false);						
					}
					globalData.signList = signList;
				
				} else {
					exclamation.SetActive(false);
					globalData.signList = string.Empty;
				}			
			}
		} else {
			// "err" tells readers of signList that the request failed, while an empty string means
			// the server returned no list.
			globalData.signList = "err";
		}
	}
	
}
