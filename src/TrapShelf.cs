/*
 * Holds static shelf slots, three at the start and six at most; one more slot costs 500 per
 * current slot, so 1500 at three slots.
 */
using System.Collections.Generic;

public class TrapShelf
{
	const int maxSpace = 6;
	const int spaceCost = 500;

	static int space = 3;
	static List<TrapType> traps = new List<TrapType>();

	public static bool canAddSpace
	{
		get { return space < maxSpace; }
	}

	public static int upgradeCost
	{
		get { return space * spaceCost; }
	}

	public static void Clear()
	{
		traps.Clear();
	}
}
