/*
 * Each static Tap hides the current dialogue and shows the next one. Taps go through the instance
 * that woke last, and a Tap after the final dialogue does nothing.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	public GameObject[] dialogues = new GameObject[0];

	static Tutorial tutorial;
	int current;

	void Awake()
	{
		tutorial = this;
	}

	public static void Tap()
	{
		if(tutorial)
		{
			tutorial.Next();
		}
	}

	void Next()
	{
		if(current >= dialogues.Length) return;
		dialogues[current].SetActive(false);
		current++;
		if(current < dialogues.Length)
		{
			dialogues[current].SetActive(true);
		}
	}
}
