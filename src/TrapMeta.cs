/// <summary>
/// One static table holds each trap type's category, price and per-level upgrade costs, indexed by
/// the enum's value. Purchase and level state live on those shared entries, and the static helpers
/// all read them through Get.
/// </summary>
public enum TrapType
{
	spikes,
	arrows,
	boulder,
	fire,
	ice,
	shock
}

public enum Category
{
	floor,
	wall,
	ceiling
}

public class TrapMeta
{
	public TrapType type;
	public Category category;
	public int price;
	public int[] upgradeCosts;
	public bool purchased;
	public int level;

	TrapMeta(TrapType type, Category category, int price, params int[] upgradeCosts)
	{
		this.type = type;
		this.category = category;
		this.price = price;
		this.upgradeCosts = upgradeCosts;
	}

	/// <summary>
	/// Rows must stay in TrapType order because Get indexes by the enum value; for example,
	/// Get(TrapType.fire) reads row 3, with price 500 and upgrades of 400, 900 and 1800.
	/// </summary>
	public static readonly TrapMeta[] table = {
		new TrapMeta(TrapType.spikes, Category.floor, 0, 150, 400, 900),
		new TrapMeta(TrapType.arrows, Category.wall, 200, 250, 600, 1200),
		new TrapMeta(TrapType.boulder, Category.ceiling, 350, 300, 700, 1500),
		new TrapMeta(TrapType.fire, Category.floor, 500, 400, 900, 1800),
		new TrapMeta(TrapType.ice, Category.wall, 650, 450, 1000, 2000),
		new TrapMeta(TrapType.shock, Category.ceiling, 800, 500, 1200, 2400)
	};

	public static TrapMeta Get(TrapType t)
	{
		return table[(int)t];
	}

	public static bool IsPurchased(TrapType t)
	{
		return Get(t).purchased;
	}

	public static bool IsFullyUpgraded(TrapType t)
	{
		return Get(t).level >= Get(t).upgradeCosts.Length;
	}

	/// <summary>
	/// Callers check IsFullyUpgraded first, because at level 3 the index is past the end of a
	/// three-entry array and throws.
	/// </summary>
	public static int GetUpgradeCost(TrapType t)
	{
		return Get(t).upgradeCosts[Get(t).level];
	}
}
