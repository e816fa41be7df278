// Stand-in for the Android store (billing is not rebuilt): buying only logs the offer, and the
// store answers unpaid. purchased changes only by a test's own assignment.
using UnityEngine;

public class PurchaseAlertAndroid : MonoBehaviour {
	public bool purchased = false;

	public void BuyAndroidProduct() {
		Debug.Log("Android store: full game offered, not bought");
	}
}
