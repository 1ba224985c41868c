/*
 * On start, loads scene_demo1 to scene_demoN at random, where N is numDemoScenes.
 */
using UnityEngine;

public class RandomScene : MonoBehaviour {

	public int numDemoScenes = 5;

	void Start () {
		int nextScene = Random.Range(0, numDemoScenes);
		nextScene++;
		Application.LoadLevel("scene_demo" + nextScene);
	}
}
