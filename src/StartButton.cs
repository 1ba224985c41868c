/*
 * Handles the start button. It reuses the account id saved in PlayerPrefs, or starts an SDK login
 * when none is saved. When the saved id differs from the one in Persistent, local progress is
 * reset to match the new account. It then fetches the server's save record. The player is offered
 * a sync only when the server record has more completed stages and no earlier choice was made. In
 * all other cases, including a network error, the game goes straight to chapter select and begins
 * sending records.
 */
using UnityEngine;
using System.Collections;
using System;

public class StartButton : MonoBehaviour
{
	public TitleScreen titleScreen;
	public GameObject wyuser;
	public PopupExtras popup;

	public void OnClick()
	{
		string data = PlayerPrefs.GetString("aid");
		// An empty string means no account has been saved yet.
		if (data != string.Empty) {   
			globalData.aid = data;
			if (Persistent.aid == "none") {
				Debug.Log("Persistent.aid == none");
				Persistent.aid = data;
				Persistent.Save();
			} else if (Persistent.aid != data) {
				Debug.Log(Persistent.aid + "!=" + data);
				Persistent.aid = data;
				Persistent.ResetData();
				Persistent.Save();
			}
			StartCoroutine(getServerRecord());
		} else {
			BrivoRix.Unity3d.SdkU3d.ntLogin(); //SDK登陆				
		}
	}
	
	IEnumerator getServerRecord() {
		if (globalData.serverurl == "0") {
				GameObject.Find("globalData").SendMessage("getServerUrl");
				yield return new WaitForSeconds(0.5f); 
		}
	    string url = string.Format("{0}/GetRecord?u={1}&d={2}", globalData.serverurl, globalData.aid, globalData.platform);
	    Debug.Log(url);
		WWW www = new WWW(url);
		yield return www;
	    if (string.IsNullOrEmpty(www.error)) {
			string text = www.text;
			Debug.Log("GetRecord?return=" + text);
			int haveSelected = PlayerPrefs.GetInt("serverData");
			Hashtable table = globalData.strToTable(text);

			// The serverData pref is set before the popup appears, so the offer is made at most
			// once per install; for example, server c = 20 against 12 local completions triggers
			// it.
			if (haveSelected == 0 && Convert.ToInt64(table["c"]) > SceneMeta.countCompleted) {
				PlayerPrefs.SetInt("serverData", 1);
				PlayerPrefs.Save();
				// The raw record is parked in globalData for the popup's later handling.
				globalData.serverRecord = Convert.ToString(table["d"]);
				string desc = "存档进度: 关卡完成数" + Convert.ToInt64(table["c"]) + ", 金币" + Convert.ToInt64(table["g"])  + ", 魂币" + Convert.ToInt64(table["s"]);
				string header = "同步存档";
				popup.ShowOn(PopupExtras.Show.serverData, header, desc);
			} else {
					wyuser.SetActive(false);
					titleScreen.ToChapterSelect();
            		Audio.Play(Audio.audioIns.toChapterSelect);
            		GameObject.Find("globalData").SendMessage("startSendRecord");
					// Only these channel values receive the player id, completed count and crown
					// count through the SDK.
					if (globalData.app_channel == "netease" || globalData.app_channel == "163_news_dev" || globalData.app_channel == "sw_zhiyou1_dev") {
						BrivoRix.Unity3d.SdkU3d.setPropStr("USERINFO_UID",globalData.aid);                  //用户id（第三方游戏账号）
						BrivoRix.Unity3d.SdkU3d.setPropStr("USERINFO_GRADE",Convert.ToString(SceneMeta.countCompleted));                //玩家进度值
						BrivoRix.Unity3d.SdkU3d.setPropStr("USERINFO_CAPABILITY",Convert.ToString(SceneMeta.countCrowned));	            //玩家等级
						BrivoRix.Unity3d.SdkU3d.ntUpLoadUserInfo();
					}
			}
		} else {
				// A failed request takes the same route as the no-sync branch, so the game never
				// waits on the server.
				wyuser.SetActive(false);
				titleScreen.ToChapterSelect();
            	Audio.Play(Audio.audioIns.toChapterSelect);
				GameObject.Find("globalData").SendMessage("startSendRecord");
				if (globalData.app_channel == "netease" || globalData.app_channel == "163_news_dev" || globalData.app_channel == "sw_zhiyou1_dev") {
					BrivoRix.Unity3d.SdkU3d.setPropStr("USERINFO_UID",globalData.aid);                  //用户id（第三方游戏账号）
					BrivoRix.Unity3d.SdkU3d.setPropStr("USERINFO_GRADE",Convert.ToString(SceneMeta.countCompleted));                //玩家进度值
					BrivoRix.Unity3d.SdkU3d.setPropStr("USERINFO_CAPABILITY",Convert.ToString(SceneMeta.countCrowned));	            //玩家等级
					BrivoRix.Unity3d.SdkU3d.ntUpLoadUserInfo();
				}
		}
	}
}
