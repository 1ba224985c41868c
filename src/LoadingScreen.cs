/*
 * Starts an asynchronous load of targetSceneName, which has to be set before this scene starts.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
	public static string targetSceneName;

	void Start()
	{
		Application.LoadLevelAsync(targetSceneName);
	}
}
