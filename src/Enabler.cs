/*
 * Activates every object in toEnable when Enable is called with true. Start makes that call only
 * if enabledAtStart is set.
 */
using UnityEngine;

public class Enabler : MonoBehaviour
{
	public GameObject[] toEnable;
	public bool enabledAtStart = true;
	
	void Start()
	{
		Enable (enabledAtStart);	
	}
	
	public void Enable(bool enable)
	{
		if(enable)
		{
			foreach(GameObject g in toEnable)
			{
				g.SetActive(enable);
			}
		}
	}
}
