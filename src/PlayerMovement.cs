using UnityEngine;

public class PlayerMovement : MonoBehaviour {
	public MapHelper mapHelper;
	
	// Use this for initialization
	void Start () {
		mapHelper.RenderCurrentLevel();
		// The title skips the tutorial once the game screen has been reached
		PlayerPrefs.SetInt("ShownTutorial", 1);
	}
	
	/// <summary>
	/// Both players step one tile for each pressed direction in turn (up, down, left, right), onto
	/// floor only: codes below 6, since 6 to 10 are the walls.
	/// </summary>
	public void ControllerPressed(bool up, bool down, bool left, bool right) {
		for(int index = 0; index < 2; index++) {
			Vector3 position = mapHelper.getPlayerTransformPosition(index);
			// The tile index is row × mapWidth + column, as MapHelper lays the tiles out
			int tile = Mathf.RoundToInt(mapHelper.offsetY - position.z) * mapHelper.mapWidth + Mathf.RoundToInt(position.x - mapHelper.offsetX);
			if(up && mapHelper.UpTileForPosition(tile) < 6) {
				tile -= mapHelper.mapWidth;
			}
			if(down && mapHelper.DownTileForPosition(tile) < 6) {
				tile += mapHelper.mapWidth;
			}
			if(left && mapHelper.LeftTileForPosition(tile) < 6) {
				tile -= 1;
			}
			if(right && mapHelper.RightTileForPosition(tile) < 6) {
				tile += 1;
			}
			mapHelper.getPlayerForIndex(index).transform.position = new Vector3(mapHelper.offsetX + tile % mapHelper.mapWidth, position.y, mapHelper.offsetY - tile / mapHelper.mapWidth);
		}
	}
}
