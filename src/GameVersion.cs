/*
 * At Start, sets its label to "ver " followed by the app version.
 */
using UnityEngine;

public class GameVersion : MonoBehaviour
{
	void Start ()
	{
		GetComponent<UILabel>().text = "ver " + globalData.app_ver;
	}
}
