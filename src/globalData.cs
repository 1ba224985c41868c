/*
 * Keeps app-wide session and device strings in statics on an object that survives scene loads.
 * After startSendRecord, a coroutine loop saves, posts progress and the save file as base64, and
 * fetches the package list. It then waits ten seconds and repeats. While serverurl is still "0",
 * it is first read from a text file in the packaged assets. Counters such as shekels are kept
 * XORed with a key and decoded before use.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public class globalData : MonoBehaviour
{
	public static string app_ver = "1.0";
	public static string serverurl = "0";
	public static string numid = "0";
	public static string app_channel = string.Empty;
	public static string aid = string.Empty;
	public static string login_channel = string.Empty;
	public static string platform = string.Empty;
	public static string serverRecord = string.Empty;
	public static string signList = string.Empty;
	public static string packageList = "err";
	public static string secondConfirm = "false";
	public static string uid = string.Empty;
	public static string session = string.Empty;
	public static string deviceid = string.Empty;
	public static string pay_channel = string.Empty;
	public static string udid = string.Empty;
	public static string os_ver = string.Empty;
	public static string mac = string.Empty;
	public static string os = string.Empty;
	public static string md5code = string.Empty;
	public static bool isDarenUpdated;

	const int numKey = 0x5A3C96E1;
	const float recordInterval = 10;

	/// <summary>
	/// Lets startSendRecord start the upload loop only once per instance.
	/// </summary>
	bool sendingRecord;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		Persistent.Load(true, 0, 0, 0, 0);
	}

	void getServerUrl()
	{
		WWW www = new WWW("jar:file://" + Application.dataPath + "!/assets/serverurl.txt");
		// Polls isDone without yielding, so this call returns only once the file read has
		// completed.
		while(!www.isDone) { }
		if(string.IsNullOrEmpty(www.error))
		{
			serverurl = www.text.Trim();
		}
		Debug.Log("serverurl=" + serverurl);
	}

	void startSendRecord()
	{
		if(sendingRecord) return;
		sendingRecord = true;
		StartCoroutine(sendRecordLoop());
	}

	IEnumerator sendRecordLoop()
	{
		while(true)
		{
			// Yielding the nested coroutine keeps the ten-second pause from starting until both
			// requests have returned.
			yield return StartCoroutine(sendRecord());
			yield return new WaitForSeconds(recordInterval);
		}
	}

	IEnumerator sendRecord()
	{
		if(serverurl == "0")
		{
			getServerUrl();
		}
		Persistent.Save();
		WWWForm form = new WWWForm();
		form.AddField("u", aid);
		form.AddField("c", SceneMeta.countCompleted);
		form.AddField("g", Decryptionnum(Game.shekels));
		form.AddField("s", Decryptionnum(Game.evilness));
		form.AddField("d", Convert.ToBase64String(File.ReadAllBytes(Application.persistentDataPath + "/castleDoombadSave")));
		WWW www = new WWW(serverurl + "/SetRecord", form);
		yield return www;
		Debug.Log("SetRecord?return=" + (string.IsNullOrEmpty(www.error) ? www.text : www.error));

		www = new WWW(string.Format("{0}/GetPackage?u={1}", serverurl, aid));
		yield return www;
		// A failed request sets packageList back to "err", its initial value.
		packageList = string.IsNullOrEmpty(www.error) ? www.text : "err";
		Debug.Log("GetPackage?return=" + packageList);
	}

	/// <summary>
	/// Strips newlines, tabs and quotes, splits on commas, and cuts each piece to what follows its
	/// last "{" and precedes its first "}". Each piece is then split at its first colon, so {"a":
	/// 1, "b": {"c": 2}} gives a=1 and c=2. Pieces without a colon are dropped, and a repeated key
	/// keeps its later value.
	/// </summary>
	public static Hashtable strToTable(string str)
	{
		Hashtable table = new Hashtable();
		string d = str.Replace("\n", string.Empty);
		d = d.Replace("\t", string.Empty);
		d = d.Replace("\"", string.Empty);
		foreach(string item in d.Split(','))
		{
			string t = item;
			int start = t.LastIndexOf("{");
			if(start >= 0)
			{
				t = t.Remove(0, start + 1);
			}
			int end = t.IndexOf("}");
			if(end >= 0)
			{
				t = t.Remove(end);
			}
			int colon = t.IndexOf(':');
			if(colon < 0) continue;
			table[t.Substring(0, colon).Trim()] = t.Substring(colon + 1).Trim();
		}
		return table;
	}

	/// <summary>
	/// XOR with the same key twice returns the input, so each of these two methods undoes the
	/// other.
	/// </summary>
	public static int Encryptnum(int num)
	{
		return num ^ numKey;
	}

	public static int Decryptionnum(int num)
	{
		return num ^ numKey;
	}
}
