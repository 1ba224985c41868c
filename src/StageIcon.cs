/*
 * Sets up one stage button on the stage select grid. It picks the backing sprite, crown marks,
 * crowns-needed text and number from the stage's lock, crown, completion and expert state. A click
 * on an unlocked stage starts loading that stage.
 */
using UnityEngine;

public class StageIcon : MonoBehaviour
{
	int scene;
	enum Type { normal, expert }
	Type type;
	
	public UISprite backing;
	public UISprite crownBig;
	public UISprite crownBigExpert;
	public UISprite crownSmall;
	public UILabel crownsNeededLabel;
	public UILabel crownsNeededDescr;
	public UILabel numberLabel;
	public GameObject completed;
	
	public void SetStage(int stage)
	{
		// Converts the chapter-relative index into a global scene index; stage 4 in chapter 2
		// becomes 4 + 2 * chapterLength.
		scene    = stage + SceneMeta.chapterLength * ChapterSelect.chapter;
		type     = SceneMeta.IsExpert(scene) ? Type.expert : Type.normal;
		
		bool crowned = SceneMeta.crowned[scene];
		crownBig.enabled     = crowned && type==Type.normal;
		crownBigExpert.enabled = crowned && type==Type.expert;
		
		bool locked = SceneMeta.StageLocked(scene);

		// A locked button keeps no intro-to-loop animation component on its first child.
		if (locked)
			Destroy (transform.GetChild(0).GetComponent<AnimationIntroToLoop>());
		
		if (type==Type.normal)
		{
			crownSmall.enabled            = false;
			crownsNeededLabel.enabled     = false;
			crownsNeededDescr.enabled		  = false;
			
			if (locked)
			{
				backing.spriteName = "levelselect_lvlbutton_locked";
				numberLabel.enabled = false;
			}
			else if (ChapterSelect.chapter == 3)
				backing.spriteName = "levelselect_lvlbutton_beachchapter";
			else
				backing.spriteName = "levelselect_lvlbutton_chapter" + Mathf.Clamp(ChapterSelect.chapter+1, 1, 3);
		}
		else
		{
			if (locked)
			{
				backing.spriteName = "levelselect_lvlbutton_masterlevel_locked";
				// Locked expert stages keep the crowns-needed label and small crown, with text
				// such as "12x".
				crownsNeededLabel.text = SceneMeta.CrownsNeededForExpertLevel (scene) + "x";
			}
			else
			{
				backing.spriteName = "levelselect_lvlbutton_masterlevel";
				crownsNeededLabel.enabled = false;
				crownsNeededDescr.enabled = false;
				crownSmall.enabled          = false;
			} 
		}
		
		if (locked)
		{
			numberLabel.enabled = false;
		}
		else
		{
		  // Shows one-based numbers, so stage 0 reads "1".
		  numberLabel.text = ("" + (1+stage));
		}
		
		if (locked || !SceneMeta.completed [scene])
		{
			// The completed marker is only ever hidden here, never switched on.
			completed.SetActive (false);
		}
		
		backing.MakePixelPerfect();
	}
	
	void OnClick()
	{
		// Clicks on locked stages do nothing.
		if (SceneMeta.StageLocked(scene))
		{
		}
		else
		{
			TrapShelf.Clear();
			(FindObjectOfType(typeof(TitleScreen)) as TitleScreen).ToScene(scene);
			Audio.Play(Audio.audioIns.selectStage);
		}
	}
}
