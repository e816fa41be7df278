/*
 * On non-OUYA devices, makes sure one object named AndroidProductsGO exists, loading it from
 * Resources when none is found.
 */
using UnityEngine;

public class CreateAndroidProductGO : MonoBehaviour {

	void Awake() {
		
	}
	void Start () {
	if(!OuyaSDK.IsOUYA()) {
		GameObject gameObj = GameObject.Find("AndroidProductsGO");
		if (gameObj == null) {
			gameObj = (GameObject)Instantiate(Resources.Load("AndroidProductsGO"));
			gameObj.name = "AndroidProductsGO";
		}
	}
	}
}
