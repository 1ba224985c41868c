/*
 * Slides the chapter strip toward the selected chapter and opens stage selection for unlocked
 * chapters. The static chapter and settled values drive Update, which eases position toward
 * chapter and shifts the transform left by one spacing per chapter.
 */
using UnityEngine;

public class ChapterSelect : MonoBehaviour
{
	public GameObject stageSelectGroup;

	public static int chapter;
	public static bool settled = true;

	const int chapterCount = SceneMeta.campLength / SceneMeta.chapterLength;
	const float moveTime = 0.25f;
	const float chapterSpacing = 1;
	const float tapDistance = 20;

	static ChapterSelect instance;
	static Vector3 dragStart;
	float position;

	void Awake()
	{
		instance = this;
		position = chapter;
		Place();
	}

	void Update()
	{
		if(settled) return;
		// At 0.05 seconds per frame the step is 0.2, so moving from chapter 0 to chapter 1 takes
		// five frames.
		float step = Time.deltaTime / moveTime;
		float d = chapter - position;
		if(Mathf.Abs(d) <= step)
		{
			position = chapter;
			settled = true;
		}
		else
		{
			position += d > 0 ? step : -step;
		}
		Place();
	}

	void Place()
	{
		transform.localPosition = new Vector3(-position * chapterSpacing, 0, 0);
	}

	public void FocusOnImmediate(int ch)
	{
		chapter = Mathf.Clamp(ch, 0, chapterCount - 1);
		position = chapter;
		settled = true;
		Place();
	}

	public static void FocusChange(int dir)
	{
		chapter = Mathf.Clamp(chapter + dir, 0, chapterCount - 1);
		settled = false;
	}

	public static void StageSelect()
	{
		if(instance && !SceneMeta.ChapterLocked(chapter))
		{
			instance.stageSelectGroup.SetActive(true);
		}
	}

	public static void Drag()
	{
		dragStart = TouchCollector.lastTouchPosition;
	}

	public static bool CanTap()
	{
		// A release less than 20 units from the drag start counts as a tap.
		return (TouchCollector.lastTouchPosition - dragStart).magnitude < tapDistance;
	}
}
