/*
 * Shows a confirmation popup that remembers a product ID; a click hides the popup, starts that
 * product's purchase and plays a sound.
 */
using UnityEngine;

public class SecondConfirm : MonoBehaviour
{
	public GameObject popup;

	string purchaseID = string.Empty;

	public void ShowOn(string purchaseID)
	{
		this.purchaseID = purchaseID;
		popup.SetActive(true);
	}

	void OnClick()
	{
		popup.SetActive(false);
		IAP.PurchaseProduct(purchaseID);
		Audio.Play(Audio.audioIns.category);
	}
}
