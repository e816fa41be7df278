// The start: does Unity's part (the prefabs, the scenes, the frames and the typed iCade buttons),
// so that the game runs on a console.
using System;
using UnityEngine;

public static class Host {
	public static void Main(string[] args) {
		Register();
		Application.LoadLevel(args.Length > 0 ? args[0] : "Title");
		// LoadLevel only records the name. The first frame builds the scene at its end, and the
		// frames after it start the scene's scripts.
		Play("");
		Print();
		string line;
		while((line = Console.ReadLine()) != null) {
			Play(line);
			Print();
		}
	}

	public static void Register() {
		for(int code = 0; code <= 15; code++) {
			RegisterPrefab<LevelTileMovement>(code.ToString());
		}
		RegisterPrefab<LevelTileMovement>("Player1");
		RegisterPrefab<LevelTileMovement>("Player2");
		RegisterPrefab<OuyaShowProducts>("OuyaShowProductsGO");
		RegisterPrefab<PurchaseAlertAndroid>("AndroidProductsGO");

		Application.RegisterScene("Title", () => {
			MapHelper mapHelper = new GameObject("MapHelper").AddComponent<MapHelper>();
			GameObject title = new GameObject("Title");
			title.AddComponent<iCadeTitleScreen>().mapHelper = mapHelper;
			title.AddComponent<CreateProductGO>();
			title.AddComponent<CreateAndroidProductGO>();
		});
		Application.RegisterScene("Tutorial_0", () => {
			new GameObject("Tutorial").AddComponent<iCadeGeneric>().sceneName = "Game";
		});
		Application.RegisterScene("Game", () => {
			MapHelper mapHelper = new GameObject("MapHelper").AddComponent<MapHelper>();
			mapHelper.animated = true;
			mapHelper.tileOriginY = -3f;
			GameObject game = new GameObject("Game");
			game.AddComponent<iCadeGameScreen>();
			game.AddComponent<PlayerMovement>().mapHelper = mapHelper;
		});
		Application.RegisterScene("Level1", () => {
			GameObject camera = new GameObject("Main Camera");
			camera.transform.position = new Vector3(0f, 10f, -5f);
			camera.AddComponent<Camera>();
			camera.AddComponent<LevelScript>();
		});
	}

	static void RegisterPrefab<T>(string name) where T : Component, new() {
		// The new object first joins the open scene. Register takes it out again, so prefabs never
		// show on the board.
		GameObject prefab = new GameObject(name);
		prefab.AddComponent<T>();
		Resources.Register(prefab);
	}

	// One typed line: the buttons pressed together, then 4 s of frames
	public static void Play(string line) {
		// An empty line presses nothing and only runs the frames. Names are upper-cased, so "up"
		// presses UP.
		foreach(string button in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
			ICade.instance.Press(button.ToUpperInvariant());
		}
		for(int frame = 0; frame < 200; frame++) {
			Application.RunFrame();
		}
	}

	// The 15 by 8 board of tile codes, with P1 and P2 where the players stand; none without tiles
	public static string[] Board() {
		string[,] cells = new string[8, 15];
		bool board = false;
		foreach(LevelTileMovement item in UnityEngine.Object.FindObjectsOfType<LevelTileMovement>()) {
			Vector3 position = item.transform.position;
			// x -7, z 3.5 maps to row 0, column 0; x 7, z -3.5 maps to row 7, column 14.
			int row = Mathf.RoundToInt(3.5f - position.z);
			int column = Mathf.RoundToInt(position.x + 7f);
			string name = item.gameObject.name.Replace("(Clone)", "");
			if(name.StartsWith("Player")) {
				// A player always covers a tile on its cell. Of two tiles on one cell, the first
				// one found stays.
				cells[row, column] = "P" + name.Substring(6);
			}
			else {
				board = true;
				cells[row, column] = cells[row, column] ?? name;
			}
		}
		// Without tiles there are no rows, so Print writes only the scene line.
		string[] rows = new string[board ? 8 : 0];
		for(int row = 0; row < rows.Length; row++) {
			for(int column = 0; column < 15; column++) {
				rows[row] += (cells[row, column] ?? ".").PadLeft(3);
			}
		}
		return rows;
	}

	static void Print() {
		Console.WriteLine("scene " + Application.loadedLevelName + ", saved level " + PlayerPrefs.GetInt("currentLevel"));
		foreach(string row in Board()) {
			Console.WriteLine(row);
		}
	}
}
