/*
 * Receives JSON messages that the native SDK sends to this Unity object, reads their callbackType
 * field and runs the matching handler, with login and purchase follow-up done in coroutines. When
 * the SDK finishes starting, the handler asks it to log in. On a login result, SDK properties are
 * copied into the static globalData fields. Then either the device udid becomes the account id for
 * a set of store channels, or the account is posted to the game server's Login endpoint; both
 * paths end by fetching a numeric id for the resulting aid. Confirmed orders are handled in one of
 * two ways: for carrier channels they are applied on the client and reported to PayLog, and
 * otherwise they are reported to IfPayApp and applied only when the server replies with status 0.
 * login, getNumId, pay and sendPayLog first ask the globalData object for the server URL while it
 * is still "0".
 */
namespace BrivoRix.Unity3d  
{
using System;  

using System.Collections;  
using System.Collections.Generic;  

using UnityEngine;  

/**
 * 接收SDK广播消息部分代码
 */
public class SdkU3dCallbackMessage: MonoBehaviour 
{  
	/**
	 * 初始化部分代码
	 */  
	void Start ()
	{
		// The object must outlive scene changes, because OnFinishInit loads another scene and the
		// SDK keeps sending later callbacks to this receiver.
		DontDestroyOnLoad(gameObject);
	}  
	  
	/**
	 * SDK消息回调函数
	 */  
	public void OnSdkMsgCallback (string jsonstr)
	{
		// The message is a JSON object carrying callbackType, code and data; it is logged whole
		// before parsing.
		log("CallbackMessage - OnGameSdkCallback message: jsonstr=" + jsonstr);
		// 解析消息结构
		JsonData msg = JsonMapper.ToObject(jsonstr);
		// These casts only succeed when callbackType is a JSON string and code a JSON integer.
		string type = (string)msg["callbackType"];
		int code = (int)msg["code"];
		// data stays as raw JsonData because its shape depends on the type. Most cases cast it to
		// string, OnOrderCheck takes the whole object and OnIsDarenUpdated casts it to bool.
		JsonData data = msg["data"];
		// Matching is exact and case-sensitive, so the logout case only fires for "onLogoutDone"
		// with a lowercase first letter. A type that no case matches does nothing beyond the log
		// line above.
		switch (type)
		{

		case "OnFinishInit":               //sdk加载完成回调
			OnFinishInit(code, (string)data);
			break;
	
		case "OnLoginDone":                //登录回调
			OnLoginDone(code, (string)data);
			break;
		
		case "onLogoutDone":               //登出回调
			OnLogoutDone (code, (string)data);
			break;

		case "OnLeaveSdk":                 //离开SDK中心回调
			OnLeaveSdk (code, (string)data);
			break;
				
		case "OnOrderCheck":
			OnOrderCheck(code, data);        //购买回调
			break;

		case "OnContinue":               //继续玩游戏
			OnContinue (code, (string)data);
			break;
		
		case "OnExitView":               //强制退出, 此时整个应用都应该退出……
			OnExitView (code, (string)data);
			break;
		
		// These types are matched and then left alone, so no handler runs for them.
		case "OnQueryFriendList":
			break;
	
		case "OnQueryAvailablesInvitees":
			break;

		case "OnQueryMyAccount":
			break;

		case "OnApplyFriend":
			break;

		case "OnIsDarenUpdated":
			OnIsDarenUpdated(code, (bool)data);
			break;

		case "OnQueryRank":
			break;

		}
	}
	/**
	 * SDK初始化完成回调消息
	 */
	void OnFinishInit (int code, string msg)
	{
		log(string.Format("CallbackMessage - OnFinishInit: code={0}, msg={1}", code, msg));
		// LoadLevelAsync only starts the scene load. The SDK login is requested right away, so
		// OnLoginDone can arrive while SetupScene is still loading.
		Application.LoadLevelAsync("SetupScene");
		SdkU3d.ntLogin();                 //游戏登录中心		
	}
	/**
	 * 游戏登录(登录回调消息)
	 */
	void OnLoginDone (int code, string msg)   //OnLoginDone 消息里面包含了登录返回的用户中心账号信息
	{
		log(string.Format("CallbackMessage - OnLoginDone: code={0}, msg={1}", code, msg));
		// The session is printed as *** so the token is never written to the log.
		log(string.Format("uid={0}, session={1}", SdkU3d.getPropStr("UIN") == null ? "0" : SdkU3d.getPropStr("UIN") , "***"));
		// When the SDK reports code 12, login is requested again and nothing is stored. Every
		// other code goes on to store the account below.
		if(code == 12)
		{
			SdkU3d.ntLogin();
			return;
		}

		// The stored serverData value is reset to 0 on each login that gets past the check above.
		PlayerPrefs.SetInt("serverData",0);
		PlayerPrefs.Save();

		// A null or empty uid both become "0", so the u parameter built later is never empty.
		globalData.uid = SdkU3d.getPropStr("UIN") != null ? SdkU3d.getPropStr("UIN") : "0";//用户中心的唯一id
		if (globalData.uid == string.Empty)
		{
			globalData.uid = "0";
		}
		globalData.session = SdkU3d.getPropStr("SESSION");//session
		globalData.deviceid = SdkU3d.getPropStr("DEVICE_ID") != null ? SdkU3d.getPropStr("DEVICE_ID") : "0";//deviceid
		globalData.platform = SdkU3d.getPlatform() != null ? SdkU3d.getPlatform() : "0";//apple/android
		globalData.login_channel = SdkU3d.getChannel();//渠道#ios_appstore/xx_ssss等，非游戏渠道
		// The pay channel is looked up for one fixed product id and then reused as the p parameter
		// in later Login, IfPayApp and PayLog requests.
		globalData.pay_channel = SdkU3d.getPayChannelByPid("com.zenvalor.xegb.iappack1");
		globalData.app_channel = SdkU3d.getAppChannel();
		globalData.udid = SdkU3d.getUdid();

		string sAccountInfo = "OnLoginDone: sdkUid=" + globalData.uid + ", session=***"
			+ ", deviceId=" + globalData.deviceid + ", platform=" + globalData.platform 
				+ ", login_channel=" + globalData.login_channel + ", app_channel=" + globalData.app_channel 
				+ ", pay_channel=" + globalData.pay_channel + " udid=" + globalData.udid;
		log(sAccountInfo);
		
		////////////////////////////////////////////非sdk平台直接登录///////////////////////////////////////////////
		if((globalData.login_channel == "play_telecom") || (globalData.login_channel == "wo_app") || (globalData.login_channel == "mm_10086") || (globalData.login_channel == "g_10086") || (globalData.login_channel == "baidupx"))
		{
			//支持store端SDK调用，有各自的uid体系,用手机的udid作为uid。
			globalData.uid = globalData.udid;
			// For these channels the device udid serves as both uid and aid, and no Login request
			// is sent. aid is saved before getNumId starts, because that request reads
			// globalData.aid.
			globalData.aid = globalData.udid;
			PlayerPrefs.SetString("aid",globalData.aid);
			PlayerPrefs.Save();
			StartCoroutine(getNumId());
		}else
		{
			// Every other channel gets its aid, uid and token from the server inside login.
			StartCoroutine(login());//发送登录数据
		}
	}

	
	/**
	 *游戏登录 
	 */
	private IEnumerator login()
	{
		// A serverurl of "0" means the address is not known yet. The globalData object is asked
		// for it, and the coroutine waits a fixed half second and then carries on without checking
		// it again.
		if(globalData.serverurl == "0")
		{
			GameObject.Find("globalData").SendMessage ("getServerUrl");
			yield return new WaitForSeconds(0.5f);
		}
		string acountid = globalData.uid + "@" + globalData.platform + "." + globalData.login_channel + ".win.example";//sdk的唯一id
		string url = string.Format("{0}/Login?u={1}&s={2}&d={3}&f={4}&l={5}&a={6}&p={7}&v={8}&n={9}&i={10}&c={11}&sv={12}&o={13}&av={14}",
		                           globalData.serverurl,globalData.uid,globalData.session,globalData.deviceid,globalData.platform,globalData.login_channel,globalData.app_channel,globalData.pay_channel,globalData.os_ver,globalData.udid,acountid,globalData.mac,
			SdkU3d.getSDKVersion(globalData.login_channel),globalData.os,globalData.app_ver);

		// When md5code is set, the same URL is rebuilt with one extra md parameter at the end.
		if(globalData.md5code != string.Empty)
		{
			url = string.Format("{0}/Login?u={1}&s={2}&d={3}&f={4}&l={5}&a={6}&p={7}&v={8}&n={9}&i={10}&c={11}&sv={12}&o={13}&av={14}&md={15}",
			                          globalData.serverurl,globalData.uid,globalData.session,globalData.deviceid,globalData.platform,globalData.login_channel,globalData.app_channel,globalData.pay_channel,globalData.os_ver,globalData.udid,acountid,globalData.mac,
				SdkU3d.getSDKVersion(globalData.login_channel),globalData.os,globalData.app_ver,globalData.md5code);
		}

		// Only the part before '?' is logged, which keeps the session and ids out of the log.
		Debug.Log("Login url=" + url.Split('?')[0]);
		// The using block disposes the request once the coroutine has resumed and read the reply.
		using(WWW www = new WWW(url))
		{
			yield return www;
			if(string.IsNullOrEmpty(www.error))
			{
				string text = www.text;
				Debug.Log("Login?return=" + text);
				Hashtable table = globalData.strToTable(text);
				// The reply is parsed by globalData.strToTable. Success needs an s key equal to 0.
				// The d value is Base64 of UTF-8 text in that same format, and it holds aid,
				// sdkUid and token.
				if(table.ContainsKey("s") && (Convert.ToInt64(table["s"]) == 0))
				{
					string dStr = (string)table["d"];
					byte[] dByte = Convert.FromBase64String(dStr);
					dStr = System.Text.Encoding.UTF8.GetString(dByte);
					Hashtable dTable = globalData.strToTable(dStr);
					// The server's values replace the SDK's and are written back as the UIN and
					// SESSION properties, so later getPropStr calls return them.
					globalData.aid = Convert.ToString(dTable["aid"]);
					globalData.uid =  Convert.ToString(dTable["sdkUid"]);
					globalData.session = Convert.ToString(dTable["token"]);
					SdkU3d.setPropStr("UIN",globalData.uid); 
					SdkU3d.setPropStr("SESSION",globalData.session);
					SdkU3d.ntGameLoginSuccess();
					PlayerPrefs.SetString("aid",globalData.aid);
					PlayerPrefs.Save();
					// getNumId starts only after aid is set, because its request is keyed on
					// globalData.aid.
					StartCoroutine(getNumId());
					// The answer comes back later as an OnIsDarenUpdated message.
					SdkU3d.ntIsDarenUpdated();
				}
			}
		}
	}


	/**
	 *获取numId 
	 */
	private IEnumerator getNumId()
	{
		if(globalData.serverurl == "0")
		{
			GameObject.Find("globalData").SendMessage ("getServerUrl");
			yield return new WaitForSeconds(0.5f);
		}
		// This request carries only the aid, with no md parameter.
		string url = string.Format("{0}/GetNubId?u={1}",globalData.serverurl,globalData.aid);
		Debug.Log("GetNubId url=" + url);
		using(WWW www = new WWW(url))
		{
			yield return www;
			if(string.IsNullOrEmpty(www.error))
			{
				string text = www.text;
				Debug.Log("GetNubId?return=" + text);
				Hashtable table = globalData.strToTable(text);
				// On status 0 the d value is stored as numid unchanged. A transport error or a
				// non-zero status leaves numid as it was.
				if(table.ContainsKey("s") && (Convert.ToInt32(table["s"]) == 0))
				{
					globalData.numid = Convert.ToString(table["d"]);
				}
			}
		}
	}

	/// <summary>
	/// Posts the SDK account fields as a form to a fixed auth service and logs the outcome. No
	/// globalData field is changed.
	/// </summary>
	private IEnumerator validateAccessTokenUsingOauthCodeGAS()    //用http服务器来认证oauthcode合法性
	{
		log ("validateAccessTokenUsingOauthCodeGAS");

		WWWForm form = new WWWForm();

		string channel_name = SdkU3d.getChannel();
		// The same rule as in OnLoginDone applies: a null or empty UIN becomes "0". A null
		// platform becomes an empty string here, though.
		string uid = SdkU3d.getPropStr ("UIN") != null ? SdkU3d.getPropStr ("UIN") : "0";
		if (uid == string.Empty)
		{
			uid = "0";
		}
		string platform = SdkU3d.getPlatform() != null ? SdkU3d.getPlatform() : string.Empty;
		string deviceId = SdkU3d.getPropStr("DEVICE_ID") != null ? SdkU3d.getPropStr("DEVICE_ID") : "0";
		string username = uid + "@" + platform + "." + channel_name + ".win.example";
		
		form.AddField("gameid", "g0");
		form.AddField ("hostid", "600");  //机房id  600
		form.AddField ("channel", channel_name);
		form.AddField ("platform", platform);
		form.AddField ("ip", "127.0.0.1");
		form.AddField ("username", username);
		form.AddField ("sessionid", SdkU3d.getPropStr ("SESSION"));
		form.AddField ("deviceid", deviceId);
		form.AddField ("channel_gameid", "g0");
		form.AddField ("app_channel", channel_name + "_appchannel");
		
		
		string postUrl = "http://203.0.113.10:9999/sauth";
		
		// This line mirrors the form fields as a query string for the log only, with the session
		// masked. The real request sends them in a POST body.
		log (string.Format("validateAccessTokenUsingOauthCodeGAS:{0}?gameid={1}&hostid={2}&channel={3}&platform={4}&ip={5}&username={6}&sessionid={7}&deviceid={8}&channel_gameid={9}&app_channel={10}", 
		                      postUrl, "g0", "600", channel_name, platform, "127.0.0.1", username, "***", deviceId, "g0", channel_name + "_appchannel"));
		
		WWW www = new WWW(postUrl, form);
		yield return www;
		
		string errorRet = string.Empty;
		if (!string.IsNullOrEmpty(www.error))
		{
			errorRet = "WWW error: " + www.error + "content: " + www.text;
			log(errorRet);
		}
		else
		{
			JsonData jsonNode = JsonMapper.ToObject (www.text);
			log("validateAccessTokenUsingOauthCodeGAS " + www.text);
			
			// The JSON reply must hold an integer code, and a code of 400 also needs an integer
			// subcode. Codes outside this switch produce no log line.
			int code = (int)jsonNode ["code"];
			
			switch(code)
			{
			case 400:
				// Subcodes 0 and 1 get their own messages, and any other subcode is reported as
				// bad gameid.
				int subCode = (int)jsonNode ["subcode"];                //400 query_string不正确
				if (subCode == 0)
				{
					errorRet = "validateAccessTokenUsingOauthCodeGAS code 400: unknown cmd";
				}
				else if (subCode == 1)
				{
					errorRet = "validateAccessTokenUsingOauthCodeGAS code 400: invalid param";
				}
				else
				{
					errorRet = "validateAccessTokenUsingOauthCodeGAS code 400: bad gameid";
				}
				log(errorRet);
				break;
			case 401:      //401
				errorRet = "validateAccessTokenUsingOauthCodeGAS code 401: auth fail";
				log(errorRet);
				break;
			case 501:     //501
				errorRet = "validateAccessTokenUsingOauthCodeGAS code 501: internal error";
				log(errorRet);
				break;
			case 502:     //502
				errorRet = "validateAccessTokenUsingOauthCodeGAS code 502: external system error";
				log(errorRet);
				break;
			case -1:
				errorRet = "validateAccessTokenUsingOauthCodeGAS :parse code error";
				log(errorRet);
				break;
			// 200 is the only code handled as success, and it only logs.
			case 200:
				log("jfLogin OK!");
				break;
			}
		}
	}
	
	/// <summary>
	/// Unlike the other requests, this one does not check serverurl for "0", so
	/// globalData.serverurl must already be known when it is started.
	/// </summary>
	public IEnumerator QueryOldBills()       
	{
		string url = string.Format("{0}/QueryOldBill?a={1}",globalData.serverurl,globalData.aid);
		
		Debug.Log("QueryOldBill url=" + url);
		using(WWW www = new WWW(url))
		{
			yield return www;
			if(string.IsNullOrEmpty(www.error))
			{
				string text = www.text;
				Hashtable table = globalData.strToTable(text);
				if(table.ContainsKey("s") && (Convert.ToInt32(table["s"]) == 0))
				{
					string temp = Convert.ToString(table["d"]);
					byte[] dByte = Convert.FromBase64String(temp);
					// The d value is Base64 text, decoded here with the platform's default
					// encoding.
					string pidstr = System.Text.Encoding.Default.GetString(dByte);
					
					// The decoded text is a bracketed list. For example, "[a, b]" becomes "a, b"
					// and then splits on ", " into a and b. Empty entries are dropped, and "[]"
					// leaves nothing to apply.
					pidstr = pidstr.Replace("[",string.Empty);
					pidstr = pidstr.Replace("]",string.Empty);
					
					if(!string.IsNullOrEmpty(pidstr))
					{
						List<string> oldPids = new List<string>(pidstr.Split(new string[]{", "}, StringSplitOptions.RemoveEmptyEntries));
						foreach(string pid in oldPids)
						{
							string itemID = IAP.GetItemIDForProductId(pid);
							// Old bills for iappack5 and iappack6 are applied as their _repay
							// variants. Every other item id is applied as it is.
							if(itemID == "iappack5")
							{
								itemID = "iappack5_repay";
							}
							if(itemID == "iappack6")
							{
								itemID = "iappack6_repay";
							}
							IAP.ApplyPurchase(itemID,false);
						}
					}
				}
				// The reply is logged after processing, including when the status is not 0.
				Debug.Log("QueryOldBill?return=" + text);
			}else
			{
				Debug.LogError(www.error);
			}
		}
	}

	/* 基础事件处理代码... */
	void OnLogoutDone (int code, string msg)
	{
		log(string.Format("CallbackMessage - OnLogoutDone: code={0}, msg={1}", code, msg));
		// Logout clears the saved aid.
		PlayerPrefs.SetString("aid",string.Empty);
		PlayerPrefs.Save();
	}
	
	void OnLeaveSdk (int code, string msg)
	{
		log(string.Format("CallbackMessage - OnLeaveSdk: code={0}, msg={1}", code, msg));
	}
	
	void OnOrderCheck (int code, JsonData jsonOrder)
	{
		// The loading indicators are hidden for every order callback, whatever its status. The
		// salesPackage button is only messaged when that object exists.
		Jive.iapLoading.SetActive(false);
		GameObject sale = GameObject.Find("salesPackage");
		
		if (sale != null)
		{
			sale.transform.FindChild("Button").SendMessage("disableLoading");
		}
		
		NtOrderInfo order = NtOrderInfo.FromJsonData(jsonOrder);   
		
		Debug.Log(string.Format("CallbackMessage - OnOrderCheck: code={0} order={1} status={2}", code, order.orderId, order.orderStatus));
		
		// Only OS_SDK_CHECK_OK is acted on; any other status just logs.
		if (order.orderStatus == OrderStatus.OS_SDK_CHECK_OK)
		{
			Debug.Log("order.orderStatus == OrderStatus.OS_SDK_CHECK_OK");
			string payType = SdkU3d.getPayChannelByPid(order.productId);
			// For these carrier pay channels the item is granted on the client right away and
			// PayLog records it, with no IfPayApp call. All other channels go through pay, which
			// grants the item only after the server replies with success.
			if((payType == "wo_app") || (payType == "play_telecom") || (payType == "mm_10086") || (payType == "g_10086"))
			{
				StartCoroutine(sendPayLog(IAP.GetItemIDForProductId(order.productId),order.orderId));
				IAP.ApplyPurchase(IAP.GetItemIDForProductId(order.productId),false);
				GameObject.Find("globalData").SendMessage ("sendRecord");
			}else
			{
				StartCoroutine(pay(order));
			}
		}
	}
	
	/**
	 *购买
	 */ 
	private IEnumerator pay(NtOrderInfo order)
	{
		// The one-letter names match the server's parameter names; r and i both carry the aid.
		string a = globalData.app_channel;
		string p = globalData.pay_channel;
		string l = globalData.platform;
		string r = globalData.aid;//aid
		string t = globalData.uid + "@" + globalData.platform + "." + globalData.login_channel + ".win.example";
		string i = globalData.aid;
		string n = order.orderId;
		// The device name and the item description are sent as Base64 of their UTF-8 bytes.
		string de = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(SystemInfo.deviceName));
		string gid = order.productId;
		// An empty order description falls back to the product id.
		string gif = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(order.orderDesc == string.Empty ? order.productId : order.orderDesc));
		string gc = Convert.ToString(order.productCount);
		string om = Convert.ToString(order.productCurrentPrice);
		string oy = Convert.ToString(order.productCurrentPrice);
		// The product table below sets evilness, which is sent as both am and y, and getGold,
		// which is sent as gd. For example, iappack3 gives am=y="5" and gd="11000". A product id
		// not in the table leaves both at 0.
		int evilness = 0;
		int getGold = 0;
		if(gid == "com.zenvalor.xegb.iappack1")
		{
			evilness = 0;
			getGold = 1000;
		}else if(gid == "com.zenvalor.xegb.iappack2")
		{
			evilness = 0;
			getGold = 2200;
		}else if(gid == "com.zenvalor.xegb.iappack3")
		{
			evilness = 5;
			getGold = 11000;
		}else if(gid == "com.zenvalor.xegb.iappack4")
		{
			// This pack sets only evilness, so gd stays "0".
			evilness = 12;
		}else if(gid == "com.zenvalor.xegb.iappack5")
		{
			evilness = 0;
		}else if(gid == "com.zenvalor.xegb.iappack6")
		{
			evilness = 0;
		}else if(gid == "com.zenvalor.xegb.iappack7")
		{
			evilness = 0;
		}else if(gid == "com.zenvalor.xegb.iappack8")
		{
			evilness = 0;
		}else if(gid == "com.zenvalor.xegb.iappack9")
		{
			evilness = 0;
		}else if(gid == "com.zenvalor.xegb.iappack10")
		{
			evilness = 10;
			getGold = 1000;
		}else if(gid == "com.zenvalor.xegb.iappack11")
		{
			evilness = 20;
			getGold = 3000;
		}else if(gid == "com.zenvalor.xegb.iappack12")
		{
			evilness = 60;
			getGold = 1000;
		}else if(gid == "com.zenvalor.xegb.iapdoubler")
		{
			evilness = 0;
		}
		string am = Convert.ToString(evilness);
		string u = SdkU3d.getUdid();
		// o carries the current Game.evilness after it passes through globalData.Decryptionnum.
		string o = Convert.ToString(globalData.Decryptionnum(Game.evilness));
		string f = "0";
		string e = string.Empty;
		string b = "0";
		string y = Convert.ToString(evilness);
		string m = "0";
		string ud = globalData.uid;
		// tm is whole seconds from 1970-1-1 to the current local clock time, truncated to int.
		string tm = Convert.ToString((int)DateTime.Now.Subtract(Convert.ToDateTime("1970-1-1")).TotalSeconds);
		string rd = order.transactionReceipt;
		string cr = "CNY";
		string gd = getGold.ToString();
		
		// The server-URL check comes after every field has been built, because none of them
		// depends on the URL.
		if(globalData.serverurl == "0")
		{
			GameObject.Find("globalData").SendMessage ("getServerUrl");
			yield return new WaitForSeconds(0.5f);
		}
		string url = string.Format("{0}/IfPayApp",globalData.serverurl);
		// The leading {0} is filled with an empty string, so the body starts with "a=".
		string str_params = string.Format("{0}a={1}&p={2}&l={3}&r={4}&t={5}&i={6}&n={7}&de={8}&gid={9}&gif={10}&gc={11}&om={12}&oy={13}&am={14}&u={15}&o={16}&f={17}&e={18}&b={19}&y={20}&m={21}&ud={22}&tm={23}&rd={24}&cr={25}&gd={26}",
		                                  string.Empty,a,p,l,r,t,i,n,de,gid,gif,gc,om,oy,am,u,o,f,e,b,y,m,ud,tm,rd,cr,gd);
		
		// Giving WWW a byte array makes it a POST, with these UTF-8 bytes as the body.
		byte[] post_data = System.Text.Encoding.UTF8.GetBytes(str_params);
		Debug.Log("pay params=" + str_params);
		using(WWW www = new WWW(url,post_data))
		{
			yield return www;
			if(string.IsNullOrEmpty(www.error))
			{
				string text = www.text;
				Hashtable table = globalData.strToTable(text);
				// The purchase is applied only on status 0; any other reply is just logged.
				if(table.ContainsKey("s") && (Convert.ToInt64(table["s"]) == 0))
				{
					IAP.ApplyPurchase(IAP.GetItemIDForProductId(order.productId),false);
					// The record is sent half a second after the purchase is applied.
					yield return new WaitForSeconds(0.5f);
					GameObject.Find("globalData").SendMessage ("sendRecord");
					//礼包购买后，计数
					string itemID = IAP.GetItemIDForProductId(order.productId);
					// After value packs 10 to 12, the salesPackage button is told to count the
					// purchase, if that object is in the scene.
					if(itemID == "iappack10" || itemID == "iappack11" || itemID == "iappack12")
					{
						GameObject sale = GameObject.Find("salesPackage");

						if (sale != null)
						{
							sale.transform.FindChild("Button").SendMessage("packageCount", itemID);
						}
					}
				}
				Debug.Log("pay?return=" + text);
			}
		}
	}

	/**
	 *支付点 
	 */
	private IEnumerator sendPayLog(string iappack,string orderId)
	{
		// The table below maps each item id to cash, soul, item name and count. An unmatched id
		// keeps cash and soul at "0" and leaves the name and count null, and string.Format writes
		// those as empty strings.
		string soul = "0";
		string cash = "0";
		string itemName = null;
		string itemNum = null;
		if(iappack == "iappack1")
		{
			cash = "3";
			itemName = "gold";
			itemNum = "1000";
		}else if(iappack == "iappack2")
		{
			cash = "6";
			itemName = "gold";
			itemNum = "2200";
		}else if(iappack == "iappack3")
		{
			cash = "30";
			itemName = "gold";
			itemNum = "11000";
			soul = "5";
		}else if(iappack == "iappack4")
		{
			cash = "6";
			soul = "12";
		}else if(iappack == "iappack5")
		{
			cash = "3";
			itemName = "recapture";
			itemNum = "1";
		}else if(iappack == "iappack6")
		{
			cash = "3";
			itemName = "skipLevel";
			itemNum = "1";
		}else if(iappack == "iappack7")
		{
			cash = "1";
			itemName = "doomsday";
			itemNum = "1";
		}else if(iappack == "iappack8")
		{
			cash = "1";
			itemName = "megaScream";
			itemNum = "1";
		}else if(iappack == "iappack9")
		{
			cash = "1";
			itemName = "shield";
			itemNum = "1";
		}else if(iappack == "iappack10")
		{
			cash = "6";
			itemName = "valuePack1";
			itemNum = "1";
			soul = "10";
		}else if(iappack == "iappack11")
		{
			cash = "18";
			itemName = "valuePack2";
			itemNum = "1";
			soul = "20";
		}else if(iappack == "iappack12")
		{
			cash = "30";
			itemName = "valuePack3";
			itemNum = "1";
			soul = "60";
		}else if(iappack == "iapdoubler")
		{
			cash = "18";
			itemName = "doubleGold";
			itemNum = "1";
		}
		
		if(globalData.serverurl == "0")
		{
			GameObject.Find("globalData").SendMessage ("getServerUrl");
			yield return new WaitForSeconds(0.5f);
		}
		string acountid = globalData.uid + "@" + globalData.platform + "." + globalData.login_channel + ".win.example";
		// The pay channel appears twice, as p and as e. o is the same converted Game.evilness that
		// pay sends.
		string url = string.Format("{0}/PayLog?a={1}&r={2}&m={3}&u={4}&p={5}&y={6}&b={7}&c={8}&o={9}&f={10}&e={11}&n={12}&gd={13}&in={14}&ac={15}",
		                           globalData.serverurl,globalData.app_channel,globalData.aid,globalData.mac,globalData.udid,globalData.pay_channel,soul,"0",cash,globalData.Decryptionnum(Game.evilness),"0",globalData.pay_channel,orderId,itemNum,itemName,acountid);
		if(globalData.md5code != string.Empty)
		{
			url = string.Format("{0}/PayLog?a={1}&r={2}&m={3}&u={4}&p={5}&y={6}&b={7}&c={8}&o={9}&f={10}&e={11}&n={12}&gd={13}&in={14}&ac={15}&md={16}",
			                          globalData.serverurl,globalData.app_channel,globalData.aid,globalData.mac,globalData.udid,globalData.pay_channel,soul,"0",cash,globalData.Decryptionnum(Game.evilness),"0",globalData.pay_channel,orderId,itemNum,itemName,acountid,globalData.md5code);
		}
		
		Debug.Log("PayLog url=" + url);
		using(WWW www = new WWW(url))
		{
			yield return www;
			// The reply is only logged. The package count below runs whether or not the request
			// succeeded.
			if(string.IsNullOrEmpty(www.error))
			{
				string text = www.text;
				Debug.Log("PayLog?return=" + text);
			}
//			礼包购买后，计数
			if(iappack == "iappack10" || iappack == "iappack11" || iappack == "iappack12")
			{
				GameObject sale = GameObject.Find("salesPackage");
				
				if (sale != null)
				{
					sale.transform.FindChild("Button").SendMessage("packageCount", iappack);
				}
			}
		}
	}
	
	/// <summary>
	/// Posts the order to a fixed payment-result service with uinistest set to 1, and logs whether
	/// ret came back as 1.
	/// </summary>
	private IEnumerator validateMpayResult(NtOrderInfo order)      //NtOrderInfo order: orderId, productId
	{
		log ("validateMpayResult");
		
		WWWForm form = new WWWForm();
		
		string channel_name = SdkU3d.getChannel();
		string username = SdkU3d.getPropStr ("UIN") + "@" + SdkU3d.getPlatform() + "." + channel_name + ".win.example";
		// Here a missing DEVICE_ID falls back to "iphone" rather than "0".
		string deviceId = SdkU3d.getPropStr("DEVICE_ID") != null ? SdkU3d.getPropStr("DEVICE_ID") : "iphone";
		
		
		form.AddField ("channel", channel_name);
		form.AddField ("platform", SdkU3d.getPlatform ());
		form.AddField ("app_channel", channel_name + "_appchannel");
		form.AddField ("gameid", "g0");
		form.AddField ("hostnum", "600");  //机房id  600
		form.AddField ("userip", "127.0.0.1");
		form.AddField ("username", username);
		form.AddField ("unum", username);
		form.AddField ("aid", "123456789");
		
		form.AddField ("sessionid", SdkU3d.getPropStr ("SESSION"));
		form.AddField ("devname", deviceId);
		form.AddField ("channel_gameid", "g0");
		form.AddField ("sn", order.orderId);
		
		form.AddField ("goodsid", order.productId);
		form.AddField ("goodsinfo", order.orderDesc);
		form.AddField ("goodscount", order.productCount);
		form.AddField ("originalmoney", order.productCurrentPrice + string.Empty); 
		form.AddField ("ordermoney", order.productCurrentPrice + string.Empty);
		// amount is ten times the product count; for example, 3 items give 30.
		form.AddField ("amount", order.productCount * 10);
		form.AddField ("currency", "CNY");
		form.AddField ("uinistest", 1);
		
		string postUrl = "http://203.0.113.11:7660/mp/mpay_result";
		
		WWW www = new WWW(postUrl, form);
		yield return www;
		
		string errorRet = string.Empty;
		if (!string.IsNullOrEmpty(www.error))
		{
			errorRet = "WWW error: " + www.error + "content: " + www.text;
			log(errorRet);
		}
		else
		{
			JsonData jsonNode = JsonMapper.ToObject (www.text);
			log("validateMpayResult " + www.text);
			
			// ret 1 is the only success value, and every other value logs a failure.
			int code = (int)jsonNode ["ret"];
			
			switch(code)
			{
			case 1:
				log("jfOrder OK!");
				break;
			default:
				log("jfOrder fail!");
				break;
			}
		}
	}
	
	void OnContinue (int code, string msg)
	{
		log(string.Format("CallbackMessage - OnContinue: code={0}, msg={1}", code, msg));
	}
	
	void OnExitView (int code, string msg)
	{
		log(string.Format("CallbackMessage - OnExitView: code={0}, msg={1}", code, msg));
		// The SDK is told to exit before the application quits.
		SdkU3d.exit();
		Application.Quit();
	}
	
	void OnQueryFriendList (int code, JsonData data)
	{
		// Each account becomes one JSON line, and the lines are joined with newlines for a single
		// log entry.
		List<AccountInfo> accs = AccountInfo.ListFromJsonData(data);
		string str = string.Empty;
		foreach(AccountInfo ai in accs)
		{
			str += ai.toJsonData().ToJson() + "\n";
		}
		
		log(string.Format("CallbackMessage - OnQueryFriendList: code={0}, FriendList={1}", code, str));
	}
	
	void OnQueryAvailablesInvitees (int code, JsonData data)
	{
		List<AccountInfo> accs = AccountInfo.ListFromJsonData(data);
		string str = string.Empty;
		foreach(AccountInfo ai in accs)
		{
			str += ai.toJsonData().ToJson() + "\n";
		}
		
		log(string.Format("CallbackMessage - OnQueryAvailablesInvitees: code={0}, FriendList={1}", code, str));
	}
	
	void OnQueryMyAccount (int code, JsonData data)
	{
		log(string.Format("CallbackMessage - OnQueryMyAccounts: code={0}, FriendList={1}", code, AccountInfo.fromJsonData(data).toJsonData().ToJson()));
	}
	
	void OnApplyFriend (int code, bool result)
	{
		log(string.Format("CallbackMessage - OnApplyFriend: code={0}, msg={1}", code, result));
	}
	
	void OnIsDarenUpdated (int code, bool result)
	{
		log(string.Format("CallbackMessage - OnIsDarenUpdated: code={0}, msg={1}", code, result));
		// The flag is kept in globalData for other scripts to read.
		globalData.isDarenUpdated = result;
	}
	
	void OnQueryRank (int code, JsonData data)
	{
		List<AccountInfo> accs = AccountInfo.ListFromJsonData(data);
		string str = string.Empty;
		foreach(AccountInfo ai in accs)
		{
			str += ai.toJsonData().ToJson() + "\n";
		}
		
		log(string.Format("CallbackMessage - OnQueryRank: code={0}, FriendList={1}", code, str));
	}
	
	void log (string msg)
	{
		Debug.Log(msg);
		
		// Besides the console, each message goes to setMessage on this object or on its parents.
		SendMessageUpwards ("setMessage", msg);
	}
	 
	//notification callbacks...		
	void NT_NOTIFICATION_REGISTER ()
	{
		// Each notification handler logs its own name; since log also writes to the console, the
		// name appears there twice.
		Debug.Log ("NT_NOTIFICATION_REGISTER");
		
		string msg = "NT_NOTIFICATION_REGISTER\n";
		log (msg);
	}
	void NT_NOTIFICATION_LOGIN ()
	{	
		Debug.Log ("NT_NOTIFICATION_LOGIN");
		
		// The login notification shows the UID and user name but masks the session.
		string msg = "NT_NOTIFICATION_LOGIN\n"
		+ "UID:" + SdkU3d.getPropStr ("UIN") + "\n"
		+ "UserName:" + SdkU3d.getPropStr ("USR_NAME") + "\n"
		+ "Session:***" + "\n";
		
		log (msg);
	}
	
	void NT_NOTIFICATION_LOGOUT ()
	{
		Debug.Log ("NT_NOTIFICATION_LOGOUT");
		
		string msg = "NT_NOTIFICATION_LOGOUT\n";
		
		log (msg);
	}
	void NT_NOTIFICATION_CLOSE_MANAGERVIEW ()
	{
		Debug.Log ("NT_NOTIFICATION_CLOSE_MANAGERVIEW");
		
		string msg = "NT_NOTIFICATION_CLOSE_MANAGERVIEW\n";
		
		log (msg);
	}
	void NT_NOTIFICATION_CLOSE_PAYVIEW ()
	{
		Debug.Log ("NT_NOTIFICATION_CLOSE_PAYVIEW");
		
		string msg = "NT_NOTIFICATION_CLOSE_PAYVIEW\n";
		
		log (msg);
	}
	void NT_NOTIFICATION_CLOSE_PAUSEVIEW ()
	{
		Debug.Log ("NT_NOTIFICATION_CLOSE_PAUSEVIEWR");
		
		string msg = "NT_NOTIFICATION_CLOSE_PAUSEVIEWR\n";
		
		log (msg);
	}
	void NT_NOTIFICATION_FINISH_INIT ()
	{
		Debug.Log ("NT_NOTIFICATION_FINISH_INIT");
		
		string msg = "NT_NOTIFICATION_FINISH_INIT\n";
		
		log (msg);
	}
}

/// <summary>
/// Holds the fields of a share request, which ToJsonData turns into a JSON object.
/// </summary>
public class ShareInfo
{
	public string toUser;
	public string title;
	public string desc;   
	public string image;
	public string text;
	public string link;
	
	/// <summary>
	/// Each call builds a new object with six keys that have the same names as the fields.
	/// </summary>
	public JsonData ToJsonData ()
	{	
		JsonData obj = new JsonData ();
		
		obj ["toUser"] = toUser;
		obj ["title"] = title;
		obj ["desc"] = desc;
		obj ["image"] = image;
		obj ["text"] = text;
		obj ["link"] = link;
		
		return obj;
	}
}
}  
