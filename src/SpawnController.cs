/*
 * After Begin, a coroutine clones each prototype in array order at this object's current position
 * and activates it, then waits interval seconds before the next.
 */
using UnityEngine;
using System.Collections;

public class SpawnController : MonoBehaviour
{
	public GameObject[] spawns = new GameObject[0];
	public float interval = 1;

	public void Begin()
	{
		StartCoroutine(Spawn());
	}

	IEnumerator Spawn()
	{
		foreach(GameObject proto in spawns)
		{
			GameObject spawned = Instantiate(proto) as GameObject;
			spawned.transform.position = transform.position;
			spawned.SetActive(true);
			yield return new WaitForSeconds(interval);
		}
	}
}
