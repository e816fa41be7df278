// Stand-in for the OUYA store (billing is not rebuilt): buying only logs the offer, and the store
// answers unpaid. purchased (0 = not bought) changes only by a test's own assignment.
using UnityEngine;

public class OuyaShowProducts : MonoBehaviour {
	public int purchased = 0;

	public void BuyFullGame() {
		Debug.Log("OUYA store: full game offered, not bought");
	}
}
