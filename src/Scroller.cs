/// <summary>
/// Keeps the trap type whose icon is in focus and, for a category, tells whether the decoded
/// shekels cover any trap's purchase or its next upgrade.
/// </summary>
public class Scroller
{
	public static TrapType focused;

	public static TrapMeta GetFocusedIcon()
	{
		return TrapMeta.Get(focused);
	}

	public static bool CanAfford(Category category)
	{
		int shekels = globalData.Decryptionnum(Game.shekels);
		foreach(TrapMeta m in TrapMeta.table)
		{
			if(m.category != category) continue;
			// A bought trap counts only while an upgrade remains, so GetUpgradeCost is never asked
			// for a level past the last one.
			if(!m.purchased ? m.price <= shekels : !TrapMeta.IsFullyUpgraded(m.type) && TrapMeta.GetUpgradeCost(m.type) <= shekels)
			{
				return true;
			}
		}
		return false;
	}
}
