/*
 * Tests account handling end to end on the stub engine. Each test calls Boot, drives the game with
 * clicks, SDK callback messages and Host frames, and then checks PlayerPrefs, the game's globals
 * and what the server object recorded.
 */
using System;
using System.IO;
using System.Linq;
using BrivoRix.Unity3d;
using UnityEngine;
using Xunit;

public class AccountTests : GameTest
{
	/// <summary>
	/// Builds the SDK callback JSON and sends it to the callback object. The data is pasted in raw,
	/// so a string has to arrive with its own quotes, as in the calls below that pass a quoted
	/// empty string. Settle then runs frames until no coroutine waits on a WWW and a full second of
	/// game time has passed.
	/// </summary>
	void Send(string type, string data, int code = 0)
	{
		GameObject.Find("SdkU3dCallbackMessage").SendMessage("OnSdkMsgCallback", "{\"callbackType\":\"" + type + "\",\"code\":" + code + ",\"data\":" + data + "}");
		Host.Settle();
	}

	[Fact]
	public void BootLoadsTheTitleAndSignsInToTheServer()
	{
		Boot();
		Assert.Equal("SetupScene", Application.loadedLevelName);
		string aid = server.aids.Values.Single();
		Assert.Equal(aid, PlayerPrefs.GetString("aid"));
		Assert.Equal(aid, globalData.aid);
		Assert.Equal(server.numids[aid].ToString(), globalData.numid);
		Assert.Equal(server.tokens[aid], SdkU3d.getPropStr("SESSION"));

		// A login-done callback with code 12 must not register a second account on the server.
		Send("OnLoginDone", "\"\"", 12);
		Assert.Single(server.aids);
		Send("onLogoutDone", "\"\"");
		Assert.Equal(string.Empty, PlayerPrefs.GetString("aid"));
		Send("OnIsDarenUpdated", "true");
		Assert.True(globalData.isDarenUpdated);
		Send("OnExitView", "\"\"");
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void StoreChannelAccountsUseTheDeviceId()
	{
		// This is set before Boot so that sign-in sees the store channel. The aid becomes the
		// device udid, and the server gets no aid entry.
		SdkU3d.channel = "mm_10086";
		Boot();
		Assert.Equal(SdkU3d.udid, PlayerPrefs.GetString("aid"));
		Assert.Empty(server.aids);
		Assert.Equal(server.numids[SdkU3d.udid].ToString(), globalData.numid);
	}

	[Fact]
	public void StartReachesChapterSelectAndUploadsTheRecord()
	{
		Boot();
		SceneMeta.QAComplete(2);
		Click("StartButton");
		Host.Run(2);
		TitleScreen title = Find("TitleScreen").GetComponent<TitleScreen>();
		Assert.Equal(TitleScreen.State.chapterSelect, title.state);
		Assert.True(Find("ChapterSelect").activeSelf);
		Assert.False(Find("wyuser").activeSelf);
		Assert.Equal(globalData.aid, Persistent.aid);
		Assert.Contains("USERINFO_UID", SdkU3d.uploadedUserInfo.Keys);

		GameServerHost.Record r = server.records[globalData.aid];
		Assert.Equal("2", r.c);
		// Writes the uploaded Base64 save back to the save file and reloads it after a reset. This
		// proves the record holds the 2 completed levels.
		File.WriteAllBytes(Path.Combine(save, "castleDoombadSave"), Convert.FromBase64String(r.d));
		SceneMeta.ResetData();
		Persistent.Load(false, 0, 0, 0, 0);
		Assert.Equal(2, SceneMeta.countCompleted);
	}

	[Fact]
	public void StartWithoutAnAccountSignsIn()
	{
		Boot();
		PlayerPrefs.SetString("aid", string.Empty);
		Click("StartButton");
		Assert.Equal(globalData.aid, PlayerPrefs.GetString("aid"));
		Assert.Equal(TitleScreen.State.main, Find("TitleScreen").GetComponent<TitleScreen>().state);
	}

	[Fact]
	public void MoreProgressOnTheServerIsOfferedAndRestored()
	{
		Boot();
		SceneMeta.QAComplete(6);
		Game.shekels = globalData.Encryptnum(900);
		Persistent.aid = globalData.aid;
		Persistent.Save();
		server.records[globalData.aid] = new GameServerHost.Record { c = "6", g = "900", s = "0", d = Convert.ToBase64String(File.ReadAllBytes(Path.Combine(save, "castleDoombadSave"))) };
		Persistent.ResetData();

		Click("StartButton");
		Assert.True(Find("PopupExtras").activeSelf);
		Assert.Equal("同步存档", Text("header"));
		Assert.Contains("关卡完成数6", Text("description"));
		Click("ServerDataButton");
		Assert.Equal(6, SceneMeta.countCompleted);
		Assert.Equal(900, globalData.Decryptionnum(Game.shekels));

		Click("StartButton");
		Assert.Equal(TitleScreen.State.chapterSelect, Find("TitleScreen").GetComponent<TitleScreen>().state);
	}

	[Fact]
	public void AnotherAccountResetsProgress()
	{
		// A save owned by a different aid is written before Boot, so pressing Start must discard
		// its 4 completed levels.
		Persistent.aid = "someone-else";
		SceneMeta.QAComplete(4);
		Persistent.Save();
		Boot();
		Click("StartButton");
		Assert.Equal(0, SceneMeta.countCompleted);
		Assert.Equal(globalData.aid, Persistent.aid);
	}
}
