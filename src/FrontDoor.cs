/*
 * Drives a breakable door. It registers hit and death callbacks on its Attackable, and every hit
 * rattles the door. On death the door becomes a gravity rigidbody launched at (speed,
 * speed*yProp), and its sprite spins until the door falls below y -40 and is destroyed.
 */
using UnityEngine;

public class FrontDoor : MonoBehaviour
{
	public Transform sprite;
	public float speed = 1;
	public float angularSpeed = 1;
	public float yProp = 1;
	public ParticleSystem dust;
	public ParticleSystem wood;
	public AudioClip doorRattle;
	
	bool airborne = false;
	/// <summary>
	/// This static flag is shared by all doors: it is set on death and cleared whenever any door is
	/// enabled.
	/// </summary>
	public static bool destroyed = false;
	
	void OnEnable()
	{
		Attackable a = GetComponent<Attackable>();
		a.onHit = OnHit;
		a.onDie = OnDie;
		
		destroyed = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(airborne)
		{
			sprite.Rotate(0,0,Time.deltaTime*angularSpeed);
			if(transform.position.y < -40)
			{
				Destroy(gameObject);
			}
		}
	}
	
	void OnHit(float damage, GameObject hitter)
	{
		if(doorRattle)
		{
			Audio.Play(doorRattle);	
		}
		
		transform.GetChild(0).animation.Play("frontDoorJostle");	
	}
	
	void OnDie()
	{
		
		transform.position -= new Vector3(0,0,5);
		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;
		rigidbody.velocity = new Vector3(speed,speed*yProp,0);
		rigidbody.angularVelocity = new Vector3(0,0,angularSpeed);
		
		dust.enableEmission = true;
		dust.Play();
		
		wood.enableEmission = true;
		wood.Play();
		// Unparenting the wood particles lets them keep playing after the door object is
		// destroyed.
		wood.transform.parent = null;
		
		airborne = true;
		destroyed = true;
		Audio.Play(Audio.audioIns.doorExplode);
	}
}
