/*
 * At Awake, moves b1 and b2 to this object's y position, keeping their x and z, then destroys its
 * own object immediately.
 */
using UnityEngine;

public class NewsButton : MonoBehaviour
{
	public Transform b1;
	public Transform b2;
	
	void Awake()
	{
		float y = transform.position.y;
		
		Vector3 pos = b1.transform.position;
		pos.y = y;
		b1.transform.position = pos;
		
		pos = b2.transform.position;
		pos.y = y;
		b2.transform.position = pos;
		
		DestroyImmediate(this.gameObject);
	}
}
