/*
 * Shows an alert mark while the SDK reports an update. A click clears the flag and opens the SDK
 * manager view.
 */
using UnityEngine;
using BrivoRix.Unity3d;

public class UniSDKManager : MonoBehaviour {
	public GameObject exclamation;
	void OnEnable() {
		SdkU3d.ntIsDarenUpdated();
	}

	void OnDisable() {
		exclamation.SetActive(false);
	}

	void Update() {
		if (globalData.isDarenUpdated) {
			exclamation.SetActive(true);
		} else {
			exclamation.SetActive(false);	
		}
	}

	void OnClick() {
		globalData.isDarenUpdated = false;
		SdkU3d.ntOpenManager();
	}
}
