/*
 * Publishes inspector-assigned transforms as static fields so other code can reach them by class
 * name, without holding a reference to a component. Each serialized field ending in V has a static
 * twin, and Awake copies every one into it. The statics stay null until an instance's Awake has
 * run. If several instances exist, the one that wakes last decides the values.
 */
using UnityEngine;

public class Protos : MonoBehaviour {

	/// <summary>
	/// Filled in the inspector; each is copied into the static field with the same name minus the V
	/// suffix.
	/// </summary>
	public Transform shekelV;
	public Transform screamV;
	public Transform siegeLadderV;
	public Transform siegeLadderWhiteV;
	public Transform notificationV;
	public Transform heroNotificationLV;
	public Transform heroNotificationRV;
	public Transform healingV;
	public Transform fireMinionV;
	public Transform iceV;
	public Transform shockV;
	public Transform shockMinionV;
	public Transform criticalHitV;
	public Transform flyingMonkeyV;
	public Transform frontDoorV;
	public Transform doorwayV;
	public Transform siegeTowerV;
	public Transform cloudsV;
	public Transform castleTopV;
	public Transform castleBottomV;
	public Transform castleTopVacationV;
	public Transform siegeDrillV;
	public Transform standardBackgroundV;
	public Transform dungeonBackgroundV;
	public Transform vacationBackgroundV;
	public Transform groundV;
	public Transform fakeFloorV;
	public Transform chandelierV;
	public Transform floorDrillDustV;
	public Transform powerupPickupV;
	public Transform arrowV;
	public Transform tapMeV;
	public Transform evilnessRewardV;
	public Transform sparkMinionV;
	public Transform grenadeV;
	public Transform gooV;

	/// <summary>
	/// Read by other code through the class name; each is null until Awake runs on an instance of
	/// this component.
	/// </summary>
	static public Transform shekel;
	static public Transform scream;
	static public Transform siegeLadder;
	static public Transform siegeLadderWhite;
	static public Transform notification;
	static public Transform heroNotificationL;
	static public Transform heroNotificationR;
	static public Transform healing;
	static public Transform fireMinion;
	static public Transform ice;
	static public Transform shock;
	static public Transform shockMinion;
	static public Transform criticalHit;
	static public Transform flyingMonkey;
	static public Transform frontDoor;
	static public Transform doorway;
	static public Transform siegeTower;
	static public Transform clouds;
	static public Transform castleTop;
	static public Transform castleBottom;
	static public Transform castleTopVacation;
	static public Transform siegeDrill;
	static public Transform standardBackground;
	static public Transform dungeonBackground;
	static public Transform vacationBackground;
	static public Transform ground;
	static public Transform fakeFloor;
	static public Transform chandelier;
	static public Transform floorDrillDust;
	static public Transform powerupPickup;
	static public Transform arrow;
	static public Transform tapMe;
	static public Transform evilnessReward;
	static public Transform sparkMinion;
	static public Transform grenade;
	static public Transform goo;

	/// <summary>
	/// Unity runs Awake before any Start in the same scene load, so code that reads these statics
	/// from Start sees them filled, as long as this object is active in that scene. Adding an entry
	/// takes three edits: a V field, a static and an assignment here; leaving out the assignment
	/// keeps the static null.
	/// </summary>
	void Awake() {
		shekel = shekelV;
		scream = screamV;
		siegeLadder = siegeLadderV;
		siegeLadderWhite = siegeLadderWhiteV;
		notification = notificationV;
		heroNotificationL = heroNotificationLV;
		heroNotificationR = heroNotificationRV;
		healing = healingV;
		fireMinion = fireMinionV;
		ice = iceV;
		shock = shockV;
		shockMinion = shockMinionV;
		criticalHit = criticalHitV;
		flyingMonkey = flyingMonkeyV;
		frontDoor = frontDoorV;
		doorway = doorwayV;
		siegeTower = siegeTowerV;
		clouds = cloudsV;
		castleTop = castleTopV;
		castleBottom = castleBottomV;
		castleTopVacation = castleTopVacationV;
		siegeDrill = siegeDrillV;
		standardBackground = standardBackgroundV;
		dungeonBackground = dungeonBackgroundV;
		vacationBackground = vacationBackgroundV;
		ground = groundV;
		fakeFloor = fakeFloorV;
		chandelier = chandelierV;
		floorDrillDust = floorDrillDustV;
		powerupPickup = powerupPickupV;
		arrow = arrowV;
		tapMe = tapMeV;
		evilnessReward = evilnessRewardV;
		sparkMinion = sparkMinionV;
		grenade = grenadeV;
		goo = gooV;
	}
}
