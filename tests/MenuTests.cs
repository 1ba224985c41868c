/*
 * Drives the title-screen menus and the stage scene through Host, then asserts on UI objects,
 * PlayerPrefs, static game state and the AudioSource.played log. Most tests call Boot first and
 * then act through Click, Host.Click or Scenes.Tap and Drag. Click settles the host before
 * returning. Host.Run and Host.Frame advance time where the code under test is timed. A few tests
 * call the SceneMeta rules directly without booting.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Uses Find rather than GameObject.Find, so the popup can be reached even while it is hidden.
	/// </summary>
	static PopupExtras Popup()
	{
		return Find("PopupExtras").GetComponent<PopupExtras>();
	}

	[Fact]
	public void PopupShowsEachKindAsksToExitOnAClickAndCloses()
	{
		Boot();
		PopupExtras popup = Popup();
		// Opening reset data shows button group 0 and plays the category sound.
		Click("To_resetData");
		Assert.Equal("重置数据", popup.header.text);
		Assert.True(popup.buttonGroups[0].activeSelf);
		Assert.Contains("category", AudioSource.played);
		// A click on the popup's own object turns it into the exit prompt, with a new header and
		// group 0 hidden.
		Click("PopupExtras");
		Assert.Equal("退出游戏", popup.header.text);
		Assert.False(popup.buttonGroups[0].activeSelf);
		// The close button in group 3 hides the whole popup and plays the unequip sound.
		Host.Click(popup.buttonGroups[3].transform.Find("Close").gameObject);
		Assert.False(popup.gameObject.activeSelf);
		Assert.Contains("unequip", AudioSource.played);

		// For every Show value, exactly one of groups 0 to 6 is active: the one whose index is
		// (int)kind.
		foreach(PopupExtras.Show kind in Enum.GetValues(typeof(PopupExtras.Show)))
		{
			popup.ShowOn(kind, "head", "desc");
			Assert.Equal(new[] { (int)kind }, Enumerable.Range(0, 7).Where(i => popup.buttonGroups[i].activeSelf));
			// Only serverData and showMessage show the header and description passed to ShowOn.
			// For every other kind, at least one of the two differs.
			bool given = kind == PopupExtras.Show.serverData || kind == PopupExtras.Show.showMessage;
			Assert.Equal(given, popup.header.text == "head" && popup.description.text == "desc");
		}
	}

	[Fact]
	public void ResetDataClearsProgressAndSavesButKeepsTheAccount()
	{
		Boot();
		// Sets coins, souls, a powerup stock, the doubler and five completed stages so the reset
		// has something to clear.
		Persistent.aid = "100001";
		SceneMeta.QAComplete(5);
		Game.shekels = globalData.Encryptnum(300);
		Game.evilness = globalData.Encryptnum(4);
		PowerupStocks.stocks[0] = 2;
		Game.shekelPickupDoubler = true;
		Click("To_resetData");
		Click("ResetDataButton");
		Assert.Equal(0, SceneMeta.countCrowned);
		Assert.Equal(0, globalData.Decryptionnum(Game.shekels) + globalData.Decryptionnum(Game.evilness));
		Assert.Equal(new[] { 0, 0, 0 }, PowerupStocks.stocks);
		Assert.False(Game.shekelPickupDoubler);

		// Both the account id and a completed flag are changed after the reset. The load must
		// therefore restore the saved aid "100001" and overwrite the completed flag with the
		// cleared progress.
		Persistent.aid = "none";
		SceneMeta.completed[0] = true;
		Persistent.Load(false, 0, 0, 0, 0);
		Assert.Equal("100001", Persistent.aid);
		Assert.Equal(0, SceneMeta.countCompleted);
	}

	[Fact]
	public void UnlockStagesHackOpensEveryStageAndSavesIt()
	{
		Boot();
		// Built by hand with that name, so the test does not depend on a scene object.
		GameObject hax = new GameObject("UnlockStagesHAX");
		hax.AddComponent<UnlockStagesHAX>();
		Host.Click(hax);
		Assert.All(Enumerable.Range(0, 4), c => Assert.False(SceneMeta.ChapterLocked(c)));
		Assert.All(Enumerable.Range(0, 60), s => Assert.False(SceneMeta.StageLocked(s)));
		Assert.Contains("win", AudioSource.played);
		// Clearing the flag and then loading shows that the unlock was written to the save, not
		// only set in memory.
		IAP.hasUnlockStages = false;
		Persistent.Load(false, 0, 0, 0, 0);
		Assert.True(IAP.hasUnlockStages);
	}

	[Fact]
	public void ExitButtonExitsTheSdkAndQuits()
	{
		Boot();
		Popup().ShowOn(PopupExtras.Show.exitGame);
		Click("ExitButton");
		Assert.True(BrivoRix.Unity3d.SdkU3d.exited);
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void TogglesFlipTheirPrefSpriteAndAudio()
	{
		// Sound is set off before Boot, so the title intro must not play. Music has no pref yet
		// and is expected to start at 1.
		PlayerPrefs.SetInt("sound", 0);
		Boot();
		UISprite music = Find("musicToggle").GetComponent<UISprite>();
		UISprite sound = Find("soundToggle").GetComponent<UISprite>();
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.Equal("music_on", music.spriteName);
		Assert.Equal("sound_off", sound.spriteName);
		Assert.DoesNotContain("titleScreenIntro", AudioSource.played);

		Click("soundToggle");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.Equal("sound_on", sound.spriteName);
		Assert.Contains("category", AudioSource.played);

		Click("musicToggle");
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		Assert.Equal("music_off", music.spriteName);
		Click("musicToggle");
		// Counts menuMusic starts after Boot plus one off and on cycle of the music toggle: two in
		// total.
		Assert.Equal(2, AudioSource.played.Count(c => c == "menuMusic"));
	}

	[Fact]
	public void CreditsOpenAndClose()
	{
		Boot();
		Click("CreditsButton");
		Assert.True(Find("Credits").activeSelf);
		Assert.Contains("category", AudioSource.played);
		Click("CreditsClose");
		Assert.False(Find("Credits").activeSelf);
	}

	[Fact]
	public void ChallengeAndLeaderboardButtonsPlayASound()
	{
		Boot();
		Click("ChallengeButton");
		Click("LeaderboardButton");
		Assert.Equal(2, AudioSource.played.Count(c => c == "category"));
	}

	[Fact]
	public void BackAndMenuKeysReachTheFirstShownReceiver()
	{
		Boot();
		// The Menu key opens the tint overlay and does not reach the SDK user button.
		Host.PressKey(KeyCode.Menu);
		Host.Frame();
		Assert.True(Find("tint").activeSelf);
		Assert.False(Find("wyuser").activeSelf);

		// With the reset popup open, Escape goes to the popup, which switches to group 3, and
		// wyuser is still skipped.
		Click("To_resetData");
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.True(Popup().buttonGroups[3].activeSelf);
		Assert.False(Find("wyuser").activeSelf);

		// Once the popup is hidden, the next Escape falls through to wyuser.
		Popup().gameObject.SetActive(false);
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.True(Find("wyuser").activeSelf);
	}

	[Fact]
	public void ButtonsSinkWhilePressedAndRiseOnReleaseOrDragOff()
	{
		Boot();
		GameObject b = Find("CreditsButton");
		// The button is placed at (1000,1000) so the touch positions below can be on it or far
		// away from it.
		b.transform.position = new Vector3(1000, 1000);
		b.SendMessage("OnPress", true);
		Assert.Equal(0.8f, b.transform.localScale.x, 3);
		// The collider grows from 100 to 125, which is 100 / 0.8, so its on-screen hit area stays
		// the same while the art shrinks.
		Assert.Equal(125f, b.GetComponent<BoxCollider>().size.x, 3);
		UICamera.lastTouchPosition = new Vector2(1000, 1000);
		b.SendMessage("OnDrag");
		Assert.Equal(0.8f, b.transform.localScale.x, 3);
		// A drag to (5000,5000) leaves the button, so scale and collider go back to 1 and 100.
		UICamera.lastTouchPosition = new Vector2(5000, 5000);
		b.SendMessage("OnDrag");
		Assert.Equal(1f, b.transform.localScale.x);
		Assert.Equal(100f, b.GetComponent<BoxCollider>().size.x);

		b.SendMessage("OnPress", true);
		b.SendMessage("OnPress", false);
		Assert.Equal(1f, b.transform.localScale.x);
		// After SetActive(false) on the ButtonDown component, presses no longer sink the button.
		b.GetComponent<ButtonDown>().SetActive(false);
		b.SendMessage("OnPress", true);
		Assert.Equal(1f, b.transform.localScale.x);

		GameObject routed = new GameObject("routed");
		// Kept inactive while routeTo is set, so the component sees the target when the object is
		// activated.
		routed.SetActive(false);
		routed.AddComponent<BoxCollider>();
		Transform art = new GameObject("art").transform;
		routed.AddComponent<ButtonDown>().routeTo = art;
		routed.SetActive(true);
		// The sink goes to the routed art transform, and the pressed object itself keeps scale 1.
		routed.SendMessage("OnPress", true);
		Assert.Equal(0.8f, art.localScale.x, 3);
		Assert.Equal(1f, routed.transform.localScale.x);
		routed.SendMessage("OnPress", false);
		Assert.Equal(1f, art.localScale.x);
	}

	[Fact]
	public void APressOnTheTutorialTakesTheUILockUntilTouchesEnd()
	{
		Boot();
		Host.LoadScene("Game");
		Host.Frame();
		// A press on the tutorial dismisser takes the in-game UI lock at once.
		Find("DialogueDismisser").SendMessage("OnPress", true);
		Assert.Equal(GUILock.ingameUI, Control.guiLock);
		// The next frame, with no touch held, releases the lock to none.
		Host.Frame();
		Assert.Equal(GUILock.none, Control.guiLock);
	}

	[Fact]
	public void TapsChangeChapterWithinRangeAndTheMiddleOpensASettledFreeOne()
	{
		// Boot opens chapter select directly, starting at stage 0.
		TitleScreen.toChapterSelectImmediate = 0;
		Boot();
		GameObject stages = Find("StageSelectGroup");
		// The screen is 1136 wide. x 100 is the left side, x 900 the right side, and x 568 the
		// middle. A left tap on chapter 0 stays at 0.
		Scenes.Tap(100, 320);
		Assert.Equal(0, ChapterSelect.chapter);
		// A right tap moves to chapter 1 and then runs half a second so the scroll settles.
		Scenes.Tap(900, 320);
		Host.Run(0.5f);
		Assert.Equal(1, ChapterSelect.chapter);
		// Chapter 1 is still locked, so a middle tap does not open the stage list.
		Scenes.Tap(568, 320);
		Assert.False(stages.activeSelf);
		// Three more right taps from chapter 1 would reach 4, but the chapter stops at 3.
		for(int i = 0; i < 3; i++) Scenes.Tap(900, 320);
		Assert.Equal(3, ChapterSelect.chapter);
		for(int i = 0; i < 3; i++) Scenes.Tap(100, 320);
		// This middle tap comes right after scrolling back to 0, before the scroll settles, so
		// nothing opens even though chapter 0 is free.
		Scenes.Tap(568, 320);
		Assert.Equal(0, ChapterSelect.chapter);
		Assert.False(stages.activeSelf);
		Host.Run(1);

		// An 80-pixel drag that starts in the middle is not treated as a tap.
		Scenes.Drag(568, 320, 648, 320);
		Assert.False(stages.activeSelf);

		Scenes.Tap(568, 320);
		Assert.True(stages.activeSelf);
		// With the stage list open, a left tap leaves the chapter at 0.
		Scenes.Tap(100, 320);
		Assert.Equal(0, ChapterSelect.chapter);
	}

	[Fact]
	public void StageSelectShowsIconsOneByOneAndLoadsAFreeStage()
	{
		// Stage 0 completed and crowned makes stage 1 free and gives one crown toward expert
		// stages.
		SceneMeta.completed[0] = true;
		SceneMeta.crowned[0] = true;
		TitleScreen.toChapterSelectImmediate = 0;
		Boot();
		Scenes.Tap(568, 320);
		Transform stages = Find("StageSelectGroup").transform;
		// Chapter 0 has one icon per stage: 15 in all.
		Assert.Equal(15, stages.childCount);
		// After 0.1 s some icons but not all have appeared. After 1 more second, all 15 are shown.
		Host.Run(0.1f);
		int shown = Enumerable.Range(0, 15).Count(i => stages.GetChild(i).gameObject.activeSelf);
		Assert.InRange(shown, 1, 14);
		Host.Run(1);
		Assert.All(Enumerable.Range(0, 15), i => Assert.True(stages.GetChild(i).gameObject.activeSelf));

		// The completed stage shows the chapter-1 backing, the big crown, its 1-based number and
		// the completed mark.
		StageIcon done = stages.GetChild(0).GetComponent<StageIcon>();
		Assert.Equal("levelselect_lvlbutton_chapter1", done.backing.spriteName);
		Assert.True(done.crownBig.enabled);
		Assert.Equal("1", done.numberLabel.text);
		Assert.True(done.completed.activeSelf);
		StageIcon free = stages.GetChild(1).GetComponent<StageIcon>();
		Assert.False(free.crownBig.enabled);
		Assert.False(free.completed.activeSelf);
		StageIcon locked = stages.GetChild(2).GetComponent<StageIcon>();
		Assert.Equal("levelselect_lvlbutton_locked", locked.backing.spriteName);
		Assert.False(locked.numberLabel.enabled);
		Assert.False(locked.completed.activeSelf);
		Assert.Null(locked.transform.GetChild(0).GetComponent<AnimationIntroToLoop>());
		// Icon 12 is an expert stage. With one crown it stays locked and shows the 15 crowns it
		// needs.
		StageIcon expert = stages.GetChild(12).GetComponent<StageIcon>();
		Assert.Equal("levelselect_lvlbutton_masterlevel_locked", expert.backing.spriteName);
		Assert.Equal("15x", expert.crownsNeededLabel.text);

		// Clicking a locked icon keeps chapter select and plays no stage sound.
		Host.Click(locked.gameObject);
		Host.Run(1);
		Assert.Equal(TitleScreen.State.chapterSelect, Find("TitleScreen").GetComponent<TitleScreen>().state);
		Assert.DoesNotContain("selectStage", AudioSource.played);
		// Back hides the list and removes all its icons. Opening it again rebuilds them.
		Click("StageSelectBack");
		Assert.False(stages.gameObject.activeSelf);
		Assert.Equal(0, stages.childCount);

		Scenes.Tap(568, 320);
		Host.Run(1);
		// Clicking the free icon 1 loads the Game scene with Game.stage 1.
		Host.Click(stages.GetChild(1).gameObject);
		Host.Settle();
		Assert.Contains("selectStage", AudioSource.played);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(1, Game.stage);
	}

	[Fact]
	public void BeachChapterAndOpenExpertStagesShowTheirBacking()
	{
		// Every stage is unlocked, and Boot starts chapter select at stage 45.
		IAP.hasUnlockStages = true;
		TitleScreen.toChapterSelectImmediate = 45;
		Boot();
		Scenes.Tap(568, 320);
		Transform stages = Find("StageSelectGroup").transform;
		Assert.Equal("levelselect_lvlbutton_beachchapter", stages.GetChild(0).GetComponent<StageIcon>().backing.spriteName);
		// With every stage unlocked, the last expert icon uses the open backing and hides its
		// crowns-needed label.
		StageIcon expert = stages.GetChild(14).GetComponent<StageIcon>();
		Assert.Equal("levelselect_lvlbutton_masterlevel", expert.backing.spriteName);
		Assert.False(expert.crownsNeededLabel.enabled);
	}

	[Fact]
	public void StageSceneSpawnsAndSwapsInBackupControllers()
	{
		Boot();
		Host.LoadScene("Game");
		Host.Frame();
		SceneMeta meta = Find("SceneMeta").GetComponent<SceneMeta>();
		// The inactive imp is used only as a template. BeginSpawning places an active clone named
		// "imp(Clone)".
		GameObject imp = new GameObject("imp");
		imp.SetActive(false);
		meta.spawnControllers[5].spawns = new[] { imp };
		// Beginning a spawn activates controller 5, and finishing it deactivates it again.
		meta.BeginSpawning(5);
		Assert.True(meta.GetActiveController(5).gameObject.activeSelf);
		Assert.True(GameObject.Find("imp(Clone)"));
		meta.FinishSpawning(5);
		Assert.False(meta.spawnControllers[5].gameObject.activeSelf);

		// SetToBackup(0) puts a new controller in slot 68. After a frame, the old one is destroyed
		// and tests false.
		SpawnController old = meta.spawnControllers[68];
		meta.SetToBackup(0);
		Host.Frame();
		Assert.False(old);
		Assert.True(meta.spawnControllers[68]);
		// The slot holds a copy, not the backup object itself, so the backup can be used again on
		// the second call.
		Assert.NotSame(meta.spawnControllerBackups[0], meta.spawnControllers[68]);
		meta.SetToBackup(0);
		Host.Frame();
		Assert.True(meta.spawnControllers[68]);

		// Stage 29's floor range and scream count are expected to be 5, 9 and 350.
		Assert.Equal(new[] { 5, 9, 350 }, new[] { meta.GetFloorStart(29), meta.GetFloorEnd(29), meta.GetScreams(29) });
	}

	[Fact]
	public void SceneNamesCrownCountsAndExpertUnlocks()
	{
		Assert.Equal("Scene_B3", SceneMeta.GetSceneName(5));
		// Fifty calls for stage 62 must yield exactly two distinct names, so the choice between
		// them varies.
		string[] variants = Enumerable.Range(0, 50).Select(i => SceneMeta.GetSceneName(62)).Distinct().OrderBy(s => s).ToArray();
		Assert.Equal(new[] { "Scene_D3b", "Scene_E2b" }, variants);

		// QAComplete(15) crowns the first 15 stages, and expert unlock reports true. With 18
		// crowns it reports false.
		SceneMeta.QAComplete(15);
		Assert.True(SceneMeta.ExpertLevelUnlocked());
		SceneMeta.QAComplete(18);
		Assert.False(SceneMeta.ExpertLevelUnlocked());
		// With 18 crowns, chapter 0 holds 15 of them and chapter 1 holds the remaining 3.
		Assert.Equal(15, SceneMeta.CrownsInChapter(0));
		Assert.Equal(3, SceneMeta.CrownsInChapter(1));
		SceneMeta.CompleteAll();
		Assert.Equal(60, SceneMeta.countCompleted);
		Assert.Equal(15, SceneMeta.CrownsInChapter(3));
	}

	[Fact]
	public void RandomSceneLoadsANumberedDemo()
	{
		// Registering scene_demo1 lets RandomScene, with one demo scene, load it within one frame.
		Host.RegisterScene("scene_demo1", () => new GameObject("demo"));
		new GameObject("RandomScene").AddComponent<RandomScene>().numDemoScenes = 1;
		Host.Frame();
		Assert.Equal("scene_demo1", Application.loadedLevelName);
		Assert.True(GameObject.Find("demo"));
	}
}
