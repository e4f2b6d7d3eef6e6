// The start: does what Unity does at launch. It registers how each scene is built, builds the
// game manager prefab that the scenes' RNRLevelData hand out, and loads the main menu scene.
using UnityEngine;

public static class HostGame
{
	public const string MainMenuScene = "RNR_MainMenu";
	public const string IntroScene = "RNR_Intro_Cutscene";
	public const string FirstZone = "WM_StartingZone";
	public static readonly string[] ZoneNames = { FirstZone, Puzzles.Field, Puzzles.ForestTemple, Enemies.BossZone };

	private static GameObject _gameManagerPrefab;

	public static GameObject GameManagerPrefab { get { return _gameManagerPrefab; } }

	public static void Start()
	{
		_gameManagerPrefab = BuildGameManager();
		EngineHost.RegisterScene(MainMenuScene, BuildMainMenu);
		EngineHost.RegisterScene(IntroScene, BuildIntro);
		EngineHost.DefaultSceneBuilder = Zones.BuildZone;
		EngineHost.LoadScene(MainMenuScene);
	}

	/// <summary>
	/// The level data of a scene; its Awake instantiates the game manager prefab when none exists.
	/// </summary>
	public static RNRLevelData LevelData(string aLevelName)
	{
		GameObject obj = Build.Obj("LevelData");
		obj.AddComponent<AudioSource>();
		RNRLevelData levelData = obj.AddComponent<RNRLevelData>();
		levelData.LevelName = aLevelName;
		levelData.GameManagerPrefab = _gameManagerPrefab;
		levelData.FadeInSpeed = 2f;
		return levelData;
	}

	private static void BuildMainMenu()
	{
		LevelData(MainMenuScene);
	}

	/// <summary>
	/// The intro cutscene: its timeline is art, so it runs until the player skips it (pause, then
	/// confirm), which loads the first zone.
	/// </summary>
	private static void BuildIntro()
	{
		RNRCutsceneFinisher finisher = LevelData(IntroScene).gameObject.AddComponent<RNRCutsceneFinisher>();
		finisher.FirstLevelName = FirstZone;
		finisher.IsAllowCutsceneSkip = true;
		finisher.IsDestroyGameManager = true;
		finisher.SkipConfirmTextID = "SKIP_CUTSCENE";
	}

	/// <summary>
	/// Everything that lives across scenes: the managers, GlobalData with the panel prefabs and
	/// data it hands out, the UI and the game camera.
	/// </summary>
	private static GameObject BuildGameManager()
	{
		GameObject root = EngineHost.CreatePrefab("GameManager");
		GlobalData globalData = root.AddComponent<GlobalData>();
		RNRInputHandler inputHandler = root.AddComponent<RNRInputHandler>();
		root.AddComponent<RNRGameManager>().InputHandler = inputHandler;
		root.AddComponent<GameTimer>();
		root.AddComponent<RNRLayerManager>();
		root.AddComponent<RNRDebugConsole>();
		DebugSetup.Create(root);
		root.AddComponent<RNRSteamAchievements>();
		root.AddComponent<RNRCameraEffectSettings>();
		root.AddComponent<RNRLocalization>().StringsDatabase = new TextAsset(System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "Strings.txt")));

		GameObject music = Build.Obj("Music", root);
		music.AddComponent<AudioListener>();
		RNRMusicManager musicManager = music.AddComponent<RNRMusicManager>();
		musicManager.MusicSource = music.AddComponent<AudioSource>();

		GameObject gameCamera = Build.Obj("GameCamera", root);
		gameCamera.AddComponent<Camera>();
		gameCamera.AddComponent<RNRCameraController>().LightMask = Build.Add<exSprite>("LightMask", gameCamera);

		RNRUIManager uiManager = Build.Add<RNRUIManager>("UI", root);
		GameObject uiCamera = Build.Obj("UICamera", uiManager.gameObject);
		uiManager.Camera = uiCamera.AddComponent<Camera>();
		inputHandler.UICamera = uiManager.Camera;
		uiManager.FadePlane = Build.Obj("FadePlane", uiCamera);
		uiManager.FadePlane.AddComponent<MeshRenderer>();
		Hud.Create(uiManager);

		Menus.Create(globalData);
		Items.Create(globalData);
		uiManager.transform.position = new Vector3(0f, 0f, -1000f);   // once built, apart from the zones, so its hit boxes block no one
		globalData.PopupDialogPanel.GetComponent<RNRDialogPrompt>().PromptImage.atlas = globalData.GUIAtlas;
		foreach (string zone in ZoneNames)
			globalData.Zones.Add(new RNRZoneInfo { ZoneName = zone, NormalLevel = zone, CorruptLevel = zone + "_Corrupt", LocationNameID = "LOCATION_" + zone.ToUpperInvariant() });
		return root;
	}
}
