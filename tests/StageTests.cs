/*
 * Drives the game scene through the shared test host (Boot, Host.Frame, Host.Run, Find, Click) and
 * checks what the player sees. The checks cover the HUD counters, the can-afford marks, the front
 * door, the tutorial dialogue, scene helpers, the quad atlas, per-resolution assets and GUI
 * scaling. Most tests start with Enter, which needs the title screen to load the Game scene within
 * 300 frames.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StageTests : GameTest
{
	// Enters a stage as the player does: from the title through the wipe and the loading screen.
	void Enter(int stage)
	{
		Boot();
		Find("TitleScreen").GetComponent<TitleScreen>().ToScene(stage);
		// The loop stops after 300 frames or as soon as Game is loaded, and the assertion that
		// follows makes a stalled load fail instead of hang.
		for(int i = 0; i < 300 && Application.loadedLevelName != "Game"; i++) Host.Frame();
		Assert.Equal("Game", Application.loadedLevelName);
	}

	/// <summary>
	/// Reports whether the notifier is drawn by reading the enabled flag of the UISprite on that
	/// object.
	/// </summary>
	static bool Shown(string notifier)
	{
		return Find(notifier).GetComponent<UISprite>().enabled;
	}

	[Fact]
	public void CountersShowTheCountsAndBumpOnlyWhenTheyRise()
	{
		Enter(0);
		// Shekels and evilness are written through globalData.Encryptnum, while screams is a plain
		// integer.
		Game.shekels = globalData.Encryptnum(200);
		Animation bump = Find("shekelCounter").transform.Find("bump").GetComponent<Animation>();
		Host.Frame();
		Assert.Equal("200", Text("shekelCounter"));
		// The first frame that shows 200 must not start the bump.
		Assert.False(bump.isPlaying);

		Game.shekels = globalData.Encryptnum(300);
		Game.evilness = globalData.Encryptnum(7);
		Game.screams = 4;
		Host.Frame();
		Assert.Equal("300", Text("shekelCounter"));
		Assert.Equal("7", Text("evilnessCounter"));
		Assert.Equal("4", Text("screamCounter"));
		// A rise from 200 to 300 must play the clip named bump.
		Assert.True(bump.IsPlaying("bump"));

		// Running one second first lets the earlier bump end, so the drop to 100 proves that a
		// fall starts no new bump.
		Host.Run(1);
		Game.shekels = globalData.Encryptnum(100);
		Host.Frame();
		Assert.Equal("100", Text("shekelCounter"));
		Assert.False(bump.isPlaying);
	}

	[Fact]
	public void CanAffordMarksFollowShelfUpgradeAndCategory()
	{
		Enter(0);
		// The slot is moved so the test can later check that the shelf mark is placed at the
		// slot's position.
		Find("upgradeSlot").transform.position = new Vector3(1, 2, 0);
		// One shekel below upgradeCost hides the shelf and upgrade marks, but the category mark
		// still shows.
		Game.shekels = globalData.Encryptnum(TrapShelf.upgradeCost - 1);
		Host.Frame();
		Assert.False(Shown("CanAfford_upgradeTrapShelf"));
		Assert.False(Shown("CanAfford_upgrade"));
		Assert.True(Shown("CanAfford_category"));

		Game.shekels = globalData.Encryptnum(TrapShelf.upgradeCost);
		// The focused trap is marked purchased, so the upgrade mark can show once the shekels
		// reach upgradeCost.
		TrapMeta spikes = TrapMeta.Get(Scroller.focused);
		spikes.purchased = true;
		Host.Frame();
		Assert.True(Shown("CanAfford_upgradeTrapShelf"));
		Assert.Equal(new Vector3(1, 2, 0), Find("CanAfford_upgradeTrapShelf").transform.position);
		Assert.True(Shown("CanAfford_upgrade"));

		// With level equal to the number of upgrade costs the trap is at its top level, and at 100
		// shekels both the upgrade and category marks must be hidden.
		spikes.level = spikes.upgradeCosts.Length;
		Game.shekels = globalData.Encryptnum(100);
		Host.Frame();
		Assert.False(Shown("CanAfford_upgrade"));
		Assert.False(Shown("CanAfford_category"));

		GameObject shelfMark = Find("CanAfford_upgradeTrapShelf");
		// Disabling the slot and then toggling the mark must lead the mark to drop its
		// CanAffordNotifier within one frame.
		Find("upgradeSlot").SetActive(false);
		shelfMark.SetActive(false);
		shelfMark.SetActive(true);
		Host.Frame();
		Assert.Null(shelfMark.GetComponent<CanAffordNotifier>());
	}

	[Fact]
	public void CanAffordMarksAreGoneInTheSecondTutorial()
	{
		// Stage 1 must not have either can-afford mark in the scene.
		Enter(1);
		Host.Frame();
		Assert.Null(Find("CanAfford_category"));
		Assert.Null(Find("CanAfford_upgrade"));
	}

	[Fact]
	public void FrontDoorJostlesThenFliesOffAndIsGone()
	{
		Enter(0);
		GameObject door = Find("FrontDoor");
		Attackable attackable = door.GetComponent<Attackable>();
		// Three hits of 40 are made: the first jostles the door and rattles it, and the second
		// must add no rattle once doorRattle is cleared.
		attackable.Hit(40, null);
		Assert.True(Find("doorArt").GetComponent<Animation>().IsPlaying("frontDoorJostle"));
		Assert.Contains("doorRattle", AudioSource.played);
		door.GetComponent<FrontDoor>().doorRattle = null;
		attackable.Hit(40, null);
		Assert.Single(AudioSource.played, "doorRattle");
		Assert.False(FrontDoor.destroyed);

		// The third hit destroys the door, plays the explosion and dust, unparents the wood and
		// moves the door to z -5.
		attackable.Hit(40, null);
		Assert.True(FrontDoor.destroyed);
		Assert.Contains("doorExplode", AudioSource.played);
		Assert.True(Find("dust").GetComponent<ParticleSystem>().isPlaying);
		Assert.Null(Find("wood").transform.parent);
		Assert.Equal(-5f, door.transform.position.z);
		// The door object must still exist 2 seconds later and be gone 3 seconds after that.
		Host.Run(2);
		Assert.True(door);
		Host.Run(3);
		Assert.False(door);
		Assert.Null(Find("FrontDoor"));
	}

	[Fact]
	public void TappingTheDialogueMovesTheTutorialOn()
	{
		Enter(0);
		Click("DialogueDismisser");
		Assert.False(Find("dialogue0").activeSelf);
		Assert.True(Find("dialogue1").activeSelf);
	}

	[Fact]
	public void SceneHelpersEnableLineUpAndDisableWhenTheirAnimationEnds()
	{
		Enter(0);
		// These are checked before any frame has run.
		Assert.Null(Find("NewsButton"));
		Assert.Equal(-3f, Find("newsLeft").transform.position.y);
		Assert.Equal(-3f, Find("newsRight").transform.position.y);
		Host.Frame();
		Assert.True(Find("hudButtons").activeSelf);
		Assert.True(Find("stageBanner").activeSelf);
		Assert.True(Find("fadeCover").activeSelf);
		// After 0.6 seconds the banner and cover must be off and the fade-in on.
		Host.Run(0.6f);
		Assert.False(Find("stageBanner").activeSelf);
		Assert.True(Find("fadeIn").activeSelf);
		Assert.False(Find("fadeCover").activeSelf);

		Host.LoadScene("Game");
		// enabledAtStart is cleared before the first frame of the reloaded scene; if set later,
		// hudButtons would already be on.
		Find("Enabler").GetComponent<Enabler>().enabledAtStart = false;
		Host.Frame();
		Assert.False(Find("hudButtons").activeSelf);
	}

	[Fact]
	public void QuadsFillEverySlotFromTheAtlasData()
	{
		// Ids 0 to 4 are read only with color -1, and ids 5 to 13 with each color from 0 to
		// numColors - 1.
		Quads.Initialize();
		HashSet<Vector2> corners = new HashSet<Vector2>();
		for(int id = 0; id < 14; id++)
		{
			for(int c = id < 5 ? -1 : 0; c < (id < 5 ? 0 : Quads.numColors); c++)
			{
				Quad q = Quads.GetQuad((QuadID)id, (Colors)c);
				Assert.NotEqual(q.pll, q.pur);
				if(!q.uvDefined) continue;
				Assert.True(q.uvur.x > q.uvll.x && q.uvur.y > q.uvll.y);
				// HashSet.Add returns false on a repeat, so each defined lower-left UV corner must
				// be unique, and 47 must be found in all.
				Assert.True(corners.Add(q.uvll));
			}
		}
		Assert.Equal(47, corners.Count);
		Assert.DoesNotContain(Host.log, l => l.Contains("Atlas"));
	}

	[Fact]
	public void ResolutionPicksTextureAtlasAndFontsByScreen()
	{
		Boot();
		(int w, int h, string texture, string size, float hud)[] screens = {
			(320, 480, "background", "1x", 1), (1136, 640, "background-2x", "2x", 1.125f), (2048, 1536, "background-4x", "4x", 1) };
		foreach((int w, int h, string texture, string size, float hud) s in screens)
		{
			// The screen size is set before the scene loads. For example, 1136 by 640 must give
			// background-2x, the 2x atlas and font, and a HUD scale of 1.125.
			Host.SetScreen(s.w, s.h);
			Host.LoadScene("Game");
			Host.Frame();
			Renderer bg = Find("background").GetComponent<Renderer>();
			Assert.Equal(s.texture, bg.sharedMaterial.mainTexture.name);
			Assert.Equal(s.texture, bg.material.mainTexture.name);
			// The ResolutionAdjust must be gone from the background after the frame.
			Assert.Null(bg.GetComponent<ResolutionAdjust>());
			Assert.Equal("GUIAtlas" + s.size, Find("atlasDummy").GetComponent<UIAtlas>().replacement.name);
			Assert.Equal("GUIFont" + s.size, Find("fontDummy").GetComponent<UIFont>().replacement.name);
			Assert.Equal(s.hud, Find("hud").transform.localScale.x);
		}
	}

	/// <summary>
	/// The object is built inactive, so the adjuster does nothing until a test activates it.
	/// </summary>
	static GUIScaleAdjust ScaleAdjust(Transform item)
	{
		GameObject g = new GameObject("scaleAdjust");
		g.SetActive(false);
		GUIScaleAdjust s = g.AddComponent<GUIScaleAdjust>();
		s.atlasName = "GUIAtlas";
		s.atlasDummy = g.AddComponent<UIAtlas>();
		s.fonts = new UIFont[0];
		s.itemsToAdjust = new[] { item };
		return s;
	}

	[Fact]
	public void GUIScaleRunsTheOneItDefersToFirstAndEachOnce()
	{
		Transform first = new GameObject("first").transform, second = new GameObject("second").transform;
		GUIScaleAdjust deferred = ScaleAdjust(first), deferring = ScaleAdjust(second);
		deferring.deferTo = deferred;
		// Turning on only the deferring adjuster must also scale the first item and swap the
		// deferred adjuster's atlas to 2x.
		deferring.gameObject.SetActive(true);
		Assert.Equal(1.125f, first.localScale.x);
		Assert.Equal(1.125f, second.localScale.y);
		Assert.Equal("GUIAtlas2x", deferred.atlasDummy.replacement.name);
		// Activating the deferred adjuster afterwards must leave the first item at 1.125, not
		// scale it a second time.
		deferred.gameObject.SetActive(true);
		Assert.Equal(1.125f, first.localScale.x);
	}

	[Fact]
	public void ProtosMirrorTheirFields()
	{
		Enter(0);
		Assert.Same(Find("frontDoorProto").transform, Protos.frontDoor);
		Assert.Same(Find("shekelProto").transform, Protos.shekel);
	}
}
