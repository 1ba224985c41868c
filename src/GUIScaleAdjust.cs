using UnityEngine;

public class GUIScaleAdjust : MonoBehaviour
{
	public Transform[] itemsToAdjust;
	public string atlasName;
	public UIAtlas atlasDummy;
	public UIFont[] fonts;
	public string[] fontNames;

	public GUIScaleAdjust deferTo;
	
	bool run = false;
	
	void Awake()
	{
		Run();	
	}
	
	void Run()
	{
		if(run) return;
		run = true;
		
		if(deferTo) deferTo.Run();
		
		//the texture packer exports in 2x, meaning the 2x atlas is actually more authentic to the original 1:1 aspect
		//so we adjust the bg and base ui to compensate for the 1:1 aspect shift, also for controller
		if(!ResolutionAdjust.isPad)
		{
			foreach(Transform t in itemsToAdjust)
			{
				if(t)
				{
					Vector3 oScale = t.localScale;
					t.localScale = new Vector3(oScale.x*ResolutionAdjust.pad2pod,oScale.y*ResolutionAdjust.pad2pod,oScale.z);
				}
			}
		}
		SetScale(ResolutionAdjust.GetScale());	
	}
	
	public void SetScale(int scale) //0 - normal, 1 - @2x, 2 - iPad/iPhone 5
	{
		string name = atlasName;
		UIAtlas atlas = null;

		print("GUIPrefabs/"+name+"1x");

		if(scale == 0) atlas = ((GameObject)Resources.Load("GUIPrefabs/"+name+"1x")).GetComponent<UIAtlas>();
		if(scale == 1) atlas = ((GameObject)Resources.Load("GUIPrefabs/"+name+"2x")).GetComponent<UIAtlas>();
		if(scale == 2) atlas = ((GameObject)Resources.Load("GUIPrefabs/"+name+"4x")).GetComponent<UIAtlas>();
		
		Debug.Log ("GUI atlas replacement "+atlas,atlas);
		
		atlasDummy.replacement = atlas;
		
		for(int i = 0; i < fonts.Length; i++)
		{
			SetScaleFont(scale,i);
		}
	}
	
	void SetScaleFont(int scale, int fontIndex)
	{
		string name = fontNames[fontIndex];
		UIFont font = null;
		
		if(scale == 0) font = ((GameObject)Resources.Load("GUIFontPrefabs/"+name+"1x")).GetComponent<UIFont>();
		if(scale == 1) font = ((GameObject)Resources.Load("GUIFontPrefabs/"+name+"2x")).GetComponent<UIFont>();
		if(scale == 2) font = ((GameObject)Resources.Load("GUIFontPrefabs/"+name+"4x")).GetComponent<UIFont>();
		
		Debug.Log ("GUI font replacement: "+font,font);
		
		fonts[fontIndex].replacement = font;
	}
}
