/*
 * Tests drive the game with no engine: each test resets the saved values and the OUYA switch,
 * captures console output and registers the host's prefabs and scenes. It then loads a scene,
 * plays frames with typed buttons, and checks the saved level, the loaded scene, the printed board
 * rows and the store log. Open saves the level before loading, so the scene's scripts read it when
 * they start. PayOnAndroid and the OUYA switch decide whether the store answers paid or unpaid.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static state, so the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game through the example's own prefabs and scenes
public class GameTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so this log holds only one test's console and
	/// Debug.Log output.
	/// </summary>
	StringWriter log = new StringWriter();

	public GameTests() {
		PlayerPrefs.DeleteAll();
		OuyaSDK.runningOnOUYA = false;
		Console.SetOut(log);
		Host.Register();
	}

	/// <summary>
	/// The first of Play's 200 frames ends by building the scene, and the frames after it run Start
	/// and Update.
	/// </summary>
	static void Open(string scene, int level) {
		PlayerPrefs.SetInt("currentLevel", level);
		Application.LoadLevel(scene);
		Host.Play("");
	}

	static void PayOnAndroid() {
		// The stores are objects in the open scene, so paying sets the flag on the current scene's
		// store object.
		GameObject.Find("AndroidProductsGO").GetComponent<PurchaseAlertAndroid>().purchased = true;
	}

	static MapHelper SceneMapHelper() {
		return GameObject.Find("MapHelper").GetComponent<MapHelper>();
	}

	[Fact]
	public void TitleShowsTheSavedLevelOrLevelZero() {
		Application.LoadLevel("Title");
		Host.Play("");
		// Row 2 of level 0 with both players in it; a fresh state has no saved level, and GetInt
		// reads that as 0.
		Assert.Equal("  6  0 P1  0  0  0  0  6  0 P2  0  0  0  0  6", Host.Board()[2]);
		Assert.Equal(0, PlayerPrefs.GetInt("currentLevel"));

		Open("Title", 4);
		Assert.Equal("  6 P1  0  0  0  0  6  6  0  0  0  0  0  0  6", Host.Board()[1]);
		Assert.Equal("  6  6  0  0  0  0  6  6  0  0  0  0  0 P2 10", Host.Board()[6]);
	}

	[Fact]
	public void TitleLeftAndRightStepAndWrapTheSavedLevel() {
		Open("Title", 1);
		Host.Play("RIGHT");
		Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
		Assert.Equal("Title", Application.loadedLevelName);

		// Paid steps wrap at the ends: 39 plus one goes to 0, and 0 minus one goes back to 39.
		Open("Title", 39);
		PayOnAndroid();
		Host.Play("RIGHT");
		Assert.Equal(0, PlayerPrefs.GetInt("currentLevel"));
		PayOnAndroid();
		Host.Play("LEFT");
		Assert.Equal(39, PlayerPrefs.GetInt("currentLevel"));

		Open("Title", 4);
		PayOnAndroid();
		Host.Play("RIGHT");
		Assert.Equal(5, PlayerPrefs.GetInt("currentLevel"));
		// No store offer is logged anywhere in this test.
		Assert.DoesNotContain("offered", log.ToString());
	}

	[Fact]
	public void UnpaidStepsOfferThePurchaseAndStayInTheTrial() {
		Open("Title", 4);
		Host.Play("RIGHT");
		// Unpaid, a step from 4 lands on 0 and the next one returns to 4. Each unpaid step logs
		// one Android offer, two in all.
		Assert.Equal(0, PlayerPrefs.GetInt("currentLevel"));
		Host.Play("LEFT");
		Assert.Equal(4, PlayerPrefs.GetInt("currentLevel"));
		Assert.Equal(2, log.ToString().Split("Android store: full game offered").Length - 1);
	}

	[Fact]
	public void OuyaOffersThroughItsOwnStoreAndHasNoAndroidStore() {
		OuyaSDK.runningOnOUYA = true;
		Open("Title", 4);
		// On OUYA the Android store object is never created.
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<PurchaseAlertAndroid>());
		Host.Play("RIGHT");
		Assert.Equal(0, PlayerPrefs.GetInt("currentLevel"));
		Assert.Contains("OUYA store: full game offered", log.ToString());

		Open("Title", 4);
		GameObject.Find("OuyaShowProductsGO").GetComponent<OuyaShowProducts>().purchased = 1;
		Host.Play("RIGHT");
		Assert.Equal(5, PlayerPrefs.GetInt("currentLevel"));
	}

	[Fact]
	public void ButtonsOpenTheTutorialOnceThenTheGameAndBackToTitle() {
		Open("Title", 0);
		// Level 0 with no tutorial shown yet: A opens Tutorial_0, and B there opens Game. Game's
		// PlayerMovement sets ShownTutorial, so the second B goes straight to Game.
		Host.Play("A");
		Assert.Equal("Tutorial_0", Application.loadedLevelName);
		Host.Play("B");
		Assert.Equal("Game", Application.loadedLevelName);
		Host.Play("SELECT");
		Assert.Equal("Title", Application.loadedLevelName);
		Host.Play("B");
		Assert.Equal("Game", Application.loadedLevelName);
		Host.Play("START");
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void GameRisesTheSavedLevelAndMovesBothPlayers() {
		PlayerPrefs.SetInt("currentLevel", 0);
		Application.LoadLevel("Game");
		// One frame builds the scene, so the handler can be attached before Start renders the map.
		// The map build must finish exactly once within the next 200 frames.
		Application.RunFrame();
		int built = 0;
		SceneMapHelper().OnMapBuildFinished += () => built++;
		Host.Play("");
		Assert.Equal(1, built);
		// At rest, every item sits at height 0 or 0.8.
		Assert.All(UnityEngine.Object.FindObjectsOfType<LevelTileMovement>(), item => Assert.Contains(item.transform.position.y, new[] { 0f, 0.8f }));

		// UP moves both players one row up, into row 1.
		Host.Play("UP");
		Assert.Equal("  6  0 P1  0  0  0  0  6  0 P2  0  0  0  0  6", Host.Board()[1]);
	}

	[Fact]
	public void WallsStopOnePlayerWhileTheOtherMovesAndEachDirectionStepsInTurn() {
		Open("Game", 4);
		// P1 steps from row 1 down to row 2. P2 on row 6, column 13 stays where it is.
		Host.Play("DOWN");
		Assert.Equal("  6 P1  0  0  4  0  0  6  0  0  0  6  0  0  6", Host.Board()[2]);
		Assert.Equal("  6  6  0  0  0  0  6  6  0  0  0  0  0 P2 10", Host.Board()[6]);

		// Directions apply in turn from the new tile. P1 goes up to row 1, then right to column 2.
		// P2 goes up to row 5, and the wall of code 6 at column 14 stops its right step.
		Host.Play("UP RIGHT");
		Assert.Equal("  6  0 P1  0  0  0  6  6  0  0  0  0  0  0  6", Host.Board()[1]);
		Assert.Equal("  6  0  0  1  4  0  1  6  0  0  6  0  0 P2  6", Host.Board()[5]);
	}

	[Fact]
	public void RenderLevelPlacesAndSavesTheLevelAndLookUpsReadTheNeighbours() {
		// Tutorial_0 has no MapHelper, so the test adds its own.
		Open("Tutorial_0", 0);
		MapHelper mapHelper = new GameObject("MapHelper").AddComponent<MapHelper>();
		mapHelper.RenderLevel(2);
		Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
		Assert.Equal("  6 P1  3  0  3  0  3  6  0  0  4  0  4 P2 10", Host.Board()[6]);
		// Player 1's cell is row 6, column 1: x = 1 - 7 = -6 and z = 3.5 - 6 = -2.5, at height
		// 0.8.
		Assert.Equal(new Vector3(-6f, 0.8f, -2.5f), mapHelper.getPlayerTransformPosition(0));
		Assert.Same(GameObject.Find("Player2(Clone)"), mapHelper.getPlayerForIndex(1));

		string[] board = Host.Board();
		// Tiles 16 to 103 are numbered row × 15 + column, so tile ± 15 and tile ± 1 stay on the
		// board. A player's cell reads as floor 0.
		for(int tile = 16; tile < 104; tile++) {
			string shown = board[tile / 15].Substring(tile % 15 * 3, 3).Trim();
			Assert.Equal(shown.StartsWith("P") ? "0" : shown, mapHelper.CenterTileForPosition(tile).ToString());
			Assert.Equal(mapHelper.CenterTileForPosition(tile - 15), mapHelper.UpTileForPosition(tile));
			Assert.Equal(mapHelper.CenterTileForPosition(tile + 15), mapHelper.DownTileForPosition(tile));
			Assert.Equal(mapHelper.CenterTileForPosition(tile - 1), mapHelper.LeftTileForPosition(tile));
			Assert.Equal(mapHelper.CenterTileForPosition(tile + 1), mapHelper.RightTileForPosition(tile));
		}
	}

	[Fact]
	public void RemoveLevelItemsAnimatedDropsEveryItemThenRaisesDestroyFinishedOnce() {
		Open("Game", 0);
		MapHelper mapHelper = SceneMapHelper();
		int destroyed = 0;
		mapHelper.OnMapDestroyFinished += () => destroyed++;
		mapHelper.RemoveLevelItemsAnimated();
		Host.Play("");
		Assert.Equal(1, destroyed);
		// Removal drops every item to y = -3, the Game scene's tileOriginY.
		Assert.All(UnityEngine.Object.FindObjectsOfType<LevelTileMovement>(), item => Assert.Equal(-3f, item.transform.position.y));

		// The title's board is built without animation, but its players still drop
		Open("Title", 0);
		mapHelper = SceneMapHelper();
		destroyed = 0;
		mapHelper.OnMapDestroyFinished += () => destroyed++;
		// Each further removal raises the event again, so the count goes 1, then 2.
		for(int again = 1; again <= 2; again++) {
			mapHelper.RemoveLevelItemsAnimated();
			Host.Play("");
			Assert.Equal(again, destroyed);
		}
	}

	[Fact]
	public void Level1BuildsItsBoardCentredOnTheOriginAndFacesTheCamera() {
		Open("Level1", 0);
		LevelTileMovement[] tiles = UnityEngine.Object.FindObjectsOfType<LevelTileMovement>();
		// 15 × 8 tiles span x from -7 to 7 and z from -3.5 to 3.5, centred on the origin.
		Assert.Equal(120, tiles.Length);
		Assert.Equal("  6  9  6  6  6  6  6  6  6  6  6  6  6  6  6", Host.Board()[0]);
		Assert.Equal(-7f, tiles.Min(tile => tile.transform.position.x));
		Assert.Equal(7f, tiles.Max(tile => tile.transform.position.x));
		Assert.Equal(-3.5f, tiles.Min(tile => tile.transform.position.z));
		Assert.Equal(3.5f, tiles.Max(tile => tile.transform.position.z));

		Transform camera = GameObject.Find("Main Camera").transform;
		// The camera at (0, 10, -5) faces the origin: a step of its own distance along forward
		// ends at the origin.
		Assert.True((camera.position + camera.forward * camera.position.magnitude).magnitude < 0.0001f);
	}

	[Fact]
	public void StoreObjectsAreCreatedOnlyWhenTheSceneLacksThem() {
		Open("Title", 0);
		GameObject again = new GameObject("Again");
		again.AddComponent<CreateProductGO>();
		again.AddComponent<CreateAndroidProductGO>();
		// Extra creators find the store objects the scene already has, so each store keeps a
		// single instance.
		Host.Play("");
		Assert.Single(UnityEngine.Object.FindObjectsOfType<OuyaShowProducts>());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<PurchaseAlertAndroid>());
	}
}
