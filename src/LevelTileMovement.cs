using UnityEngine;

public class LevelTileMovement : MonoBehaviour {
	/// <summary>
	/// Raised once when the object arrives at newTileTransform.
	/// </summary>
	public delegate void MovementFinished();
	public event MovementFinished OnMovementFinished;
	
	//The position this tile or player moves to once setTilePositionAnimatedPresetPosition is invoked
	public Vector3 newTileTransform;
	
	//Units per second
	private float movementSpeed = 10f;
	private bool moving = false;
	
	//MapHelper invokes this with a delay for each item, so the items move one after another
	void setTilePositionAnimatedPresetPosition () {
		moving = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(moving) {
			Vector3 toTarget = newTileTransform - transform.position;
			float step = movementSpeed * Time.deltaTime;
			if(toTarget.magnitude <= step) {
				transform.position = newTileTransform;
				moving = false;
				if(OnMovementFinished != null) {
					OnMovementFinished();
				}
			}
			else {
				transform.position = transform.position + toTarget * (step / toTarget.magnitude);
			}
		}
	}
}
