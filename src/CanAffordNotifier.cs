/*
 * Shows a marker sprite beside a widget while the player can afford what the marker tracks: the
 * trap shelf upgrade, the focused trap's upgrade, or a category. Update checks this every frame
 * and places the sprite at the widget's bounds center plus a scaled offset.
 */
using UnityEngine;

public class CanAffordNotifier : MonoBehaviour
{
	public enum Type
	{
		upgradeTrapShelf,
		upgrade,
		category
	}
	
	public Type type;
	public Category category;
	
	public UISprite sprite;
	public UIWidget onWidget;
	public Vector3 offset;
	
	void OnEnable()
	{
		if(Game.game.isTutorial2) Destroy(gameObject);
		
		if(type == Type.upgradeTrapShelf)
		{
			// For the shelf type, the anchor widget is the sprite on the shelf's
			// TrapShelfUpgradeButton child. If there is no such child, only this component is
			// destroyed.
			TrapShelfUpgradeButton t = Jive.trapShelf.GetComponentInChildren<TrapShelfUpgradeButton>();
			if(t)
			{
				onWidget = t.GetComponent<UISprite>();
			}
			else Destroy(this);
		}
	}
	
	void Update()
	{
		bool afford = false;
		
		if(type == Type.upgradeTrapShelf)
		{
			// The upgrade counts as affordable when more space can be added and its cost is not
			// above the decrypted shekel count.
			afford = TrapShelf.canAddSpace && !(TrapShelf.upgradeCost > globalData.Decryptionnum(Game.shekels));
		}
		else if(type == Type.upgrade)
		{
			TrapType t = Scroller.GetFocusedIcon().type;
			afford = TrapMeta.IsPurchased(t) && !TrapMeta.IsFullyUpgraded(t) && !(TrapMeta.GetUpgradeCost(t) > globalData.Decryptionnum(Game.shekels));
		}
		else
		{
			afford = Scroller.CanAfford(category);
		}
		
		if(afford)
		{
			sprite.enabled = true;
			// The offset is multiplied by 0.0013020834 before it is added to the world-space
			// center.
			transform.position = NGUIMath.CalculateAbsoluteWidgetBounds(onWidget.transform).center + offset*0.0013020834f;
		}
		else
		{
			sprite.enabled = false;	
		}
	}
}
