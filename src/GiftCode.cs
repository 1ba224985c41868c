/*
 * Each time the panel is enabled, restores the prompt text and clears the code label.
 */
using UnityEngine;

public class GiftCode : MonoBehaviour
{
	public UILabel desc;
	public UILabel code;
	
	void OnEnable ()
	{
		desc.text = "请输入兑换码";
		code.text = string.Empty;
	}
	
	void Start ()
	{
	
	}
}
