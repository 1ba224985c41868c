/*
 * Publishes the Game instance and shared counters; shekels and evilness are held in the form
 * globalData.Encryptnum returns, starting from encoded zero.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
	public static Game game;

	public static int shekels = globalData.Encryptnum(0);
	public static int evilness = globalData.Encryptnum(0);
	public static int screams;
	public static bool shekelPickupDoubler;
	public static int stage;

	public bool isTutorial2
	{
		get { return stage == 1; }
	}

	void Awake()
	{
		game = this;
	}
}
