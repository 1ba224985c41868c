/*
 * Checks game rules through static calls without loading a scene. It covers stage and chapter
 * locks, expert crown thresholds, progress serialization, quad UVs and meshes, server reply
 * parsing, encoded numbers, save, load and reset, and purchase grants. Each test starts from the
 * state GameTest restores, so flags set here are gone in the next test.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
	[Fact]
	public void StageLocksFollowCompletionAndCrowns()
	{
		// With no progress, only stage 0 is open, and chapter 1 is locked.
		Assert.False(SceneMeta.StageLocked(0));
		Assert.True(SceneMeta.StageLocked(1));
		Assert.True(SceneMeta.ChapterLocked(1));
		// Completing stage 0 opens stage 1 and also stage 15, the first stage of chapter 1.
		SceneMeta.completed[0] = true;
		Assert.False(SceneMeta.StageLocked(1));
		Assert.False(SceneMeta.StageLocked(15));

		Assert.False(SceneMeta.IsExpert(11));
		// Stage 12 is the first expert stage. The crowns needed rise from 15 at stage 12 to 26 at
		// stage 28 and 33 at stage 55.
		Assert.True(SceneMeta.IsExpert(12));
		Assert.Equal(15, SceneMeta.CrownsNeededForExpertLevel(12));
		Assert.Equal(26, SceneMeta.CrownsNeededForExpertLevel(28));
		Assert.Equal(33, SceneMeta.CrownsNeededForExpertLevel(55));
		// 25 crowns keep stage 28 locked, and the 26th opens it.
		for(int i = 0; i < 25; i++) SceneMeta.crowned[i] = true;
		Assert.True(SceneMeta.StageLocked(28));
		SceneMeta.crowned[25] = true;
		Assert.False(SceneMeta.StageLocked(28));
		Assert.True(SceneMeta.IsEndOfChapter(26));
		// Completing stage 54 does not open expert stage 55, which still needs 33 crowns.
		SceneMeta.completed[54] = true;
		Assert.True(SceneMeta.StageLocked(55));

		Assert.False(SceneMeta.ChapterLocked(1));
		SceneMeta.ResetData();
		// After a reset, the unlock-stages purchase alone opens every chapter and stage.
		IAP.hasUnlockStages = true;
		Assert.False(SceneMeta.ChapterLocked(2));
		Assert.False(SceneMeta.StageLocked(59));
	}

	[Fact]
	public void ProgressReadsWhatWasWrittenAndQACompleteSetsTheFirstStages()
	{
		// QAComplete(n) completes and crowns the first n stages. Calls with 0 or 61 leave the
		// count at 5.
		SceneMeta.QAComplete(5);
		Assert.Equal(5, SceneMeta.countCompleted);
		Assert.Equal(5, SceneMeta.countCrowned);
		SceneMeta.QAComplete(0);
		SceneMeta.QAComplete(61);
		Assert.Equal(5, SceneMeta.countCompleted);

		MemoryStream full = new MemoryStream();
		SceneMeta.Write(new BinaryWriter(full));
		// 120 bytes, one byte per bool, for 60 completed and 60 crowned flags.
		Assert.Equal(120, full.Length);
		SceneMeta.ResetData();
		full.Position = 0;
		SceneMeta.Read(new BinaryReader(full));
		Assert.True(SceneMeta.crowned[4]);
		Assert.False(SceneMeta.completed[5]);

		MemoryStream shortRun = new MemoryStream();
		BinaryWriter w = new BinaryWriter(shortRun);
		// 90 bools with only byte 44 true.
		for(int i = 0; i < 90; i++) w.Write(i == 44);
		SceneMeta.completed[50] = true;
		shortRun.Position = 0;
		// With 15, the read takes 90 bytes: 45 completed flags, then 45 crowned flags. Byte 44
		// lands in completed[44], crowned[44] comes from byte 89, and completed[50] keeps its
		// earlier value.
		SceneMeta.Read(new BinaryReader(shortRun), 15);
		Assert.True(SceneMeta.completed[44]);
		Assert.False(SceneMeta.crowned[44]);
		Assert.True(SceneMeta.completed[50]);
		Assert.Equal(90, shortRun.Position);
	}

	[Fact]
	public void QuadsTakeTheirColouredSlotsAndBuildMeshes()
	{
		Quads.Initialize();
		Quad purple = Quads.GetQuad(QuadID.wall, Colors.purple);
		Quad expected = new Quad();
		// The expected UVs come from the atlas sprite for the purple wall, so each colour has its
		// own slot.
		Atlases.InjectUVs(ref expected, "CDB_wall_1_purple");
		Assert.Equal(expected.uvll, purple.uvll);
		Assert.Equal(expected.uvur, purple.uvur);
		Assert.NotEqual(Quads.GetQuad(QuadID.wall, Colors.blue).uvll, purple.uvll);
		Assert.Equal(new Vector3(-0.4f, -2.680851f), Quads.GetQuad(QuadID.solidWallVertical).pll);

		// Shift returns a new quad. The left edge x moves from -1.5 to -1, and purple keeps -1.5.
		Quad shifted = Quads.Shift(purple, 0.5f, -0.25f);
		Assert.Equal(-1f, shifted.pll.x);
		Assert.Equal(-1f, shifted.pul.x);
		Assert.Equal(1.25f, shifted.pur.x);
		Assert.Equal(purple.uvur, shifted.uvur);
		Assert.Equal(-1.5f, purple.pll.x);

		// Each quad gives 4 vertices moved by its position and two triangles, 0,1,2 and 2,3,0.
		Mesh one = Quads.MakeMesh(purple, new Vector3(1, 0, 0));
		Assert.Equal(purple.pul + new Vector3(1, 0, 0), one.vertices[1]);
		Assert.Equal(new[] { 0, 1, 2, 2, 3, 0 }, one.triangles);
		Assert.Equal(purple.uvlr, one.uv[3]);
		// The second quad's indices start at 4, and its vertices use its own offset of (0,2,0).
		Mesh two = Quads.MakeMesh(purple, shifted, Vector3.zero, new Vector3(0, 2, 0));
		Assert.Equal(new[] { 0, 1, 2, 2, 3, 0, 4, 5, 6, 6, 7, 4 }, two.triangles);
		Assert.Equal(shifted.plr + new Vector3(0, 2, 0), two.vertices[7]);
	}

	[Fact]
	public void ServerAnswersParseAndNumbersRoundTrip()
	{
		// Extra whitespace between pairs is allowed, and the number 0 comes back as the string
		// "0".
		Hashtable t = globalData.strToTable("{\"s\":0,\n\t\"d\":\"eyJhaWQiOjF9\",\"u\":\"http://x\"}");
		Assert.Equal("0", t["s"]);
		Assert.Equal("eyJhaWQiOjF9", t["d"]);
		Assert.Equal("http://x", t["u"]);
		// Decryptionnum undoes Encryptnum for zero, positive and negative values. 1000 is not
		// stored as plain 1000.
		foreach(int n in new[] { 0, 7, 123456, -5 })
		{
			Assert.Equal(n, globalData.Decryptionnum(globalData.Encryptnum(n)));
		}
		Assert.NotEqual(1000, globalData.Encryptnum(1000));
	}

	[Fact]
	public void SaveLoadsBackAndResetKeepsTheAccount()
	{
		Persistent.aid = "100001";
		Game.shekels = globalData.Encryptnum(1500);
		Game.evilness = globalData.Encryptnum(7);
		PowerupStocks.stocks[1] = 3;
		Game.shekelPickupDoubler = true;
		IAP.hasUnlockStages = true;
		SceneMeta.QAComplete(3);
		// The save covers aid, coins, souls, stocks, the doubler, the unlock flag and crowns.
		Persistent.Save();

		Persistent.aid = "none";
		Game.shekels = globalData.Encryptnum(0);
		PowerupStocks.stocks[1] = 0;
		Game.shekelPickupDoubler = false;
		IAP.hasUnlockStages = false;
		SceneMeta.ResetData();
		Persistent.Load(false, 0, 0, 0, 0);
		Assert.Equal("100001", Persistent.aid);
		Assert.Equal(1500, globalData.Decryptionnum(Game.shekels));
		Assert.Equal(7, globalData.Decryptionnum(Game.evilness));
		Assert.Equal(3, PowerupStocks.stocks[1]);
		Assert.True(Game.shekelPickupDoubler);
		Assert.True(IAP.hasUnlockStages);
		Assert.Equal(3, SceneMeta.countCrowned);

		// Reset clears progress and purchases but keeps the account id in the save.
		Persistent.ResetData();
		Persistent.Load(false, 0, 0, 0, 0);
		Assert.Equal("100001", Persistent.aid);
		Assert.Equal(0, globalData.Decryptionnum(Game.shekels));
		Assert.Equal(0, PowerupStocks.stocks[1]);
		Assert.Equal(0, SceneMeta.countCompleted);
	}

	[Fact]
	public void PurchasesGrantWhatEachPackNames()
	{
		// The store product id is mapped to its short item id before the grant: 11000 coins and 5
		// souls.
		IAP.ApplyPurchase(IAP.GetItemIDForProductId("com.zenvalor.xegb.iappack3"), false);
		Assert.Equal(11000, globalData.Decryptionnum(Game.shekels));
		Assert.Equal(5, globalData.Decryptionnum(Game.evilness));
		// iappack11 adds 3000 coins and 2 of each of the three powerups.
		IAP.ApplyPurchase("iappack11", false);
		Assert.Equal(14000, globalData.Decryptionnum(Game.shekels));
		Assert.Equal(new[] { 2, 2, 2 }, PowerupStocks.stocks);
		IAP.ApplyPurchase("iappack8", false);
		Assert.Equal(3, PowerupStocks.stocks[2]);
		// The _repay item id grants one level skip.
		IAP.ApplyPurchase("iappack6_repay", false);
		Assert.Equal(1, IAP.skipLevels);
		IAP.ApplyPurchase("iapdoubler", false);
		Assert.True(Game.shekelPickupDoubler);
		IAP.ApplyPurchase("iapunlockstages", false);
		// Reloading shows the unlock and the coin total were both saved by the purchases.
		Persistent.Load(false, 0, 0, 0, 0);
		Assert.True(IAP.hasUnlockStages);
		Assert.Equal(14000, globalData.Decryptionnum(Game.shekels));
	}
}
