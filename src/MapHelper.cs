/*
 * Builds a 15-by-8 tile level in the Unity scene from comma-separated level strings and start
 * positions that Awake fills in, and can drop it again. RenderLevel or RenderCurrentLevel splits
 * the chosen level string and instantiates one Resources prefab per entry at offsetX + column,
 * offsetY - row. It then places both player prefabs from the matching start position and stores
 * the level index in PlayerPrefs under "currentLevel". When animated, every tile and player gets a
 * delayed, staggered LevelTileMovement move that reports to LevelBuilt, which counts up and raises
 * OnMapBuildFinished. RemoveLevelItemsAnimated rewires those callbacks to LevelDestroyed, which
 * counts down and raises OnMapDestroyFinished at zero.
 */
using UnityEngine;

public class MapHelper : MonoBehaviour {
	/// <summary>
	/// Raised from LevelBuilt once the shared counter reaches levelTilesMax; listeners learn that
	/// the animated build has settled.
	/// </summary>
	public delegate void MapBuildFinished();
	public event MapBuildFinished OnMapBuildFinished;
	/// <summary>
	/// Raised from LevelDestroyed when the counter drops back to zero during
	/// RemoveLevelItemsAnimated.
	/// </summary>
	public delegate void MapDestroyFinished();
	public event MapDestroyFinished OnMapDestroyFinished;
	
	// The tiles of the level currently shown to the player
	// This array is filled using Split() when a level is rendered
	private string[] currentLevelStringArray;
	
	// An array containing a list of level data
	private string [] levels = new string[40];
	
	//Array containing the starting positions for all levels, the 2 first entries are for player1, the last 2 for player2
	private string [] startPositions = new string[40];
	
	/// <summary>
	/// One slot per tile of the 15 by 8 grid, indexed like the level string;
	/// RemoveLevelItemsAnimated walks all 120 slots, so a render must have filled them first.
	/// </summary>
	private GameObject [] currentTiles = new GameObject[120];
	
	/// <summary>
	/// Slot 0 holds the Player1 instance and slot 1 the Player2 instance; getPlayerForIndex and
	/// getPlayerTransformPosition index straight into this array.
	/// </summary>
	private GameObject[] currentPlayers = new GameObject [2];
	
	/// <summary>
	/// Grid column and row of each player, parsed from startPositions when a level is rendered.
	/// </summary>
	public int player1x;
	public int player1y;
	public int player2x;
	public int player2y;
	
	//The first tile created is placed at offsetX, offsetY
	public float offsetX = -7f;
	/// <summary>
	/// Rows go toward negative z, so row r sits at z = offsetY - r; row 7 ends at 3.5 - 7 = -3.5.
	/// </summary>
	public float offsetY = 3.5f;

	/// <summary>
	/// Row length used both for placing tiles and for the up and down neighbor offsets; it has to
	/// match the 15 entries per row in the level strings.
	/// </summary>
	public int mapWidth = 15;
	
	/// <summary>
	/// Height at which tiles and players are instantiated, and the height everything is sent back
	/// to when the level is removed.
	/// </summary>
	public float tileOriginY;
	
	//Boolean that saves if this level is animated or just a statically generated game scene
	public bool animated = false;
	
	public GameObject player1;
	public GameObject player2;
	
	//Some params for a smoother workflow, when a level is animated these variables will drive the correct levelNumber
	private int levelTilesAdded;
	/// <summary>
	/// Set in Awake from the length of the levels array, so it is 40.
	/// </summary>
	public int levelCount;
	/// <summary>
	/// Move delays are index / 40 seconds, so consecutive items start 0.025 s apart and tile 119
	/// starts at 2.975 s.
	/// </summary>
	private float levelAnimationSpeed = 40f;
	/// <summary>
	/// Number of LevelBuilt callbacks after which OnMapBuildFinished fires; it equals the 15 * 8
	/// tile count.
	/// </summary>
	private int levelTilesMax = 120;
	
	public int trialLevelAmount = 5;

	// Use this for initialization
	void Awake () {	
			
		// Read from the array length, which is fixed at 40 by the field initializer, before any
		// entry is assigned.
		levelCount = levels.Length;	
		
		//Each level will contain 15 by 8 tiles, the tiles are numbered sequentially starting in 0 and ending in 119
		//The name of the tile represents the kind of element that must be saved in that position
		
		levels[0] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,0,0,0,0,0,0,6,0,0,0,0,0,0,6,6,0,0,0,0,0,0,6,0,0,0,0,0,0,6,6,0,0,0,0,0,0,6,0,0,5,0,0,4,6,6,0,0,0,5,0,0,6,0,0,0,0,1,0,6,6,0,0,0,0,0,0,6,0,0,0,0,0,0,6,6,0,0,0,0,0,0,6,0,0,0,0,0,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		// Each string must split into at most 120 entries, since each entry is stored into the
		// 120-slot currentTiles array during rendering.
		levels[1] = "6,9,6,6,6,6,6,6,6,6,6,6,6,6,6,8,0,0,0,0,0,0,6,0,0,6,0,0,0,6,6,6,0,0,0,0,0,6,0,0,0,0,0,0,6,6,6,0,2,13,0,0,6,0,0,0,0,0,6,6,6,0,0,1,4,0,0,6,6,0,0,3,4,0,6,6,0,0,0,0,0,0,6,0,0,5,2,1,0,6,6,0,0,0,0,0,0,6,0,0,0,6,0,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[2] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,3,0,3,0,3,5,6,5,4,0,4,0,4,6,6,0,3,0,0,0,3,6,0,0,4,0,4,0,10,6,3,0,6,6,3,0,6,0,4,6,6,0,4,6,6,0,3,6,6,0,3,6,0,0,6,6,0,0,10,6,3,0,3,0,3,0,6,0,4,0,4,0,4,6,6,0,3,0,3,0,3,6,0,0,4,0,4,0,10,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[3] = "6,6,9,9,9,9,6,6,9,9,9,9,9,9,6,6,9,0,0,6,0,6,6,4,3,0,4,3,0,10,8,2,0,4,0,0,5,10,4,4,4,4,14,4,10,8,2,0,4,6,1,4,10,4,4,4,4,4,4,10,8,2,0,4,0,0,4,10,4,4,4,4,4,4,10,8,2,0,4,6,0,4,10,4,4,4,4,4,4,10,8,0,0,4,0,0,0,10,4,0,4,0,4,0,10,6,7,7,7,7,7,7,6,7,7,7,7,7,7,6";
		
		levels[4] = "6,9,6,6,6,6,6,6,6,6,6,6,6,6,6,6,0,0,0,0,0,6,6,0,0,0,0,0,0,6,6,0,0,0,4,0,0,6,0,0,0,6,0,0,6,6,1,4,5,1,4,0,6,0,0,0,0,6,0,6,6,0,1,4,0,1,4,6,0,6,0,5,0,6,6,6,0,0,1,4,0,1,6,0,0,6,0,0,0,6,6,6,0,0,0,0,6,6,0,0,0,0,0,0,10,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[5] = "6,9,6,6,6,9,9,6,9,6,6,6,6,9,6,8,0,0,0,0,0,2,8,0,3,0,0,0,0,10,6,0,6,0,0,0,0,8,0,4,0,0,6,0,6,6,0,0,8,13,0,0,6,0,0,13,10,0,0,6,6,0,3,1,10,0,0,6,0,0,8,1,0,0,6,6,0,2,0,0,6,0,6,0,6,0,0,2,0,10,8,0,0,0,0,0,2,8,0,0,0,0,1,0,10,6,7,6,6,6,6,7,6,7,6,6,6,6,7,6";
		
		levels[6] = "6,9,6,6,6,6,6,6,6,6,6,6,6,6,6,6,0,0,0,0,0,6,6,6,0,0,0,0,6,6,6,0,0,0,4,0,0,6,0,2,1,0,4,0,6,6,0,3,5,1,0,0,6,2,1,0,0,1,4,6,6,0,2,0,0,1,4,6,0,0,0,5,0,0,6,6,0,0,1,4,0,0,6,0,1,4,0,0,0,6,6,6,0,0,0,0,6,6,6,0,1,4,0,0,10,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[7] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,0,0,0,0,0,0,6,6,0,0,3,0,6,6,6,0,8,2,0,6,0,6,0,2,2,2,0,0,6,6,2,0,0,0,4,5,6,0,2,0,0,2,0,6,6,2,1,4,4,4,0,6,0,0,2,2,0,0,6,6,0,6,0,0,6,0,10,0,0,0,0,5,4,6,6,0,0,2,0,4,0,6,6,2,0,2,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[8] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,0,3,0,0,6,6,6,0,0,3,0,6,6,6,0,2,2,3,0,0,6,0,0,2,2,13,0,6,6,2,1,6,3,4,0,6,0,2,1,6,3,4,6,6,0,1,4,14,3,3,6,0,0,1,4,4,0,6,6,0,0,1,0,0,0,10,0,0,0,1,0,0,6,6,6,0,0,2,0,0,6,6,2,0,0,4,6,6,6,6,6,6,6,7,7,6,6,7,6,6,7,6,6";
		
		levels[9] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,0,3,0,6,6,6,6,6,5,3,0,6,6,6,0,3,4,4,0,6,6,6,0,3,4,4,0,6,8,2,3,0,1,14,6,6,6,2,3,0,1,4,6,6,0,2,2,1,0,6,6,6,0,2,2,1,0,6,6,6,0,1,0,6,6,6,6,6,0,1,0,6,6,6,6,6,6,6,6,6,6,6,6,6,7,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[10] = "6,6,9,9,6,9,6,6,6,6,6,6,6,9,6,6,6,0,0,6,0,6,6,0,6,3,0,0,0,6,8,2,0,4,0,0,5,10,2,3,0,2,1,10,6,8,2,0,4,6,1,4,10,3,2,0,0,0,4,6,8,2,0,4,0,2,2,8,6,2,6,3,1,0,10,8,2,0,4,6,2,2,8,3,5,0,0,0,6,6,8,0,0,4,0,0,0,10,0,0,0,0,2,0,6,6,7,7,7,7,7,7,6,6,6,6,6,7,7,6";
		
		levels[11] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,0,6,3,0,3,1,6,0,6,3,0,3,1,6,6,2,3,0,0,0,10,10,2,3,0,2,2,8,6,6,3,2,0,6,3,4,6,3,2,0,0,3,4,6,6,4,2,0,3,5,2,6,10,2,6,3,0,2,6,6,10,0,0,2,0,0,6,4,5,0,0,0,6,6,6,1,0,0,2,3,10,6,1,0,0,0,3,4,6,6,6,6,6,6,6,7,6,6,6,6,6,6,7,6";
		
		levels[12] = "6,6,6,6,6,6,6,6,6,6,9,6,6,6,6,6,0,0,2,0,0,0,6,0,0,0,0,0,0,6,6,0,2,0,0,0,0,8,0,0,0,6,0,0,6,6,0,0,6,6,6,6,6,7,6,6,6,6,0,6,6,0,5,10,6,6,6,6,5,0,6,6,6,0,6,8,0,0,0,0,0,0,6,0,0,0,0,0,0,6,6,0,0,0,0,0,0,6,0,0,0,4,0,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[13] = "6,6,9,6,6,6,6,6,9,6,6,6,6,6,6,6,0,0,2,3,0,3,8,0,0,0,3,0,0,10,6,0,0,0,3,0,0,6,6,0,0,10,4,0,6,6,0,0,0,4,0,0,6,0,6,0,0,10,9,6,6,0,4,0,6,6,6,8,0,0,4,7,0,0,6,6,9,1,0,0,0,0,6,3,0,0,0,0,4,6,6,5,0,4,0,0,0,6,5,0,10,0,6,1,6,6,7,6,6,6,6,6,6,6,6,6,7,6,6,6";
		
		levels[14] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,0,0,0,6,9,0,6,0,0,0,0,0,0,6,6,0,0,6,6,0,5,6,0,0,0,0,0,10,6,6,0,6,6,0,0,0,6,0,0,0,0,6,6,6,6,6,8,0,0,0,0,6,0,0,0,6,6,5,10,6,9,0,4,0,1,0,6,0,0,6,8,0,0,6,6,0,0,0,0,0,0,6,0,10,6,0,0,0,6,6,6,7,6,6,6,7,6,6,6,6,6,7,6,6";
		
		levels[15] = "6,9,9,9,9,9,9,6,6,6,6,6,6,6,6,8,0,0,0,0,0,0,10,3,2,0,0,14,0,6,8,2,1,6,1,14,1,10,0,1,6,4,1,4,6,8,0,0,1,0,1,4,10,2,1,3,1,0,4,6,8,2,1,0,4,6,0,10,2,3,0,1,4,4,6,8,2,2,1,6,3,4,10,0,0,6,4,0,0,6,8,2,0,0,0,0,0,10,1,4,0,1,0,6,6,6,7,7,7,7,7,7,6,6,6,7,6,7,6,6";
		
		levels[16] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,8,0,0,0,6,9,0,6,0,0,0,3,0,0,6,6,6,7,0,0,0,0,6,0,0,0,0,0,0,6,6,0,0,0,8,0,6,6,2,1,4,0,0,0,10,6,0,6,6,6,0,6,6,0,0,0,0,0,6,6,6,0,6,0,0,0,6,8,0,6,6,0,0,0,10,6,0,6,5,6,6,6,6,5,0,0,0,0,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,7,6";
		
		levels[17] = "6,6,6,6,6,9,6,6,6,6,9,6,6,6,6,6,0,0,0,0,0,5,6,0,0,0,0,0,0,6,6,0,2,0,0,0,0,6,0,0,0,0,2,0,6,6,0,0,6,6,0,0,8,1,0,6,6,0,1,6,6,0,0,6,6,0,0,6,0,0,6,6,0,0,6,8,1,0,0,0,0,4,6,0,1,0,0,0,1,10,6,1,0,0,0,0,0,6,0,0,0,0,0,11,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[18] = "6,6,6,6,6,6,6,6,6,6,6,9,6,6,6,6,0,0,2,8,0,5,6,5,6,0,0,0,0,6,6,6,3,0,9,0,4,6,0,0,0,0,4,0,6,6,2,0,0,0,0,0,6,0,10,0,0,6,6,6,6,0,0,0,0,0,3,10,0,0,0,3,0,0,6,8,0,0,0,6,0,0,6,0,6,0,6,0,0,6,6,0,0,2,8,0,0,6,0,0,0,0,0,0,6,6,6,6,6,6,6,6,6,6,6,6,6,7,6,6";
		
		levels[19] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,8,0,13,6,6,6,0,6,6,6,6,6,6,6,6,6,0,0,0,6,6,0,0,9,6,6,6,6,6,6,6,0,7,0,6,6,0,0,0,6,9,6,6,6,6,0,0,0,0,6,6,0,0,0,0,0,6,6,6,6,0,0,3,0,6,6,0,0,0,6,0,0,6,6,0,0,0,2,0,0,6,0,0,6,4,5,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,7,6";
		
		levels[20] = "6,6,6,6,6,6,6,6,6,6,6,6,9,6,6,6,0,0,0,0,0,0,8,0,0,0,2,0,4,6,6,0,0,0,0,6,0,6,0,0,0,0,0,0,6,6,0,1,0,6,0,0,10,0,0,0,0,0,0,6,6,0,0,6,0,0,6,6,0,6,0,0,0,0,6,6,0,0,0,0,6,0,6,0,0,0,0,0,0,10,6,0,0,5,6,0,0,8,0,0,5,0,0,0,6,6,7,6,6,6,6,6,6,6,6,6,6,7,6,6";
		
		levels[21] = "6,6,6,9,6,6,9,6,9,6,6,6,6,6,6,6,6,6,0,0,6,0,10,4,6,0,0,0,0,6,6,6,6,0,0,6,6,6,6,6,0,10,6,7,6,6,0,0,0,0,0,0,6,0,0,0,0,0,6,6,6,0,7,6,6,6,0,6,0,7,0,6,0,6,6,6,0,0,6,0,8,0,6,0,6,0,6,0,10,6,6,6,0,6,6,6,5,8,0,0,0,6,5,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[22] = "6,6,6,6,9,6,6,6,6,9,6,6,6,6,6,6,0,0,0,0,0,0,6,0,5,0,0,0,0,6,6,0,10,0,0,9,0,6,0,6,0,0,7,0,6,6,0,0,0,0,0,0,6,0,0,0,0,0,0,6,6,0,6,9,6,6,0,6,0,7,0,0,7,0,6,6,0,6,0,0,6,0,6,0,6,6,9,6,0,6,6,5,0,0,0,0,0,6,0,0,0,0,0,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[23] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,1,6,6,1,6,6,0,6,0,6,6,6,6,8,0,0,6,6,0,0,6,6,0,9,0,4,6,6,6,0,6,0,5,6,0,6,0,6,0,5,0,6,6,6,0,0,0,0,0,0,6,6,0,0,8,0,6,6,6,6,0,6,6,0,6,6,6,0,0,0,0,10,6,6,6,0,0,0,0,6,6,6,6,6,7,6,6,6,6,6,6,7,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[24] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,0,0,0,0,6,6,6,0,0,0,0,6,6,6,6,0,2,3,0,6,6,6,0,2,3,0,6,6,6,6,0,1,14,0,6,6,6,0,1,14,0,6,6,6,6,0,0,0,0,6,6,6,0,0,0,0,6,6,6,6,6,6,7,6,6,6,8,0,0,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[25] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,0,0,0,0,0,0,6,0,0,6,6,6,6,6,6,0,0,0,0,6,0,6,0,7,9,5,6,6,6,6,0,0,10,4,6,6,8,0,0,0,0,0,6,6,6,0,0,0,0,0,0,6,0,0,0,0,0,6,6,6,6,9,0,10,9,0,6,6,6,0,6,0,0,10,6,0,5,0,0,0,0,6,6,6,7,6,0,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[26] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,15,0,15,0,15,0,6,0,15,0,0,15,0,6,6,0,0,0,0,0,0,6,0,0,0,6,0,0,6,6,0,15,0,15,0,15,6,15,0,0,5,0,15,6,6,0,0,5,0,0,0,6,0,0,0,0,6,0,6,6,15,0,15,0,15,0,6,0,15,0,0,15,0,6,6,0,0,0,0,0,0,6,0,0,0,0,0,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[27] = "6,9,6,9,9,6,6,6,6,6,6,6,6,6,6,6,4,4,0,0,0,0,6,0,0,3,3,0,0,6,6,0,3,0,0,3,0,8,0,0,0,0,0,0,6,6,2,6,4,0,10,4,6,0,2,0,2,3,0,6,6,2,6,4,2,6,4,6,0,1,4,0,4,0,6,6,0,1,0,0,1,0,6,0,0,0,0,0,0,6,6,0,0,0,0,0,5,6,2,2,0,0,6,5,6,6,6,6,6,6,6,6,6,6,7,6,6,6,6,6";
		
		levels[28] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,13,0,0,10,0,10,6,6,6,8,0,6,0,6,6,6,8,0,6,0,6,6,0,0,0,0,0,0,6,6,0,6,0,0,0,10,6,5,7,0,0,6,7,6,6,0,6,7,0,6,6,6,6,6,0,0,0,6,6,6,0,0,0,0,0,0,6,6,6,0,7,0,6,6,6,6,6,0,6,6,6,6,0,0,6,6,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[29] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,9,6,6,6,6,6,6,0,0,0,0,0,6,6,8,2,0,0,3,0,6,6,0,0,0,2,0,6,6,8,3,0,0,4,4,6,6,0,0,6,0,0,6,6,6,0,0,0,3,4,6,6,0,0,0,7,14,6,6,6,0,6,0,0,0,6,6,0,0,3,0,6,6,6,6,5,6,6,0,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[30] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,0,5,6,6,6,6,6,0,0,6,6,6,6,6,0,7,0,6,9,6,6,5,0,0,6,6,6,6,4,0,0,2,6,0,2,0,0,2,0,6,6,9,0,0,0,6,6,8,0,0,0,0,0,0,6,6,0,0,0,6,6,6,6,0,0,6,7,6,6,6,6,0,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[31] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,0,0,6,6,0,0,6,6,6,6,6,4,6,6,6,0,0,0,0,0,0,6,6,6,6,6,0,10,6,6,0,6,0,0,6,0,6,6,6,6,6,0,6,6,6,0,0,1,0,0,5,6,6,5,10,0,0,2,6,6,0,10,0,0,10,0,6,0,0,0,0,0,0,6,6,0,6,0,0,8,0,6,0,0,0,1,0,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[32] = "6,6,6,6,9,6,6,6,6,6,6,6,6,6,6,6,0,0,0,0,0,0,6,0,6,6,6,6,0,6,6,6,5,0,0,0,6,6,0,0,10,8,5,0,6,6,6,6,0,0,6,6,8,0,0,0,0,0,0,6,6,6,6,0,0,10,6,6,0,0,0,0,0,6,6,6,6,0,0,0,4,6,6,0,0,6,6,0,0,6,6,0,0,0,0,0,0,6,0,6,6,6,7,0,6,6,6,7,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[33] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,5,0,4,0,0,0,6,0,0,6,6,0,3,6,6,7,0,0,0,0,0,6,0,0,6,6,5,0,6,6,6,0,0,0,7,0,6,2,0,6,6,0,0,6,6,0,0,0,0,10,6,6,0,0,0,6,0,0,6,6,0,4,0,0,0,0,6,0,0,0,0,0,0,6,6,0,0,6,6,0,0,6,0,6,0,0,0,1,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[34] = "6,6,6,6,6,9,6,6,6,6,6,6,6,6,6,6,6,6,0,4,2,6,6,6,4,0,2,9,0,6,6,0,0,3,0,6,0,6,6,0,6,0,0,0,6,6,0,0,6,0,0,0,6,4,0,0,0,8,0,6,6,7,0,0,0,6,7,6,6,6,6,0,10,6,6,6,6,8,0,6,6,6,6,6,0,0,0,6,6,6,6,6,6,5,6,6,6,6,6,5,6,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,7,6,6,6";
		
		levels[35] = "6,6,6,6,9,6,6,6,6,6,9,6,6,6,6,6,6,6,6,5,0,0,6,6,6,0,0,5,10,6,6,8,0,0,0,6,0,6,6,6,0,9,0,6,6,6,6,0,6,0,0,0,6,0,0,0,0,0,6,6,6,6,0,0,0,0,6,6,0,6,0,0,0,0,6,6,6,7,0,7,0,6,6,0,0,0,0,7,0,6,6,6,6,0,0,0,6,6,6,6,8,0,0,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[36] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,9,6,8,5,6,6,6,0,6,5,6,6,0,6,6,0,0,6,0,6,6,6,0,10,0,9,6,0,6,8,0,0,0,0,6,6,6,0,0,0,0,0,0,6,6,6,0,10,0,0,0,6,6,6,4,0,6,7,6,6,6,0,6,0,0,0,6,8,0,0,0,0,0,6,6,6,0,0,0,6,6,6,0,0,0,10,6,6,6,6,6,7,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[37] = "6,6,6,6,9,6,6,6,6,6,6,6,6,6,6,6,4,0,0,0,0,0,6,0,0,6,8,0,0,6,6,0,5,6,6,0,0,6,0,0,6,6,0,0,10,6,0,0,4,0,0,7,6,0,0,0,0,0,9,6,6,0,0,0,0,0,0,6,0,0,5,0,0,0,6,6,2,0,6,6,0,0,6,0,0,6,6,0,4,6,6,0,0,0,0,0,0,6,0,0,0,0,0,6,6,6,7,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[38] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,0,10,0,6,6,6,6,0,0,9,6,6,6,6,8,0,0,0,6,6,0,0,0,0,0,6,6,6,8,0,0,0,9,6,6,6,0,0,0,10,0,6,6,6,0,0,0,0,0,6,6,6,0,6,0,0,6,6,6,0,0,0,10,6,6,6,8,0,0,0,0,6,6,6,14,0,0,6,6,6,6,5,0,0,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		levels[39] = "6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,0,0,0,10,5,10,6,6,6,8,5,6,0,6,6,6,8,0,6,0,6,6,0,0,0,0,0,0,6,8,0,6,0,0,0,10,6,0,7,0,0,6,7,6,6,0,6,7,0,6,6,6,6,6,0,3,0,6,6,6,0,0,0,0,0,0,6,6,6,0,10,0,6,6,6,6,6,0,10,6,6,6,0,0,6,8,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
		
		// Player positions, given as column and row in the tile grid
		startPositions[0]="2,2,9,2";
		startPositions[1]="3,3,12,5";
		startPositions[2]="1,6,13,6";
		startPositions[3]="1,2,9,2";
		startPositions[4]="1,1,13,6";
		startPositions[5]="3,4,11,4";
		startPositions[6]="1,1,13,6";
		startPositions[7]="1,3,10,4";
		startPositions[8]="2,2,10,4";
		startPositions[9]="2,2,12,4";
		startPositions[10]="1,2,10,5";
		startPositions[11]="3,5,10,5";
		startPositions[12]="4,1,12,1";
		startPositions[13]="1,1,13,1";
		startPositions[14]="1,6,13,5";
		startPositions[15]="1,6,8,2";
		startPositions[16]="2,1,11,2";
		startPositions[17]="5,5,8,1";
		startPositions[18]="1,6,8,6";
		startPositions[19]="2,4,9,5";
		startPositions[20]="6,2,12,5";
		startPositions[21]="4,3,10,4";
		startPositions[22]="3,2,11,3";
		startPositions[23]="1,4,9,5";
		startPositions[24]="3,4,11,3";
		startPositions[25]="4,4,11,4";
		startPositions[26]="3,2,9,4";
		startPositions[27]="1,5,11,2";
		startPositions[28]="4,3,10,4";
		startPositions[29]="1,6,11,5";
		startPositions[30]="5,1,12,2";
		startPositions[31]="4,3,11,4";
		startPositions[32]="4,5,11,3";
		startPositions[33]="3,3,11,5";
		startPositions[34]="2,4,9,3";
		startPositions[35]="5,4,11,4";
		startPositions[36]="2,3,9,5";
		startPositions[37]="2,5,10,3";
		startPositions[38]="3,4,10,3";
		startPositions[39]="4,3,10,4";
	}
	
	public void RenderCurrentLevel()
	{
		// Falls back to level 0 when nothing has been saved yet.
		int level = 0;
		if(PlayerPrefs.HasKey ("currentLevel"))
		{
			level = PlayerPrefs.GetInt ("currentLevel");
		}
		
		
		// Writing the value back guarantees the key exists afterward, even on the first run.
		PlayerPrefs.SetInt ("currentLevel", level);
		
		// A saved index outside 0 to 39 makes this indexing throw.
		currentLevelStringArray = levels[level].Split(',');
		
		//Same code for generating the stage as in the RenderLevel() function
		//Save the reference to the prefab and create it in the world
		
		int levelnumber = 0;
		for(levelnumber = 0; levelnumber < currentLevelStringArray.Length; levelnumber++)
		{
			// Each entry is used directly as the Resources path, so a prefab must exist whose name
			// is exactly that number string.
			GameObject tempPrefab = (GameObject) Instantiate(Resources.Load(currentLevelStringArray[levelnumber]));
			currentTiles[levelnumber] = tempPrefab;
			//Set the position depending on the resulting x,y from a 15 by 8 matrix
			tempPrefab.transform.position = new Vector3(offsetX + (levelnumber % mapWidth), tileOriginY, offsetY -Mathf.Floor(levelnumber/mapWidth));
			// In animated mode the tile is created at tileOriginY and then moved to y = 0; the
			// prefab must carry a LevelTileMovement component, or the cast yields null and the
			// next line throws.
			if(animated)
			{
				LevelTileMovement levelMove = tempPrefab.GetComponent("LevelTileMovement") as LevelTileMovement;
				levelMove.newTileTransform = new Vector3(offsetX + (levelnumber % mapWidth), 0f, offsetY -Mathf.Floor(levelnumber/mapWidth));
				// Invoke calls the method by name after levelnumber / 40 seconds, so tiles settle
				// in reading order, one row after another.
				levelMove.Invoke ("setTilePositionAnimatedPresetPosition", levelnumber/levelAnimationSpeed);
				// Every tile's finished move adds one to levelTilesAdded through LevelBuilt.
				levelMove.OnMovementFinished += LevelBuilt;
			}
		}
		
		// Entries are player1 column, player1 row, player2 column, player2 row; int.Parse throws
		// on a malformed entry.
		string[] playerPos = startPositions[level].Split(',');
		
		player1x = int.Parse(playerPos[0]);
		player1y = int.Parse(playerPos[1]);
		player2x = int.Parse(playerPos[2]);
		player2y = int.Parse(playerPos[3]);
		
		player1 = (GameObject) Instantiate(Resources.Load("Player1"));
		
		// Example: start position "2,2,9,2" puts player 1 at x = -7 + 2 = -5, z = 3.5 - 2 = 1.5,
		// 0.8 above tileOriginY.
		player1.transform.position = new Vector3(offsetX + player1x,tileOriginY + 0.8f, offsetY -player1y);
		
		player2 = (GameObject) Instantiate(Resources.Load("Player2"));
		
		player2.transform.position = new Vector3(offsetX + player2x,tileOriginY + 0.8f, offsetY -player2y);
		
		
		currentPlayers [0] = player1;
		currentPlayers [1] = player2;
		
		
		// Players follow the same animated path as the tiles, ending at y = 0.8 instead of 0.
		if(animated)
		{
			LevelTileMovement levelMove = player1.GetComponent("LevelTileMovement") as LevelTileMovement;
			levelMove.newTileTransform = new Vector3(offsetX + player1x, 0.8f, offsetY - player1y);
			// After the tile loop levelnumber equals the tile count, 120, so player 1 starts at
			// 120 / 40 = 3 s, just after the last tile.
			levelMove.Invoke ("setTilePositionAnimatedPresetPosition", levelnumber/levelAnimationSpeed);
			levelMove.OnMovementFinished += LevelBuilt;
			// Incrementing gives player 2 a delay of 121 / 40 = 3.025 s.
			levelnumber++;
			
			levelMove = player2.GetComponent("LevelTileMovement") as LevelTileMovement;
			levelMove.newTileTransform = new Vector3(offsetX + player2x, 0.8f, offsetY - player2y);
			levelMove.Invoke ("setTilePositionAnimatedPresetPosition", levelnumber/levelAnimationSpeed);
			levelMove.OnMovementFinished += LevelBuilt;
		}
		
		
	}
	
	/// <summary>
	/// Counts finished moves from both tiles and players; levelTilesAdded is shared with
	/// LevelDestroyed and is only reset by counting down.
	/// </summary>
	private void LevelBuilt()
	{
		levelTilesAdded++;
		
		// The test is for equality, so the event fires once, on the callback that makes the count
		// exactly 120; an animated build sends 122 callbacks, 120 tiles plus 2 players.
		if(levelTilesAdded == levelTilesMax && OnMapBuildFinished != null)
		{
			OnMapBuildFinished();
		}
	}
	
	/// <summary>
	/// Each finished drop takes one off the count that LevelBuilt built up.
	/// </summary>
	private void LevelDestroyed()
	{
		//Same thing designed for both tiles and players
		levelTilesAdded--;
		
		// Fires on the callback that brings the count to exactly zero.
		if(levelTilesAdded == 0 && OnMapDestroyFinished != null)
		{
			OnMapDestroyFinished();
		}
	}
	
	//A helper function that is used to dynamicaly generate our game stage using the value of our most simple level array
	public void RenderLevel(int currentLevel)
	{
		// Saving the index lets a later RenderCurrentLevel rebuild the same level.
		PlayerPrefs.SetInt ("currentLevel", currentLevel);
		
		// Same build steps as RenderCurrentLevel, but the level comes from the caller rather than
		// PlayerPrefs; an index outside 0 to 39 throws here.
		currentLevelStringArray = levels[currentLevel].Split(',');
		
		//Save the reference to the prefab and create it in the world
		
		int levelnumber = 0;
		for(levelnumber = 0; levelnumber < currentLevelStringArray.Length; levelnumber++)
		{
			GameObject tempPrefab = (GameObject) Instantiate(Resources.Load(currentLevelStringArray[levelnumber]));
			currentTiles[levelnumber] = tempPrefab;
			//Set the position depending on the resulting x,y from a 15 by 8 matrix
			tempPrefab.transform.position = new Vector3(offsetX + (levelnumber % mapWidth), tileOriginY, offsetY -Mathf.Floor(levelnumber/mapWidth));
			if(animated)
			{
				LevelTileMovement levelMove = tempPrefab.GetComponent("LevelTileMovement") as LevelTileMovement;
				levelMove.newTileTransform = new Vector3(offsetX + (levelnumber % mapWidth), 0f, offsetY -Mathf.Floor(levelnumber/mapWidth));
				levelMove.Invoke ("setTilePositionAnimatedPresetPosition", levelnumber/levelAnimationSpeed);
				levelMove.OnMovementFinished += LevelBuilt;
			}
		}
		
		string[] playerPos = startPositions[currentLevel].Split(',');
		
		player1x = int.Parse(playerPos[0]);
		player1y = int.Parse(playerPos[1]);
		player2x = int.Parse(playerPos[2]);
		player2y = int.Parse(playerPos[3]);
		
		player1 = (GameObject) Instantiate(Resources.Load("Player1"));
		
		player1.transform.position = new Vector3(offsetX + player1x,tileOriginY + 0.8f, offsetY -player1y);
		
		player2 = (GameObject) Instantiate(Resources.Load("Player2"));
		
		player2.transform.position = new Vector3(offsetX + player2x,tileOriginY + 0.8f, offsetY -player2y);
		
		
		currentPlayers [0] = player1;
		currentPlayers [1] = player2;
		
		
		if(animated)
		{
			LevelTileMovement levelMove = player1.GetComponent("LevelTileMovement") as LevelTileMovement;
			levelMove.newTileTransform = new Vector3(offsetX + player1x, 0.8f, offsetY - player1y);
			// As in RenderCurrentLevel, the players start at 120 / 40 = 3 s and 121 / 40 = 3.025
			// s, after every tile.
			levelMove.Invoke ("setTilePositionAnimatedPresetPosition", levelnumber/levelAnimationSpeed);
			levelMove.OnMovementFinished += LevelBuilt;
			levelnumber++;
			
			levelMove = player2.GetComponent("LevelTileMovement") as LevelTileMovement;
			levelMove.newTileTransform = new Vector3(offsetX + player2x, 0.8f, offsetY - player2y);
			levelMove.Invoke ("setTilePositionAnimatedPresetPosition", levelnumber/levelAnimationSpeed);
			levelMove.OnMovementFinished += LevelBuilt;
		}
	}
	
	/// <summary>
	/// playerNumber 0 is Player1 and 1 is Player2; any other value throws.
	/// </summary>
	public Vector3 getPlayerTransformPosition(int playerNumber)
	{
		return currentPlayers[playerNumber].transform.position;
	}
	
	/// <summary>
	/// Sends every item back to tileOriginY and counts the drops down through LevelDestroyed; it
	/// needs a prior render, because currentPlayers and currentTiles are read without null checks.
	/// </summary>
	public void RemoveLevelItemsAnimated()
	{
		LevelTileMovement levelMove;
		GameObject currentGameObject;
		Vector3 currentTileTransform;

		// The players always drop, but only an animated build counted them up
		if(!animated)
		{
			// Example: after a static build the counter is 0; adding 2 lets the two player drops
			// bring it back to 0, so OnMapDestroyFinished still fires.
			levelTilesAdded += currentPlayers.Length;
		}

		//Handle Player 1 first

		currentGameObject = currentPlayers[0];

		levelMove = currentGameObject.GetComponent("LevelTileMovement") as LevelTileMovement;


		currentTileTransform = currentGameObject.transform.position;
		// Only the height changes, so each item drops straight down in place.
		currentTileTransform.y = tileOriginY;

		levelMove.newTileTransform = currentTileTransform;

		// A delay of 0 / 40 = 0 seconds starts player 1 at once.
		levelMove.Invoke ("setTilePositionAnimatedPresetPosition", 0/levelAnimationSpeed);

		// Swapping handlers makes a finished move count down instead of up; removing a handler
		// that was never added leaves the event unchanged.
		levelMove.OnMovementFinished -= LevelBuilt;
		levelMove.OnMovementFinished += LevelDestroyed;


		//Now Player 2

		currentGameObject = currentPlayers[1];

		levelMove = currentGameObject.GetComponent("LevelTileMovement") as LevelTileMovement;


		currentTileTransform = currentGameObject.transform.position;
		currentTileTransform.y = tileOriginY;

		levelMove.newTileTransform = currentTileTransform;

		// Player 2 follows 1 / 40 = 0.025 s later, since the float speed makes this a float
		// division.
		levelMove.Invoke ("setTilePositionAnimatedPresetPosition", 1/levelAnimationSpeed);

		levelMove.OnMovementFinished -= LevelBuilt;
		levelMove.OnMovementFinished += LevelDestroyed;


		//Now the tiles

		int levelnumber = 0;
		// Loops over the array's full length of 120 rather than the split string, so every slot
		// must hold an object.
		for(levelnumber = 0; levelnumber < currentTiles.Length; levelnumber++)
		{
			currentGameObject = currentTiles[levelnumber];
			currentTileTransform = currentGameObject.transform.position;
			// The target is computed for every tile, but it is only used in animated mode; static
			// tiles are left where they are.
			currentTileTransform.y = tileOriginY;

			//Animate the level item only if it's animated
			if (animated)
			{
			levelMove = currentGameObject.GetComponent("LevelTileMovement") as LevelTileMovement;




			levelMove.newTileTransform = currentTileTransform;

			// Tile delays run from 0 s up to 119 / 40 = 2.975 s, so the tiles start dropping
			// alongside the players.
			levelMove.Invoke ("setTilePositionAnimatedPresetPosition", levelnumber/levelAnimationSpeed);

			levelMove.OnMovementFinished -= LevelBuilt;
			// In a static build the tiles never join this count, so only the two player drops move
			// it back to zero.
			levelMove.OnMovementFinished += LevelDestroyed;
			}
		}
	}
	
	//Return the tile type at a tile index or next to it, read from the split level array
	public int CenterTileForPosition(int tile)
	{
		// Tile indices are row * 15 + column in the last rendered level, and the entry is parsed
		// again on every call.
		return int.Parse(currentLevelStringArray[tile]);
	}
	
	public int UpTileForPosition(int tile)
	{
		// One row up is 15 entries back; any tile in the top row gives a negative index and
		// throws.
		return int.Parse(currentLevelStringArray[tile-mapWidth]);
	}
	
	public int DownTileForPosition(int tile)
	{
		// One row down is 15 entries ahead; any tile in the bottom row gives an index past 119 and
		// throws.
		return int.Parse(currentLevelStringArray[tile+mapWidth]);
	}
	
	public int LeftTileForPosition(int tile)
	{
		// Only 1 is subtracted, so for a first-column tile such as 15 this reads tile 14, the last
		// column of the row above.
		return int.Parse(currentLevelStringArray[tile - 1]);
	}
	
	public int RightTileForPosition(int tile)
	{
		// For a last-column tile such as 14 this reads tile 15, the first column of the next row.
		return int.Parse(currentLevelStringArray[tile + 1]);
	}
	
	public GameObject getPlayerForIndex(int index)
	{
		// index 0 returns Player1 and 1 returns Player2, as stored by the last render.
		return currentPlayers [index];
	}
}
