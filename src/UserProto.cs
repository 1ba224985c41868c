/*
 * Loads userproto.txt from the APK assets and fills the text list line by line. It also tracks
 * paging: Start sets max from the list's page count, and roll clamps current into 1..max, updates
 * the page label, and shows only the paging buttons that can still move.
 */
using UnityEngine;

public class UserProto : MonoBehaviour
{
	UITextList textList;
	
	public ProtoSelect btn_left;
	public ProtoSelect btn_right;
	
	public int current;
	public int max;
	
	public UILabel page;

	
	void Start ()
	{
		Debug.Log("splitPage" + current + "." + max);
		textList = GetComponent<UITextList>();
		
		string basePath; 
	    string path;
	    basePath = "jar:file://" + Application.dataPath + "!/assets/"; 
		path = basePath + "userproto.txt"; 
		WWW www = new WWW(path); 
		// Spins until the load finishes, blocking the frame.
		while(!www.isDone) { } 
		string someStr = www.text; 
		
		// For the g_10086 channel, two address mentions in the text are replaced with plain
		// wording.
		if(globalData.app_channel == "g_10086")
		{
			someStr = someStr.Replace("http://register.example/","“用户中心”网站");
			someStr = someStr.Replace("页面https://password.example/","网站页面");
		}
		
		textList.Clear();
		textList.maxEntries = 500;
		
		// Splits only on CRLF, and each piece becomes one entry, up to the 500-entry cap.
		string[] strArray = someStr.Split(new string [] {"\r\n"}, System.StringSplitOptions.None);
		
		for(int i = 0; i < strArray.Length; i++)
		{ 
			textList.Add(strArray[i]);
		}
		
		int pageTotal = textList.TotalPage;
		Debug.Log("splitPage     "+ pageTotal);
		int height = textList.textLabel.lineHeight;
		
		int tallis = 1200;
		
		Debug.Log("splitPage"+height+"."+tallis);
		
		max = pageTotal;
		page.text = "1/" + max;
		
		roll ();
	}
	
	public void ShowOn()
	{
		gameObject.SetActive(true);
	}
	
	public void roll()
	{
		// Clamps to at least 1 and then to at most max, so when max is 0 the page becomes 0. For
		// example, current 7 with max 5 becomes 5, and the right button is hidden.
		current = Mathf.Max(1,current);
		current = Mathf.Min(max,current);
		
		page.text = current + "/" + max;
		
		btn_left.gameObject.SetActive(current > 1);
		btn_right.gameObject.SetActive(current < max);
	}
}
