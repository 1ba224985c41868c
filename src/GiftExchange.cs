/*
 * Redeems a gift code with the server. A click with a non-empty code starts a coroutine that calls
 * the ma38GiftCode endpoint and parses the key-value reply. On success it decodes a base64 reward
 * payload and applies it to currencies, powerup stocks or the doubler flag. It then saves and
 * lists the rewards in the confirmation popup. Error codes 1 to 5 instead set a message in the
 * description label.
 */
using UnityEngine;
using System;
using System.Collections;

public class GiftExchange : MonoBehaviour
{
	public UILabel desc;
	public UILabel codeLabel;
	public GameObject giftCode;
	
	public GameObject mailConfirm;
	public MailConfirmButton confirmButton;
	public UILabel confirmTitle;
	public UILabel confirmContent;
	
	void OnClick()
	{
		if (codeLabel.text != string.Empty) 
		{
			StartCoroutine(giftExchange());
		}
	}
	
	IEnumerator giftExchange()
	{
		// A server URL of "0" means none is known yet, so the coroutine asks the globalData object
		// to fetch one and waits half a second before continuing anyway.
		if(globalData.serverurl == "0"){
			GameObject.Find("globalData").SendMessage("getServerUrl");
			yield return new WaitForSeconds(0.5F);
		}	
		
		// The entered code is URL-escaped. The device is fixed to ANDROID, and type carries the
		// app channel.
		string url = string.Format("{0}/ma38GiftCode?userid={1}&device={2}&code={3}&type={4}",globalData.serverurl,globalData.numid,"ANDROID",Uri.EscapeDataString(codeLabel.text),globalData.app_channel);
		Debug.Log("ma38GiftCode url=" + url);
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error)) 
		{
			var data = www.text;
			Debug.Log("ma38GiftCode?return=" + data);
			Hashtable t = globalData.strToTable(data);
			// The code value picks either success or one error message. Any other value leaves the
			// UI unchanged.
			int code = Convert.ToInt32(t["code"]);
			//the response is: base64
			if(code == 0) //ok
			{
				string s = Convert.ToString(t["info"]);
				// On success, info holds base64 text that is decoded as UTF-8 and parsed with the
				// same table parser into reward fields.
				byte[] p = Convert.FromBase64String(s);
				string b = System.Text.Encoding.UTF8.GetString(p);
				
				Hashtable t2 = globalData.strToTable(b);
				int gold = Convert.ToInt32(t2["gold"]);
				int soul = Convert.ToInt32(t2["soul"]);
				int missile = Convert.ToInt32(t2["missile"]);
				int resource = Convert.ToInt32(t2["resource"]);
				int shield = Convert.ToInt32(t2["shield"]);
				int buff = Convert.ToInt32(t2["buff"]);
				int unbuff = Convert.ToInt32(t2["unbuff"]);

				string content = string.Empty;
				if(gold != 0){ content += "\r\n" + "金币" + " " + gold + "\r\n";}
				if(soul != 0){ content += "\r\n" + "魂币" + " " + soul + "\r\n";}
				if(missile != 0){ content += "\r\n" + "邪恶导弹" + " x" + missile + "\r\n";}
				if(resource != 0){ content += "\r\n" + "超级资源" + " x" + resource + "\r\n";}
				if(shield != 0){ content += "\r\n" + "公主护盾" + " x" + shield + "\r\n";}
				// For buff and unbuff only a non-zero value matters, which is why the listing
				// always shows x1.
				if(buff != 0){ content += "\r\n" + "加倍器" + " x1" + "\r\n";}
				if(unbuff != 0){ content += "\r\n" + "取消加倍器" + " x1" + "\r\n";}
				
				
				
				if(gold != 0){
					// Currencies are decrypted, increased, floored at 0 and re-encrypted. For
					// example, 30 shekels plus gold -50 leaves 0.
					Game.shekels =  globalData.Encryptnum(Mathf.Max(globalData.Decryptionnum(Game.shekels) + gold,0));	
				}
				if(soul != 0){
					Game.evilness = globalData.Encryptnum(Mathf.Max(globalData.Decryptionnum(Game.evilness) + soul,0));
				}
				if(missile != 0){
					// Stock index 0 holds missiles, 1 shields and 2 resources.
					PowerupStocks.stocks[0] = Mathf.Max(PowerupStocks.stocks[0] + missile,0);
				}
				if(resource != 0){
					PowerupStocks.stocks[2] = Mathf.Max(PowerupStocks.stocks[2] + resource,0);
				}
				if(shield != 0){
					PowerupStocks.stocks[1] = Mathf.Max(PowerupStocks.stocks[1] + shield,0);
				}
				if(buff != 0){
					Game.shekelPickupDoubler = true;
				}
				if(unbuff != 0){
					Game.shekelPickupDoubler = false;
				}
				// Content is built from the same non-zero checks as the grants, so the game saves
				// only when at least one reward was applied.
				if(content != string.Empty)
					Persistent.Save();
				
				confirmTitle.text = "已成功领取";
				confirmContent.text = content;
				// Swaps the code panel for the shared confirmation popup and marks it as not being
				// a mail confirmation.
				giftCode.SetActive(false);
				confirmButton.isMail = false;
				mailConfirm.SetActive(true);
			}else if(code == 1){ //invalid code
				desc.text = "兑换码错误";
			}else if(code == 2){ //expired code
				desc.text = "兑换码失效";
			}else if(code == 3){ //player has redeemed code
				desc.text = "兑换码已被使用";
			}else if(code == 4){ //player has win this prize from this activity
				desc.text = "已经领取过该礼包";
			}else if(code == 5){ //database error
				desc.text = "魔王不在家, 请稍后再试";
			}
		}else {
			// A network error only sets a retry message; no game state changes.
			desc.text = "网络异常, 请稍后重试";
		}
		
		
	}
}
