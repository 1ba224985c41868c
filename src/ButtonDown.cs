/*
 * Gives a button a pressed look. A press shrinks either the routeTo target or this object to 80%,
 * and the sizes saved in Awake come back on release or when a drag leaves the collider.
 * SetActive(false) stops both responses.
 */
using UnityEngine;

public class ButtonDown : MonoBehaviour
{
	const float lowScale = 0.8f;
	bool active = true;
	
	Vector3 scaleNatural;
	Vector3 scaleNaturalRoute;
	Vector3 scaleNaturalCollider;
	
	public bool scaleSelf;
	public Transform routeTo;
	
	void Awake ()
	{
		scaleNatural = transform.localScale;
		if(routeTo) scaleNaturalRoute = routeTo.localScale;
		// This object must carry a BoxCollider, because the cast throws for any other collider
		// type.
		scaleNaturalCollider = ((BoxCollider)collider).size;
	}
	
	void OnPress (bool down)
	{
		if(!active) return;
		if(down) Hit(); else Rest();
	}
	
	void OnDrag ()
	{
		if(!active) return;
		RaycastHit hit = new RaycastHit();
		bool b = UICamera.Raycast(UICamera.lastTouchPosition, out hit);
		// Releases the button when the raycast from the last touch hits nothing or hits another
		// collider, so sliding off cancels the pressed look.
		if(!b || hit.collider.gameObject != gameObject) Rest();
	}
	
	void Rest()
	{
		// When routeTo is set, the target is always restored, but this object is restored only if
		// scaleSelf is true.
		if(routeTo)
		{
			routeTo.localScale = scaleNaturalRoute;
			if(scaleSelf)
			{
				transform.localScale = scaleNatural;
				((BoxCollider)collider).size = scaleNaturalCollider;
			}
		}
		else
		{
			transform.localScale = scaleNatural;
			((BoxCollider)collider).size = scaleNaturalCollider;
		}
	}
	
	void Hit()
	{
		if(routeTo)
		{
			routeTo.localScale = scaleNaturalRoute*lowScale;
			if(scaleSelf)
			{
				transform.localScale = scaleNatural*lowScale;
				BoxCollider b = ((BoxCollider)collider);
				// The collider's x and y are divided by 0.8 so its world-space hit area stays the
				// same while the transform is at 0.8 scale: a size of 10 becomes 12.5, and 12.5 ×
				// 0.8 = 10. The z size is left unchanged.
				b.size = new Vector3(scaleNaturalCollider.x/lowScale,scaleNaturalCollider.y/lowScale,scaleNaturalCollider.z);

			}
		}
		else
		{
			transform.localScale = scaleNatural*lowScale;
			BoxCollider b = ((BoxCollider)collider);
			b.size = new Vector3(scaleNaturalCollider.x/lowScale,scaleNaturalCollider.y/lowScale,scaleNaturalCollider.z);
		}
	}
	
	public void SetActive(bool active)
	{
		this.active = active;	
	}
}
