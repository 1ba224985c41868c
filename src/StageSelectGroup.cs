/*
 * Builds the grid of stage buttons for the current chapter each time it is enabled. It then
 * reveals them one by one in Update, staggered by timePerIcon. Dismiss hides the group and
 * destroys the buttons so the next enable starts fresh.
 */
using UnityEngine;

public class StageSelectGroup : MonoBehaviour
{
	const int columns = 5;
	const int rows = 3;
	
	StageIcon[] icons = new StageIcon[SceneMeta.chapterLength];
	
	const float yGap = 300;
	const float xGap = 360;
	public GameObject stageIconProto;
	
	float timeSinceEnable;
	public PopupExtras popup;
	
	void OnEnable()
	{
		timeSinceEnable = 0;
		int stage = 0;

		// Rows run from the top row down, so stage 0 is top left and numbering goes left to right,
		// row by row.
		for (int r=rows-1; r>=0; r--)
		{			
			for (int c=0; c<columns; c++)
			{			
				// make the little button for this stage
				GameObject go = Instantiate(stageIconProto) as GameObject;
				Transform t = go.transform;
				t.parent = this.transform;
				t.localScale = stageIconProto.transform.localScale;
				
				// Column 2 and row 1 sit at the centre; c = 0, r = 2 gives (-720, 300).
				go.transform.localPosition = new Vector3((c-2) * xGap, (r-1) * yGap, 0);
				
				icons[stage] = go.GetComponent<StageIcon>();
				
				stage++;
			}			
		}
		
		stage = 0;
		foreach (StageIcon icon in icons)
		{
			icon.SetStage(stage);
			stage++;
		}
	}
	
	void Update()
	{
		// -1 marks the reveal as finished.
		if (timeSinceEnable != -1.0f)
		{
			// Each icon i is due once timeSinceEnable reaches i * 0.06. Going from 0.11 to 0.13
			// seconds reveals icon 1 only, with its animation set 0.07 seconds in so that lagging
			// frames stay aligned.
			int lastAnimated    = (int) (timeSinceEnable / timePerIcon);
			
			timeSinceEnable += Time.deltaTime;
			
			int nextTBA = (int) (timeSinceEnable / timePerIcon);
			if (nextTBA > icons.Length)
				nextTBA = icons.Length;
			
			for (int i=lastAnimated; i<nextTBA; i++)
			{
				GameObject obj = icons[i].gameObject;
				obj.SetActive(true);
				
				obj.transform.GetChild(0).animation["StageIcon_enable"].time = timeSinceEnable - i*timePerIcon;
			}
			
			if (nextTBA == icons.Length)
				timeSinceEnable = -1.0f;
			
		}

	}
	
	const float timePerIcon = 0.06f;

	public void Dismiss()
	{
		gameObject.SetActive(false);
		foreach (StageIcon icon in icons)
			Destroy(icon.gameObject);
	}

}
