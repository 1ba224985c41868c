/*
 * Turns touches on the chapter select screen into drags and taps. Input arrives through OnPress,
 * and Update tracks whether a single-finger touch is still held. LateUpdate then handles a
 * release. Tapping the left or right third of the screen moves the chapter focus, and tapping the
 * middle opens stage select once the view has settled.
 */
using UnityEngine;

public class TouchCollector : MonoBehaviour
{
	void Update()
	{
		bool wasTouching = touching;
		
		// Touching holds only while exactly one touch exists that has not ended or been cancelled;
		// losing it counts as a release.
		touching = touching && Input.touches.Length == 1 && Input.touches[0].phase != TouchPhase.Ended && Input.touches[0].phase != TouchPhase.Canceled;
		
		if (touching)
		{
			lastTouchPosition = Input.touches[0].position;
		}
		else if (wasTouching)
		{
			down = false;
			up   = true;
		}
		
		// just pressed
		if (down)
		{
			touching = true;
			lastTouchPosition = Input.touches[0].position;
			ChapterSelect.Drag ();
			down = false;
		}
	}
	
	void LateUpdate()
	{
		// touch up, check focus change or select of stage
		if (up && ChapterSelect.CanTap())
		{
			if (!stageSelectGroup.activeSelf)
			{
				// On a screen 1080 wide the thirds split at 360 and 720, so a release at x = 200
				// moves focus back one chapter.
				float third = Screen.width/3f;
				if (lastTouchPosition.x < third) 
				{
					ChapterSelect.FocusChange(-1);
				}
				else if (lastTouchPosition.x > 2*third)
				{
					ChapterSelect.FocusChange(1);
				}
				else
				{
					if (ChapterSelect.settled)
						ChapterSelect.StageSelect();
				}
			}
		}
		// Any release is dropped at the end of the frame, whether or not it was acted on.
		up = false;

	}

	public static bool touching = false;
	public static Vector3 lastTouchPosition;
	public GameObject stageSelectGroup;
	
	bool   down;
	bool   up;
	
	void OnPress(bool isDown)
	{
		if (isDown)
		{
			down = true;
			up   = false;
		}
		else
		{
			down = false;
			up   = true;
		}
	}
	
	public void Cancel()
	{
		up = false;
		down = false;
	}
}
