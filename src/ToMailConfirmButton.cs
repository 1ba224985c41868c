/*
 * Claims the rewards attached to a mail. It tells the server the mail was read and, on success,
 * applies each nonzero reward to the player's stores and saves. It then shows a confirmation
 * listing the rewards, or a failure message. The mail text is supplied by ToMailContentButton
 * before the click.
 */
using UnityEngine;
using System.Collections;
using System;

public class ToMailConfirmButton : MonoBehaviour
{
	public GameObject	mailConfirm;
	public GameObject	mailContent;
	public UILabel		confirmTitle;
	public UILabel		confirmContent;
	public MailConfirmButton confirmButton;
	public GameObject mailIcon;
	public string		mail;
	
	void OnClick()
	{
		StartCoroutine(serverConfirm());
	}
	
	IEnumerator serverConfirm() {
		if (globalData.serverurl == "0") {
				GameObject.Find("globalData").SendMessage("getServerUrl");
				yield return new WaitForSeconds(0.5f); 
		}
		Hashtable table = globalData.strToTable(this.mail);
		string sn = Convert.ToString(table["sn"]);
	    // The server key is the mail's sn, sent with numid and a fixed t of 0.
	    string url = string.Format("{0}/MsgReadStatus?u={1}&s={2}&t={3}", globalData.serverurl, globalData.numid, sn, "0");
		Debug.Log("MsgReadStatus url=" + url);
		WWW www = new WWW(url);
		yield return www;
	    if (string.IsNullOrEmpty(www.error)) {
			string text = www.text;
			Debug.Log("MsgReadStatus?return=" + text);
			Hashtable t = globalData.strToTable(text);
			if (Convert.ToInt32(t["s"]) == 0){
				int gold = Convert.ToInt32(table["gold"]);	
				int soul = Convert.ToInt32(table["soul"]);
				int missile = Convert.ToInt32(table["missile"]);	
				int resource = Convert.ToInt32(table["resource"]);
				int shield = Convert.ToInt32(table["shield"]);
				int buff = Convert.ToInt32(table["buff"]);
				int unbuff = Convert.ToInt32(table["unbuff"]);
				int jump = Convert.ToInt32(table["jump"]); 
				string content = string.Empty;
				if (gold != 0) {
					// Each nonzero reward adds its own line to the confirmation text.
					content = content + "\r\n" + "金币 " + gold + "\r\n";
				}
				if (soul != 0) {
					content = content + "\r\n" + "魂币 " + soul + "\r\n";
				}
				if (missile != 0) {
					content = content + "\r\n" + "邪恶导弹 x" + missile + "\r\n";
				}
				if (resource != 0) {
					content = content + "\r\n" + "超级资源 x" + resource + "\r\n";
				}
				if (shield != 0) {
					content = content + "\r\n" + "公主护盾 x" + shield + "\r\n";
				}
				if (buff != 0) {
					content = content + "\r\n" + "加倍器 x1" + "\r\n";
				}
				if (unbuff != 0) {
					content = content + "\r\n" + "取消加倍器 x1" + "\r\n";
				}
				if (jump != 0) {
					content = content + "\r\n" + "解锁前" + jump + "关" + "\r\n";
				}			
				if (gold != 0) {
					// Gold and soul are stored encoded, so each is decoded, changed, floored at 0
					// and encoded again; 30 held plus -50 gives 0.
					Game.shekels = globalData.Encryptnum(Mathf.Max(globalData.Decryptionnum(Game.shekels) + gold, 0));
				}
				if (soul != 0) {
					Game.evilness = globalData.Encryptnum(Mathf.Max(globalData.Decryptionnum(Game.evilness) + soul, 0));
				}
				if (missile != 0) {
					// Stock slots are 0 missiles, 1 shields and 2 resources.
					PowerupStocks.stocks[0] = Mathf.Max(PowerupStocks.stocks[0] + missile, 0);
				}
				if (resource != 0) {
					PowerupStocks.stocks[2] = Mathf.Max(PowerupStocks.stocks[2] + resource, 0);
				}
				if (shield != 0) {
					PowerupStocks.stocks[1] = Mathf.Max(PowerupStocks.stocks[1] + shield, 0);
				}
				if (buff != 0) {
					Game.shekelPickupDoubler = true;
				}
				// If a mail sets both buff and unbuff, unbuff is applied last and wins.
				if (unbuff != 0) {
					Game.shekelPickupDoubler = false;
				}
				if (jump != 0) {
					SceneMeta.QAComplete(jump);
				}
				// Content is non-empty exactly when some reward was nonzero, so a save happens
				// only when something changed.
				if (content != string.Empty) {
					Persistent.Save();
				}
				confirmTitle.text = "已成功领取";
				confirmContent.text = content;
				mailContent.SetActive(false);
				if (content != string.Empty) {
					confirmButton.isMail = true;
					mailConfirm.SetActive(true);
					// Turning the mail icon off and on fires its OnDisable and OnEnable.
					mailIcon.SetActive(false);
					mailIcon.SetActive(true);
				} else {
					mailContent.SetActive(false);
					// With nothing to show, the mail icon's click handler runs instead of the
					// confirmation.
					mailIcon.SendMessage("OnClick");
				}
			} else {			
				confirmTitle.text = "领取失败";
				confirmContent.text = string.Empty;
				mailContent.SetActive(false);
				confirmButton.isMail = true;
				mailConfirm.SetActive(true);
				mailIcon.SetActive(false);
				mailIcon.SetActive(true);
			}
		} else {			
			confirmTitle.text = "领取失败";
			confirmContent.text = "网络异常";
			mailContent.SetActive(false);
			confirmButton.isMail = true;
			mailConfirm.SetActive(true);
			mailIcon.SetActive(false);
			mailIcon.SetActive(true);
		}
	}
}
