/*
 * Drives the title screen through the shared host and checks the menu flow: extras, chapter
 * select, loading a stage, and returning straight to chapter select.
 */
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	[Fact]
	public void TitleGoesToExtrasChapterSelectAndIntoAStage()
	{
		Boot();
		TitleScreen title = Find("TitleScreen").GetComponent<TitleScreen>();
		Assert.Contains("menuMusic", AudioSource.played);
		Click("ExtrasButton");
		Assert.True(Find("tint").activeSelf);
		Assert.False(Find("wyuser").activeSelf);
		Click("ExtrasBack");
		Assert.True(Find("wyuser").activeSelf);

		// The state must be toChapterSelect after one frame and chapterSelect after 1.5 seconds.
		title.ToChapterSelect();
		Host.Frame();
		Assert.Equal(TitleScreen.State.toChapterSelect, title.state);
		Host.Run(1.5f);
		Assert.Equal(TitleScreen.State.chapterSelect, title.state);
		Assert.True(Find("TouchCollector").activeSelf);

		// The loading target is set to Game at once, and the scene itself loads within one second.
		title.ToScene(3);
		Assert.Equal("Game", LoadingScreen.targetSceneName);
		Host.Run(1);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(3, Game.stage);
		// The globalData object must still exist after the Game scene has loaded.
		Assert.True(GameObject.Find("globalData"));
	}

	[Fact]
	public void AfterAStageTheTitleOpensOnThatChapter()
	{
		Boot();
		// When set before the title scene loads, the scene must open on chapter select at chapter
		// 2 and reset the value to -1.
		TitleScreen.toChapterSelectImmediate = 26;
		Host.LoadScene("TitleScreen");
		Host.Frame();
		Assert.Equal(TitleScreen.State.chapterSelect, Find("TitleScreen").GetComponent<TitleScreen>().state);
		Assert.Equal(2, ChapterSelect.chapter);
		Assert.Equal(-1, TitleScreen.toChapterSelectImmediate);
	}
}
