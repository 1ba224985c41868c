// Stands in for the publisher's sign-in and billing SDK: answers as the device SDK does; billing always answers unpaid.
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace BrivoRix.Unity3d
{
	public static class SdkU3d
	{
		public static string uin = "player1";
		public static string session = "session1";
		public static string deviceId = "device1";
		public static string platform = "ad";
		public static string channel = "netease";
		public static string appChannel = "netease";
		public static string payChannel = "netease";
		public static string udid = "udid1";
		public static string sdkVersion = "1.0";
		public static bool darenUpdated;

		public static bool exited;
		public static bool managerOpened;
		public static Dictionary<string, string> uploadedUserInfo = new Dictionary<string, string>();
		static Dictionary<string, string> props = new Dictionary<string, string>();

		public static void Start()
		{
			Send("OnFinishInit", 0, string.Empty);
		}

		public static void ntLogin()
		{
			props["UIN"] = uin;
			props["SESSION"] = session;
			props["DEVICE_ID"] = deviceId;
			Send("OnLoginDone", 0, uin);
		}

		public static void exit()
		{
			exited = true;
		}

		public static void setPropStr(string key, string value)
		{
			props[key] = value;
		}

		public static string getPropStr(string key)
		{
			string value;
			return props.TryGetValue(key, out value) ? value : null;
		}

		public static void ntGameLoginSuccess()
		{
			Debug.Log("SdkU3d: game login success, UIN=" + getPropStr("UIN"));
		}

		public static void ntUpLoadUserInfo()
		{
			foreach (KeyValuePair<string, string> kv in props)
			{
				if (kv.Key.StartsWith("USERINFO_"))
				{
					uploadedUserInfo[kv.Key] = kv.Value;
				}
			}
		}

		public static void ntIsDarenUpdated()
		{
			Send("OnIsDarenUpdated", 0, darenUpdated);
		}

		public static void ntOpenManager()
		{
			managerOpened = true;
		}

		public static string getPlatform()
		{
			return platform;
		}

		public static string getChannel()
		{
			return channel;
		}

		public static string getAppChannel()
		{
			return appChannel;
		}

		public static string getPayChannelByPid(string pid)
		{
			return payChannel;
		}

		public static string getUdid()
		{
			return udid;
		}

		public static string getSDKVersion(string channelName)
		{
			return sdkVersion;
		}

		public static void ntCheckOrder(NtOrderInfo order)
		{
			if (string.IsNullOrEmpty(order.orderId))
			{
				order.orderId = Guid.NewGuid().ToString("N");
			}
			order.orderStatus = OrderStatus.OS_SDK_CHECK_CANCEL;
			Send("OnOrderCheck", 0, order.ToJsonData());
		}

		static void Send(string callbackType, int code, JsonData data)
		{
			JsonData msg = new JsonData();
			msg["callbackType"] = callbackType;
			msg["code"] = code;
			msg["data"] = data;
			GameObject receiver = GameObject.Find("SdkU3dCallbackMessage");
			if (receiver == null)
			{
				Debug.LogError("SdkU3d: no SdkU3dCallbackMessage object for " + callbackType);
				return;
			}
			receiver.SendMessage("OnSdkMsgCallback", msg.ToJson());
		}
	}

	public static class OrderStatus
	{
		public const int OS_SDK_CHECK_OK = 1;
		public const int OS_SDK_CHECK_CANCEL = 2;
	}

	public class NtOrderInfo
	{
		public string orderId = string.Empty;
		public string productId = string.Empty;
		public int orderStatus;
		public string orderDesc = string.Empty;
		public int productCount = 1;
		public float productCurrentPrice;
		public string transactionReceipt = string.Empty;

		public static NtOrderInfo FromJsonData(JsonData data)
		{
			NtOrderInfo order = new NtOrderInfo();
			order.orderId = Text(data, "orderId");
			order.productId = Text(data, "productId");
			order.orderStatus = (int)Number(data, "orderStatus");
			order.orderDesc = Text(data, "orderDesc");
			order.productCount = (int)Number(data, "productCount");
			order.productCurrentPrice = (float)Number(data, "productCurrentPrice");
			order.transactionReceipt = Text(data, "transactionReceipt");
			return order;
		}

		public JsonData ToJsonData()
		{
			JsonData data = new JsonData();
			data["orderId"] = orderId;
			data["productId"] = productId;
			data["orderStatus"] = orderStatus;
			data["orderDesc"] = orderDesc;
			data["productCount"] = productCount;
			data["productCurrentPrice"] = (double)productCurrentPrice;
			data["transactionReceipt"] = transactionReceipt;
			return data;
		}

		internal static string Text(JsonData data, string key)
		{
			return data.ContainsKey(key) && data[key] != null ? data[key].ToString() : string.Empty;
		}

		static double Number(JsonData data, string key)
		{
			if (!data.ContainsKey(key) || data[key] == null)
			{
				return 0;
			}
			JsonData value = data[key];
			return value.IsDouble ? (double)value : value.IsLong ? (long)value : value.IsInt ? (int)value : 0;
		}
	}

	public class AccountInfo
	{
		public string accountId = string.Empty;
		public string nickName = string.Empty;

		public static List<AccountInfo> ListFromJsonData(JsonData data)
		{
			List<AccountInfo> list = new List<AccountInfo>();
			for (int i = 0; data != null && data.IsArray && i < data.Count; i++)
			{
				list.Add(fromJsonData(data[i]));
			}
			return list;
		}

		public static AccountInfo fromJsonData(JsonData data)
		{
			AccountInfo info = new AccountInfo();
			info.accountId = NtOrderInfo.Text(data, "accountId");
			info.nickName = NtOrderInfo.Text(data, "nickName");
			return info;
		}

		public JsonData toJsonData()
		{
			JsonData data = new JsonData();
			data["accountId"] = accountId;
			data["nickName"] = nickName;
			return data;
		}
	}
}
