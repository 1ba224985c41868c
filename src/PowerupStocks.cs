/// <summary>
/// Three shared powerup counts that purchases, saves and resets read or change.
/// </summary>
public class PowerupStocks
{
	public static int[] stocks = new int[3];
}
