using UnityEngine;

public class iCadeGeneric : MonoBehaviour {
	public string sceneName;
	// Update is called once per frame
	void   Update () {
		ICade.instance.Update();
		// Either face button opens the scene named in the inspector.
		if(ICade.instance.justPressed("B")||ICade.instance.justPressed("A")) {
			Application.LoadLevel(sceneName);
		}
	}
}
