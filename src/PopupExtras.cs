/*
 * A shared popup. ShowOn hides every button group, activates the group whose index equals the Show
 * value, fills the header and description, and then activates the popup itself.
 */
using UnityEngine;

public class PopupExtras : MonoBehaviour
{
	public UILabel header;
	public UILabel description;
	
	public enum Show
	{
		resetData,
		unlockAllStages,
		storeActionFailed,
		exitGame,
		restore,
		serverData,
		showMessage
	}
	
	public GameObject[] buttonGroups;
	
	public void ShowOn(Show show,string head = "", string desc = "")
	{
		foreach(GameObject g in buttonGroups)
		{
			g.SetActive(false);
		}
		
		// buttonGroups must follow the order of the Show enum. For example, showMessage needs an
		// entry at index 6.
		buttonGroups[(int)show].SetActive(true);
		
		switch(show)
		{
		case Show.resetData:
			header.text = "重置数据";
			description.text = "这样会清除所有游戏进程";
			break;
			
		case Show.unlockAllStages:
			header.text = "解锁所有关卡";
			description.text = "自动解锁所有章节和关卡";
			break;
			
		case Show.storeActionFailed:
			header.text = "连接失败";
			description.text = "请再一次吧";
			break;
			
		case Show.exitGame:
				header.text = "退出游戏";
				description.text = "真的要抛弃你的师傅吗！";
			break;	
		case Show.restore:
			header.text = "内购复原完成";
			description.text = "内购金额已返还";
			break;
		// serverData and showMessage use the caller's texts. The other modes use fixed texts and
		// ignore the arguments.
		case Show.serverData:
			header.text = head;
			description.text = desc;
			break;
		case Show.showMessage:
			header.text = head;
			description.text = desc;
			break;
		}
		
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Clicking this object itself opens the exit-game prompt.
	/// </summary>
	void OnClick()
	{
		ShowOn(Show.exitGame);
	}
}
