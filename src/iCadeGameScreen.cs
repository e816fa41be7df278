/*
 * Polls the iCade each frame and forwards fresh direction presses to the PlayerMovement on the
 * same object; SELECT or START returns to the Title scene.
 */
using UnityEngine;

public class iCadeGameScreen : MonoBehaviour {
	PlayerMovement playerMovement;
	// Use this for initialization
	void   Start () {
		playerMovement = GetComponent("PlayerMovement")as PlayerMovement; 
	}
	
	// Update is called once per frame
	void   Update () {
		ICade.instance.Update();
		// Directions win: SELECT and START are checked only when no direction was just pressed
		// this frame.
		if(ICade.instance.justPressed("UP")||ICade.instance.justPressed("DOWN")||ICade.instance.justPressed("LEFT")||ICade.instance.justPressed("RIGHT")) {
			playerMovement.ControllerPressed(ICade.instance.justPressed("UP"),
			                                 ICade.instance.justPressed("DOWN"),
			                                 ICade.instance.justPressed("LEFT"),
			                                 ICade.instance.justPressed("RIGHT")
			                                 );
		}
		else if(ICade.instance.justPressed("SELECT")||ICade.instance.justPressed("START")) {
			Application.LoadLevel("Title");
		}
	}
}
