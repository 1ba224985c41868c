/*
 * Counts the chapters that SceneMeta reports as unlocked, and records and logs the count only when
 * it grows past the last recorded value.
 */
using UnityEngine;

public class Challenge
{
	public static int chaptersUnlocked;

	public static void ReportChapterUnlocked()
	{
		int unlocked = 0;
		for(int c = 0; c < SceneMeta.campLength / SceneMeta.chapterLength; c++)
		{
			if(!SceneMeta.ChapterLocked(c)) unlocked++;
		}
		if(unlocked > chaptersUnlocked)
		{
			chaptersUnlocked = unlocked;
			Debug.Log("Challenge: chapters unlocked " + unlocked);
		}
	}
}
