/*
 * Ensures an OuyaShowProductsGO object exists at start; the clone is renamed because Instantiate
 * appends "(Clone)", which would break later name lookups.
 */
using UnityEngine;

public class CreateProductGO : MonoBehaviour {

	void Awake() {
		
	}
	void Start () {
		GameObject gameObj = GameObject.Find("OuyaShowProductsGO");
		if (gameObj == null) {
			gameObj = (GameObject)Instantiate(Resources.Load("OuyaShowProductsGO"));
			gameObj.name = "OuyaShowProductsGO";
		}
	}
}
