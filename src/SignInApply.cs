/*
 * One sign-in reward slot. A click while canTry is set sends this slot's sn to the UsrSign
 * endpoint. A reply with s equal to 0 grants num of the named gift, saves, and marks the slot as
 * claimed.
 */
using UnityEngine;
using System;
using System.Collections;

public class SignInApply : MonoBehaviour
{
	public string gift;
	public int num;
	public string sn;
	
	public GameObject tick;
	public GameObject flash;
	public UILabel desc;
	public GameObject signInIcon;
	
	public bool canTry;
	public bool finalDay;
	
	void OnClick()
	{
		if(canTry)
		{
			StartCoroutine(signConfirm());
		}
	}
	
	IEnumerator signConfirm()
	{
		// If no server URL is known, the coroutine requests one and waits 0.5 s before building
		// the request.
		if(globalData.serverurl == "0"){
			GameObject.Find("globalData").SendMessage("getServerUrl");
			yield return new WaitForSeconds(0.5F);
		}
		string url = string.Format("{0}/UsrSign?u={1}&s={2}&d={3}",globalData.serverurl,globalData.aid,sn,"ANDROID");
		Debug.Log("UsrSign url=" + url);
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error)) {
			var data = www.text;
			Debug.Log("UsrSign?return=" + data);
			Hashtable t = globalData.strToTable(data);
			int code = Convert.ToInt32(t["s"]);
			// Any other s value, or a network error, leaves the state unchanged and canTry still
			// set, so the player can try again.
			if(code == 0)
			{			
				// Amounts are added with no lower bound. An unknown gift name grants nothing, but
				// the slot is still saved and marked as claimed.
				if(gift == "gold")
				{
					Game.shekels = globalData.Encryptnum(globalData.Decryptionnum(Game.shekels) + num);	
				}else if(gift == "soul")
				{
					Game.evilness = globalData.Encryptnum(globalData.Decryptionnum(Game.evilness) + num);
				}else if(gift == "missile")
				{
					PowerupStocks.stocks[0] = PowerupStocks.stocks[0] + num;
				}else if(gift == "resource")
				{
					PowerupStocks.stocks[2] = PowerupStocks.stocks[2] + num;
				}else if(gift == "shield")
				{
					PowerupStocks.stocks[1] = PowerupStocks.stocks[1] + num;
				}
				Persistent.Save();

				// Clearing canTry blocks further claims from this slot.
				canTry = false;
				tick.SetActive(true);
				flash.SetActive(false);
				if(finalDay)
				{
					desc.text = "已领取全部奖励, 敬请期待下次活动";
				}else
				{
					desc.text = "今天已领取奖励, 请明天再来";
				}
				
				// Turning the icon off and on again re-runs the disable and enable handlers on it.
				signInIcon.SetActive(false);
				signInIcon.SetActive(true);
			}
		}
	}
}
