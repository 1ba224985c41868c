/*
 * Tests the shop and online features against the local GameServerHost, checking both client state
 * and what the server recorded. It covers sales packs, paid orders, store-channel logs, restore,
 * gift codes, sign-in, mail, the free pack, second confirmation and timeouts, support links,
 * agreement pages, the SDK manager button and labels. The helpers change server state or send SDK
 * callbacks and then settle, so server replies are applied before the asserts.
 */
using System.Linq;
using BrivoRix.Unity3d;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	/// <summary>
	/// Coins and souls are stored encoded, so these properties decode them.
	/// </summary>
	static int Gold => globalData.Decryptionnum(Game.shekels);
	static int Soul => globalData.Decryptionnum(Game.evilness);

	static UILabel Child(string parent, string name)
	{
		return Find(parent).transform.Find(name).GetComponent<UILabel>();
	}

	static bool Shown(string name)
	{
		return Find(name).activeSelf;
	}

	void Packages(int taken)
	{
		// Sets the server's pack count for this account, then has globalData send its record so
		// the client picks up the new count.
		server.packsTaken[globalData.aid] = taken;
		GameObject.Find("globalData").SendMessage("sendRecord");
		Host.Settle();
	}

	static void Paid(string item)
	{
		// Builds an order-check callback with code 0 and a check-passed order, as the SDK would
		// send after payment.
		NtOrderInfo order = new NtOrderInfo { orderId = "order1", productId = "com.zenvalor.xegb." + item, orderStatus = OrderStatus.OS_SDK_CHECK_OK };
		GameObject.Find("SdkU3dCallbackMessage").SendMessage("OnSdkMsgCallback", "{\"callbackType\":\"OnOrderCheck\",\"code\":0,\"data\":" + order.ToJsonData().ToJson() + "}");
		Host.Settle();
	}

	static void Redeem(string code)
	{
		// Opens the gift-code panel only when it is hidden, so repeated calls reuse the open
		// panel.
		if(!Shown("GiftCode")) Click("ToGiftCodeButton");
		Child("GiftCode", "code").text = code;
		Click("GiftExchange");
	}

	[Fact]
	public void APurchaseIsGrantedOnlyWhenPaid()
	{
		Boot();
		Packages(1);
		Click("SalesIcon");
		// Clicking the pack starts a purchase but grants nothing, shows no loading panel and makes
		// no bill until payment arrives.
		Click("Button");
		Assert.Equal(0, Gold);
		Assert.False(Shown("iapLoading"));
		Assert.Empty(server.bills);

		// After payment, the server holds the bill and the client grants 1000 coins, 10 souls and
		// one powerup.
		Paid("iappack10");
		Assert.Equal("com.zenvalor.xegb.iappack10", server.bills["order1"].pid);
		Assert.Equal(new[] { 1000, 10, 1 }, new[] { Gold, Soul, PowerupStocks.stocks[0] });
		// The uploaded record shows the new coin total, and the server's pack count moves from 1
		// to 2.
		Assert.Equal("1000", server.records[globalData.aid].g);
		Assert.Equal("已成功购买", Text("confirmTitle"));
		Assert.Contains("魂币 10", Text("confirmContent"));
		Assert.False(Shown("salesPackage"));
		Assert.Equal(2, server.packsTaken[globalData.aid]);
	}

	[Fact]
	public void StoreChannelPurchasesAreLoggedAndGranted()
	{
		// On this pay channel, the server logs the order instead of storing a bill, and the grant
		// still happens.
		SdkU3d.payChannel = "mm_10086";
		Boot();
		Paid("iappack3");
		Assert.Equal("order1", server.payLogs.Single());
		Assert.Empty(server.bills);
		Assert.Equal(new[] { 11000, 5 }, new[] { Gold, Soul });
		Assert.Equal("11000", server.records[globalData.aid].g);
	}

	[Fact]
	public void RestoreAppliesThePlayersBills()
	{
		Boot();
		Click("ExtrasButton");
		Click("To_restore");
		// With no bills on the server, restore grants nothing.
		Click("RestorePurchasesButton");
		Assert.Equal(0, IAP.recaptures + IAP.skipLevels);

		server.bills["a"] = new GameServerHost.Bill { aid = globalData.aid, pid = "com.zenvalor.xegb.iappack5" };
		server.bills["b"] = new GameServerHost.Bill { aid = globalData.aid, pid = "com.zenvalor.xegb.iappack6" };
		// A bill for another account is ignored, so no coins come from its pack.
		server.bills["c"] = new GameServerHost.Bill { aid = "other", pid = "com.zenvalor.xegb.iappack1" };
		Click("RestorePurchasesButton");
		Assert.Equal(new[] { 1, 1, 0 }, new[] { IAP.recaptures, IAP.skipLevels, Gold });
		// The restored pack is applied under its _repay item id, with restored=False.
		Assert.Contains("ApplyPurchase iappack5_repay restored=False", Host.log);
	}

	[Fact]
	public void AGiftCodeGrantsAndListsItsRewards()
	{
		Boot();
		Click("ExtrasButton");
		Click("ToGiftCodeButton");
		Assert.Equal("请输入兑换码", Child("GiftCode", "desc").text);
		// The WELCOME code grants coins, souls and one of each powerup. The confirm text lists
		// each reward between CRLF pairs.
		Redeem("WELCOME");
		Assert.Equal(new[] { 1000, 5, 1, 1, 1 }, new[] { Gold, Soul }.Concat(PowerupStocks.stocks));
		Assert.False(Shown("GiftCode"));
		Assert.Equal("已成功领取", Text("confirmTitle"));
		Assert.Equal("\r\n金币 1000\r\n\r\n魂币 5\r\n\r\n邪恶导弹 x1\r\n\r\n超级资源 x1\r\n\r\n公主护盾 x1\r\n", Text("confirmContent"));
		// Codes can also set or clear the doubler.
		Redeem("DOUBLER");
		Assert.True(Game.shekelPickupDoubler);
		Redeem("NODOUBLER");
		Assert.False(Game.shekelPickupDoubler);
		Assert.Equal("\r\n取消加倍器 x1\r\n", Text("confirmContent"));
	}

	[Fact]
	public void GiftCodeErrorsShowTheirTexts()
	{
		Boot();
		Click("ExtrasButton");
		// An empty code never sends a request.
		Redeem(string.Empty);
		Assert.DoesNotContain(Host.log, l => l.StartsWith("ma38GiftCode url"));
		// Redeemed once here so that it reports as already used in the cases below.
		Redeem("SPRING1");
		string[][] cases = {
			new[] { "NOPE", "兑换码错误" }, new[] { "OLDYEAR", "兑换码失效" }, new[] { "SPRING1", "兑换码已被使用" },
			new[] { "SPRING2", "已经领取过该礼包" }, new[] { "BROKEN", "魔王不在家, 请稍后再试" } };
		foreach(string[] c in cases)
		{
			Redeem(c[0]);
			Assert.Equal(c[1], Child("GiftCode", "desc").text);
		}
		// Port 1 on loopback is not served, so the request fails with the network error text.
		globalData.serverurl = "http://127.0.0.1:1";
		Redeem("WELCOME");
		Assert.Equal("网络异常, 请稍后重试", Child("GiftCode", "desc").text);
		// Only the first SPRING1 redeem succeeded, so coins stay at 500.
		Assert.Equal(500, Gold);
	}

	[Fact]
	public void DailySignInGrantsOnceADay()
	{
		Boot();
		GameObject mark = Find("SignInIcon").transform.Find("exclamation").gameObject;
		Assert.True(mark.activeSelf);
		Click("SignInIcon");
		Click("SignInApply");
		// The first claim of the day gives 200 coins, shows the tick and clears the exclamation
		// mark.
		Assert.Equal(200, Gold);
		Assert.True(Shown("tick"));
		Assert.Equal("今天已领取奖励, 请明天再来", Child("SignIn", "desc").text);
		Assert.False(mark.activeSelf);

		// After the title screen reloads, a second claim on the same day adds nothing.
		Host.LoadScene("TitleScreen");
		Host.Settle();
		Click("SignInIcon");
		Click("SignInApply");
		Assert.Equal(200, Gold);
		Assert.False(Shown("tick"));
	}

	[Fact]
	public void SignInWaitsForOtherPanelsAndTellsTheFinalDay()
	{
		Boot();
		// Sign-in does not open while the sales or mail panel is open.
		foreach(string[] panel in new[] { new[] { "SalesIcon", "SalesClose" }, new[] { "MailIcon", "MailBoxClose" } })
		{
			Click(panel[0]);
			Click("SignInIcon");
			Assert.False(Shown("SignIn"));
			Click(panel[1]);
		}
		Find("SignInApply").GetComponent<SignInApply>().finalDay = true;
		Click("SignInIcon");
		Click("SignInApply");
		Assert.Equal("已领取全部奖励, 敬请期待下次活动", Child("SignIn", "desc").text);

		// With the sign-in period ended on the server, reopening leaves the sign list empty.
		server.signInUntil = System.DateTime.MinValue;
		Click("SignInClose");
		Click("SignInIcon");
		Assert.Equal(string.Empty, globalData.signList);
	}

	[Fact]
	public void MailIsClaimedOnce()
	{
		Boot();
		Click("MailIcon");
		Click("Mail1");
		Assert.Equal("欢迎", Child("MailContent", "title").text);
		Click("ToMailConfirmButton");
		// Mail 1 grants coins, souls, one of each powerup and the doubler, then closes its content
		// view.
		Assert.Equal(new[] { 500, 5, 1, 1, 1 }, new[] { Gold, Soul }.Concat(PowerupStocks.stocks));
		Assert.True(Game.shekelPickupDoubler);
		Assert.Equal("已成功领取", Text("confirmTitle"));
		Assert.EndsWith("加倍器 x1\r\n", Text("confirmContent"));
		Assert.False(Shown("MailContent"));

		// Claiming the same mail again fails, and coins stay at 500.
		Click("MailConfirmButton");
		Click("Mail1");
		Click("ToMailConfirmButton");
		Assert.Equal("领取失败", Text("confirmTitle"));
		Assert.Equal(500, Gold);
	}

	[Fact]
	public void MailUnlocksStagesOrFailsWithoutTheNetwork()
	{
		Boot();
		Click("MailIcon");
		Click("Mail2");
		Click("ToMailConfirmButton");
		// Mail 2 completes the first five stages instead of granting items.
		Assert.Equal(5, SceneMeta.countCompleted);
		Assert.Equal("\r\n解锁前5关\r\n", Text("confirmContent"));

		// With the server unreachable, claiming mail fails with a network error and grants
		// nothing.
		globalData.serverurl = "http://127.0.0.1:1";
		Click("MailConfirmButton");
		Click("Mail1");
		Click("ToMailConfirmButton");
		Assert.Equal(new[] { "领取失败", "网络异常" }, new[] { Text("confirmTitle"), Text("confirmContent") });
		Assert.Equal(0, Gold);
	}

	[Fact]
	public void TheFreePackIsClaimedAfterTheRecordUpload()
	{
		Boot();
		Click("StartButton");
		Click("SalesIcon");
		Assert.Equal("gui_mail_receive", Find("Button").GetComponent<UISprite>().spriteName);
		Click("Button");
		// The free pack is claimed without payment and grants coins, souls and powerups.
		Assert.Equal(new[] { 1000, 5, 1, 1, 1 }, new[] { Gold, Soul }.Concat(PowerupStocks.stocks));
		Assert.Equal("已成功领取", Text("confirmTitle"));
		Assert.False(Shown("salesPackage"));
		// Running 11 seconds lets the next record exchange return packageList {"p":1,"f":1}.
		Host.Run(11);
		Host.Settle();
		Assert.Equal("{\"p\":1,\"f\":1}", globalData.packageList);
	}

	[Fact]
	public void TheSalesPackageShowsEachPackState()
	{
		Boot();
		Click("SalesIcon");
		// Before any pack list arrives, the panel shows the network error and hides the buy
		// button.
		Assert.Equal("网络异常, 请稍后再试", Child("salesPackage", "desc").text);
		Assert.False(Shown("Button"));
		Click("SalesClose");
		// Pack count 0 with nothing paid asks for a payment first.
		globalData.packageList = "{\"p\":0,\"f\":0}";
		Click("SalesIcon");
		Assert.Equal("任意充值后即可领取超值大礼包", Child("salesPackage", "desc").text);
		Assert.False(Shown("Button"));
		Click("SalesClose");

		string[] descs = { "超值邪恶礼包(限购一次)", "超值反派礼包(限购一次)", "终极大恶魔礼包", "终极大恶魔礼包" };
		string[] prices = { "¥6", "¥18", "¥30", "¥30" };
		for(int f = 1; f <= 4; f++)
		{
			Packages(f);
			Click("SalesIcon");
			Assert.Equal(descs[f - 1], Child("salesPackage", "desc").text);
			Assert.Equal(prices[f - 1], Text("price"));
			Click("Button");
			// The item bought is iappack plus min(f+9,12). For f=1 that is iappack10, and both f=3
			// and f=4 give iappack12.
			Assert.Contains("IAP Button On click apply purchaseiappack" + Mathf.Min(f + 9, 12), Host.log);
			Click("SalesClose");
		}
	}

	[Fact]
	public void APackAsksAgainOrTimesOut()
	{
		Boot();
		// Pack count 2 makes the pack iappack11.
		Packages(2);
		// With secondConfirm on, the buy button first opens a confirm panel, and confirming goes
		// on to the order check.
		globalData.secondConfirm = "true";
		Click("SalesIcon");
		Click("Button");
		Assert.True(Shown("SecondConfirmPanel"));
		Click("SecondConfirm");
		Assert.False(Shown("SecondConfirmPanel"));
		Assert.Contains(Host.log, l => l.Contains("OnOrderCheck") && l.Contains("iappack11"));

		globalData.secondConfirm = "false";
		// With the callback object disabled, no answer arrives. After 31 s, the loading and sales
		// panels close and a retry popup shows.
		Find("SdkU3dCallbackMessage").SetActive(false);
		Click("Button");
		Assert.True(Shown("iapLoading"));
		Host.Run(31);
		Assert.False(Shown("iapLoading"));
		Assert.False(Shown("salesPackage"));
		Assert.Equal("请稍后再试", Child("PopupExtras", "header").text);
	}

	[Fact]
	public void SupportOpensThePageWithATokenOrShowsTheMail()
	{
		// On this channel, support opens a URL that carries the account's token from the server.
		SdkU3d.channel = "zenvalor";
		Boot();
		Click("ExtrasButton");
		Click("LinkButton");
		Assert.Contains("token=" + server.supportTokens[globalData.aid] + "&", Host.openedUrls.Single());

		// Another login channel shows the support popup instead and opens no URL.
		globalData.login_channel = "netease";
		Click("LinkButton");
		Assert.Equal("联系客服", Child("PopupExtras", "header").text);
		Assert.Single(Host.openedUrls);

		globalData.login_channel = "zenvalor";
		// With the server stopped, no token can be fetched and no URL is opened.
		server.Stop();
		Click("LinkButton");
		Assert.Single(Host.openedUrls);
	}

	[Fact]
	public void TheUserAgreementPages()
	{
		Boot();
		Click("ExtrasButton");
		Click("ToProtoButton");
		// The agreement has three pages. The left arrow is hidden on the first page and the right
		// arrow on the last.
		Assert.Equal("1/3", Text("page"));
		Assert.StartsWith("用户协议\n", Child("UserProto", "text").text);
		Assert.False(Shown("ProtoLeft"));
		Click("ProtoRight");
		Click("ProtoRight");
		Assert.Equal("3/3", Text("page"));
		Assert.EndsWith("祝您游戏愉快！", Child("UserProto", "text").text);
		Assert.False(Shown("ProtoRight"));
		Click("ProtoLeft");
		Assert.Equal("2/3", Text("page"));
	}

	[Fact]
	public void TheStoreAppChannelNamesTheAgreementsPagesPlainly()
	{
		SdkU3d.appChannel = "g_10086";
		Boot();
		Click("ExtrasButton");
		Click("ToProtoButton");
		// This app channel gets agreement text that names the user center plainly instead of
		// giving a link.
		Assert.Contains("“用户中心”网站", Child("UserProto", "text").text);
		Assert.DoesNotContain("register.example", Child("UserProto", "text").text);
	}

	[Fact]
	public void TheSdkManagerButtonShowsTheUpdateAndOpensTheManager()
	{
		// With an SDK update flagged, the user button shows its mark. Opening the manager clears
		// it.
		SdkU3d.darenUpdated = true;
		Boot();
		GameObject mark = Find("wyuser").transform.Find("exclamation").gameObject;
		Assert.True(mark.activeSelf);
		Click("wyuser");
		Assert.True(SdkU3d.managerOpened);
		Assert.False(mark.activeSelf);

		// With another app channel, returning from extras hides the user button.
		globalData.app_channel = "other";
		Click("ExtrasButton");
		Click("ExtrasBack");
		Assert.False(Shown("wyuser"));
	}

	[Fact]
	public void LabelsShowTheVersionAndNumberId()
	{
		Boot();
		Assert.Equal("ver 1.0", Text("GameVersion"));
		// The id label shows the numeric id the server gave this account.
		Assert.Equal("id:" + server.numids[globalData.aid], Text("UserNumId"));
	}
}
