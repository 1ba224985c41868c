/*
 * Runs the title screen, which moves from the main view into chapter select, the extras overlay
 * and scene loading. It uses a small state value that Update checks. Static fields let another
 * scene request a return straight to a chapter or to stage select. In that case Start skips the
 * intro by jumping every transition animation to its end. Scene changes go through the wipe
 * transition, and stage launches set the target stage and loading scene first.
 */
using UnityEngine;

public class TitleScreen : MonoBehaviour 
{
	// UI Elements
	public Wipe wipe;
	
	/// <summary>
	/// Only main, toChapterSelect, chapterSelect and wipeToLoading are assigned here; Update acts
	/// only on toChapterSelect.
	/// </summary>
	public enum State
	{
		main,
		toChapterSelect,
		chapterSelect,
		stageSelect,
		wipeToLoading,
		loading,
		toMain,
		mainLoading
	}
	
	public State state;

	/// <summary>
	/// A global scene index to return to, or -1 for a normal title start.
	/// </summary>
	public static int toChapterSelectImmediate = -1;
	/// <summary>
	/// A one-shot request to reopen stage select, cleared once it is used.
	/// </summary>
	public static bool toStageSelectImmediate;

	public AudioClip menuMusic;
	public Animation panel;
	public Animation extrasBtn;
	public GameObject googleSignIn;
	public GameObject wyuserBtn;
	public GameObject tint;
	public Animation titleScreen_TitleText;
	public Camera castleCam;
	public GameObject chapterSelect;
	public GameObject chapterSelectGroup;
	public GameObject touchCollector;
	
	public Animation BG_Mnt_mesh;
	public Animation Mnt_mesh;
	public Animation Moon_Master_jnt;
	public Animation stars_mesh;
	public Animation TS_MASTER_jnt;
	public Animation text_master_jnt;
	public Animation titleScreen_chapter_01_castle;
	public Animation StartBtn;
	public Animation bridge;
	public Animation bridge2;
	
	/// <summary>
	/// Static, so the launch analytics event fires once per process rather than once per title
	/// screen load.
	/// </summary>
	static bool launched;
	
	// Init
	void Start()
	{
		try {
		} catch (System.Exception e) {
			Debug.Log("Exception on social login in TitleScreen: " + e);
		}
		
		// set up
		if (!ResolutionAdjust.isPad)
		{
			// On non-pad screens the castle camera is zoomed in and raised.
			castleCam.orthographicSize = 1.37f;
			Vector3 p = castleCam.transform.position;
			p.y = 2.1f;
			castleCam.transform.position = p;
		}
		
		Audio.PlayMusic(menuMusic);
		Audio.Play(Audio.audioIns.titleScreenIntro);

		// send upsight analytics thing once
		if (!launched)
		{
			try {
				UpsightContentRequester.Go("game_launch");
			} catch (System.Exception){
				Debug.Log("Upsight Manager not found");
			}
			launched = true;
		}
		
		// Restores normal time in case the previous scene left the game slowed or paused.
		Time.timeScale = 1;
		
		// After a chapter's last stage the target becomes the first stage of the next chapter; an
		// end stage in chapter 0 gives chapterLength.
		if (SceneMeta.IsEndOfChapter (toChapterSelectImmediate))
			toChapterSelectImmediate = (SceneMeta.GetChapter(toChapterSelectImmediate)+1) * SceneMeta.chapterLength;
		
		Debug.Log(" toChapterSelectImmediate "+ toChapterSelectImmediate);
		
		if (toChapterSelectImmediate != -1)
		{
			ToChapterSelectImmediate ();
		}
		
		
		if (toStageSelectImmediate){
			ChapterSelect.StageSelect();
			toStageSelectImmediate = false;


		}
	
		
	}
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}	
	

		
	/// <summary>
	/// Starts the animated move to chapter select. Update finishes the move with
	/// ToChapterSelectFinal once the castle's idle clip is running.
	/// </summary>
	public void ToChapterSelect()
	{
		panel.Stop ();
		state = State.toChapterSelect;
		
		titleScreen_chapter_01_castle.Stop ();
		
		BG_Mnt_mesh.Play ("Chapter_01_enable_BGmnt");
		Mnt_mesh.Play ("Chapter_01_enable_mnt");
		Moon_Master_jnt.Play ("Chapter_01_enable_moon");
		stars_mesh.Play ("Chapter_01_enable_stars");
		TS_MASTER_jnt.Play ("Chapter_01_enable_knightPathFire");
		text_master_jnt.Play ("chapter_01_enable_titleText");
		titleScreen_chapter_01_castle.Play ("enable");
		StartBtn.Play ("Chapter_01_enable_startBtn");
		
		bridge.gameObject.SetActive (true);
		bridge.Play ("enable");
		bridge2.gameObject.SetActive (true);
		bridge2.Play ("enable");
		
		extrasBtn.Play("Chapter_01_enable_extrasBtn");
		
		if (googleSignIn != null) {
			googleSignIn.SetActive(false);
		}
		
		if (wyuserBtn != null) {
			wyuserBtn.SetActive(false);
		}
		// report this to my internal crown goal thing
		Challenge.ReportChapterUnlocked();
		
		try {
			UpsightContentRequester.Go("game_chapter_select");
		} catch (System.Exception){
			Debug.Log("Upsight Manager not found");
		}
	}
	
	/// <summary>
	/// Runs the normal transition, finalizes it at once, and then fast-forwards every transition
	/// clip to its last frame. It focuses the requested chapter and clears the request so later
	/// title starts behave normally.
	/// </summary>
	private void ToChapterSelectImmediate()
	{
		ToChapterSelect();
		ToChapterSelectFinal();
		
		Jive.PlayAnimationEnd (BG_Mnt_mesh, "Chapter_01_enable_BGmnt");
		Jive.PlayAnimationEnd (Mnt_mesh, "Chapter_01_enable_mnt");
		Jive.PlayAnimationEnd (Moon_Master_jnt, "Chapter_01_enable_moon");
		Jive.PlayAnimationEnd (stars_mesh, "Chapter_01_enable_stars");
		Jive.PlayAnimationEnd (TS_MASTER_jnt, "Chapter_01_enable_knightPathFire");
		Jive.PlayAnimationEnd (text_master_jnt, "chapter_01_enable_titleText");
		Jive.PlayAnimationEnd (text_master_jnt.transform.parent.animation, "title text intro");
		Jive.PlayAnimationEnd (titleScreen_chapter_01_castle, "enable");
		Jive.PlayAnimationEnd (StartBtn, "Chapter_01_enable_startBtn");
		
		Jive.PlayAnimationEnd (bridge, "enable");
		Jive.PlayAnimationEnd (bridge2, "enable");
		
		Jive.PlayAnimationEnd (extrasBtn, "Chapter_01_enable_extrasBtn");
		if (googleSignIn != null) {
			googleSignIn.SetActive(false);
		}
		
		if (wyuserBtn != null) {
			wyuserBtn.SetActive(false);
		}
		chapterSelect.GetComponent<ChapterSelect>().FocusOnImmediate(SceneMeta.GetChapter(toChapterSelectImmediate));
		
		toChapterSelectImmediate = -1;
	}

	// Extras overlay
	public void ToExtras()
	{
		extrasBtn.Play("ExtraBtn_SelectedState");
		panel.Play ("ExtraBtn_Anim");
		tint.gameObject.SetActive(true);
		titleScreen_TitleText.Play("title text to extras");
		if (googleSignIn != null) {
			googleSignIn.SetActive(false);
		}
		
		if (wyuserBtn != null) {
			wyuserBtn.SetActive(false);
		}
	}
	
	/// <summary>
	/// Reverses ToExtras and shows the sign-in buttons again.
	/// </summary>
	public void FromExtras()
	{
		panel.Play ("ExtraBtn_Exit");
		tint.animation.Play("DarkBackTintOut");

		titleScreen_TitleText.Play("title text intro");
		if (googleSignIn != null) {
			googleSignIn.SetActive(true);
		}
		
		if (wyuserBtn != null) {
			wyuserBtn.SetActive(true);
		}
	}
	
	public void ToMain()
	{
		// Wipes to the TitleScreen scene itself, which reloads it.
		wipe.WipeTo("TitleScreen");
	}
	
	/// <summary>
	/// Game.stage and the loading target must be set before the wipe, because the loading screen
	/// reads them to open the Game scene.
	/// </summary>
	public void ToScene(int scene)
	{
		state = State.wipeToLoading;

		Game.stage = scene;
		LoadingScreen.targetSceneName = "Game";
		wipe.WipeTo ("LoadingScreen");
	}
	
	

	private void ToChapterSelectFinal()
	{
		state = State.chapterSelect;
		
		// enable chapter select and input collector
		touchCollector.SetActive(true);
		chapterSelect.SetActive(true);
		chapterSelectGroup.SetActive(true);
	}

	
	void Update()
	{
		if (state == State.main)
		{
			// nada
		}
		else if (state == State.toChapterSelect)
		{
			// Finishes the transition once the castle animation has reached its idle clip.
			if (titleScreen_chapter_01_castle["idle"].enabled)
			{
				ToChapterSelectFinal();
			}
		}
		else if (state == State.stageSelect)
		{
		}
	}
}
