/*
 * Routes the Android back and menu keys to UI objects. On each press, only the first listed
 * receiver that exists and is active in the hierarchy gets an OnClick message.
 */
using UnityEngine;

public class AndroidButtonListener : MonoBehaviour
{
	public GameObject[] backReceivers;
	public GameObject[] menuReceivers;
	
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			foreach(GameObject o in backReceivers)
			{
				if(o && o.activeInHierarchy)
				{
					o.SendMessage("OnClick");
					break;
				}
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Menu))
		{
			foreach(GameObject o in menuReceivers)
			{
				if(o && o.activeInHierarchy)
				{
					o.SendMessage("OnClick");
					break;
				}
			}
		}
	}
}
