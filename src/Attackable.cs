/*
 * Tracks health and reports each hit and the death through optional callbacks; once health is zero
 * or below, further hits are ignored.
 */
using UnityEngine;
using System;

public class Attackable : MonoBehaviour
{
	public float health = 100;

	public Action<float, GameObject> onHit;
	public Action onDie;

	public void Hit(float damage, GameObject hitter)
	{
		if(health <= 0) return;
		health -= damage;
		if(onHit != null)
		{
			onHit(damage, hitter);
		}
		if(health <= 0 && onDie != null)
		{
			onDie();
		}
	}
}
