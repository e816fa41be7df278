// Stand-in for the iCade controller plug-in: the host presses the buttons, as the device would.
// Button names: UP, DOWN, LEFT, RIGHT, A, B, SELECT, START.
using System.Collections.Generic;

public class ICade {
	public static ICade instance = new ICade();

	List<string> pressed = new List<string>();
	List<string> justPressedButtons = new List<string>();

	// The device's side: a button went down
	public void Press(string button) {
		pressed.Add(button);
	}

	// The buttons pressed since the last Update are this frame's presses
	public void Update() {
		justPressedButtons = pressed;
		pressed = new List<string>();
	}

	public bool justPressed(string button) {
		return justPressedButtons.Contains(button);
	}
}
