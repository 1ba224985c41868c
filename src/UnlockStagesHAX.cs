/*
 * On click, applies the stage-unlock purchase directly and plays the win sound.
 */
using UnityEngine;

public class UnlockStagesHAX : MonoBehaviour {
	void OnClick() {
		IAP.ApplyPurchase("iapunlockstages", false);
		Audio.Play(Audio.audioIns.win);
	}
}
