/*
 * A left or right paging button. A click sends pageScroll with -14 or +14 to the parent text list.
 * If a UserProto is linked, it also steps that UserProto's current page and calls roll, which
 * clamps the page and refreshes the label and buttons.
 */
using UnityEngine;

public class ProtoSelect : MonoBehaviour
{
	public enum Style
	{
		Left,
		Right
	}
	
	public Style style;
	public UserProto userProto;
	
	UITextList textList;
	
	public bool shouldShow = true;
	
	int current = 0;
	int max = 0;
	
	void Start ()
	{
		textList = GetComponentInParent<UITextList>();
	}
	
	void OnDestroy ()
	{
		userProto = null;	
	}
	
	void OnClick()
	{		
		float pos = style == Style.Left? -14 : 14;
		
		textList.SendMessage("pageScroll",pos);
		
		if(userProto != null)
		{
			if(style == Style.Left)
				userProto.current --;
			else userProto.current ++;
			
			userProto.roll ();
		}
	}
	
	public void noUse()
	{

		gameObject.SetActive(shouldShow);

	}
}
