/*
 * Title screen that renders the current level and steps through levels with LEFT/RIGHT, storing
 * the choice in PlayerPrefs; A or B starts play, going to Tutorial_0 until ShownTutorial exists.
 */
using UnityEngine;

public class iCadeTitleScreen : MonoBehaviour {
	public MapHelper mapHelper;
	public bool products;
	OuyaShowProducts ouyaShowProducts;
	// Use this for initialization
	void   Start () {
		mapHelper.RenderCurrentLevel();
	}
	
	// Update is called once per frame
	void   Update () {
		ICade.instance.Update();
		if(ICade.instance.justPressed("LEFT")) {
			Debug.Log("LEFT");
			LoadLevelWithAddition(-1);
		}
		else if(ICade.instance.justPressed("RIGHT")) {
			Debug.Log("Right");
			LoadLevelWithAddition(1);
		}
		else if(ICade.instance.justPressed("B")||ICade.instance.justPressed("A")) {
			if(PlayerPrefs.HasKey("ShownTutorial")) {
				Application.LoadLevel("Game");
			}
			else {
				Application.LoadLevel("Tutorial_0");
			}
		}
	}
	void  LoadLevelWithAddition(int changeAmount) {
		int level=PlayerPrefs.GetInt("currentLevel");
		level+=changeAmount;
		int trialLevelAmount=mapHelper.trialLevelAmount;
		int maxLevel=mapHelper.levelCount;
		if(OuyaSDK.IsOUYA()) {
			// The OUYA product component is looked up once and kept in the field for later
			// presses.
			if(ouyaShowProducts==null) {
				GameObject go=GameObject.Find("OuyaShowProductsGO") as GameObject;
				ouyaShowProducts=go.GetComponent("OuyaShowProducts")as OuyaShowProducts; 
			}
			if(ouyaShowProducts) {
				// Stepping onto trialLevelAmount, or below zero, without a purchase opens the buy
				// prompt and limits wrapping to the trial levels.
				if(level==trialLevelAmount||level==-1) {
					if(ouyaShowProducts.purchased!=1) {
						ouyaShowProducts.BuyFullGame();
						maxLevel=trialLevelAmount;
					}
				}
			}
		} 
		else {
			GameObject go=GameObject.Find("AndroidProductsGO") as GameObject;
			PurchaseAlertAndroid purchaseAlert=go.GetComponent<PurchaseAlertAndroid>();
			if(level==trialLevelAmount||level==-1) {
				if(!purchaseAlert.purchased) {
					purchaseAlert.BuyAndroidProduct();
					maxLevel=trialLevelAmount;
				}
			}
		}
		// With maxLevel capped at 3, level 3 wraps to 0 and -1 wraps to 2; once purchased,
		// levelCount bounds the wrap.
		if(level>=(maxLevel)) {
			level=0;
		}
		else if(level<0) {
			level=(maxLevel-1);
		}
		PlayerPrefs.SetInt("currentLevel",level);
		// Reloading Title runs Start again, which renders the level again after the new value is
		// stored.
		Application.LoadLevel("Title");
	}
}
