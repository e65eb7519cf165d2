/*
 * Builds small scenes in code and drives them through Host: the hardware menu's slides, a board
 * sending JSON over Bluetooth LE to the controller in a level, the sound manager's players, the
 * expansion-file downloader and the one-scene level flow. xUnit makes a new instance for each
 * test, so the constructor clears the static BluetoothLEHardwareInterface and GooglePlayDownloader
 * state and makes a fresh temporary folder for expansion files, which Dispose deletes. Board data
 * goes out as text notifications on characteristic FFF4 of Address, cut into chunks. Its effects
 * are read back from the controller's cache, the player's velocity, the lever and the robot
 * toggles.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Hardware menu, Arduino controller over Bluetooth LE, sound, expansion file, one-scene flow.</summary>
public class HardwareSoundTests : World
{
	/// <summary>
	/// This address registers the board and sends its notifications, and the tests compare it with
	/// the connected address to check the link.
	/// </summary>
	const string Address = "C4:00:00:00:00:01";
	/// <summary>
	/// This folder is unique to each test instance, so a main file written by one test is never
	/// seen by another.
	/// </summary>
	readonly string obbDir = Path.Combine (Path.GetTempPath (), "obb-" + Guid.NewGuid ().ToString ("N"));

	public HardwareSoundTests ()
	{
		// Static state would otherwise carry over from one test to the next.
		BluetoothLEHardwareInterface.Reset ();
		GooglePlayDownloader.Reset ();
		Directory.CreateDirectory (obbDir);
		MainMenu.sc = MainMenu.SceneMode.LevelEditor;
	}

	public override void Dispose ()
	{
		// The folder is deleted with its contents, which removes any main file that MainFile
		// wrote.
		Directory.Delete (obbDir, true);
		base.Dispose ();
	}

	// ---- scene building ----

	static void Clips (params string[] names)
	{
		foreach (string n in names) Host.Resource ("Sound/" + n, new AudioClip ());
	}

	static SoundManager Sound ()
	{
		// The clips are registered before the manager is built and activated, so the players
		// checked later have these names to play.
		Clips ("BackGroundAct1", "BackGroundAct2", "BackgroundForest", "BackgroundCity", "Jump", "Switch");
		GameObject go = Scenes.SoundManager ();
		go.SetActive (true);
		return go.GetComponent<SoundManager> ();
	}

	static AudioSource Audio (string player) { return Find<AudioSource> (player); }

	static string Playing (string player)
	{
		AudioSource a = Audio (player);
		// This gives null for a stopped or paused player, so asserts can tell silence from any
		// clip.
		return a.isPlaying ? a.clip.name : null;
	}

	static void Cam (string name, string tag = "Untagged")
	{
		GameObject cam = Host.Create (name);
		cam.tag = tag;
		cam.AddComponent<UnityEngine.Camera> ();
		cam.transform.position = new Vector3 (0f, 1.3f, -10f);
		// Only the main camera gets the floor randomizer, with one material for act 1 and one for
		// acts 2 and 3; ActShown checks these names.
		if (tag == "MainCamera") {
			floorTextureRandomization floors = cam.AddComponent<floorTextureRandomization> ();
			floors.floorMats = new[] { new Material { name = "floor_act1" } };
			floors.floorMats23 = new[] { new Material { name = "floor_act23" } };
		}
		cam.SetActive (true);
	}

	/// <summary>The hero standing on a ground box: Max (child 0), Lily (child 1) and the Bot holder.</summary>
	static playerMovement Player (Transform parent)
	{
		// The 40-wide ground box spans y -1.1 to -0.1 at depth z = 5, just under the hero, who
		// stands at y 0.
		BoxCollider ground = Child ("Ground", parent, typeof(BoxCollider)).GetComponent<BoxCollider> ();
		ground.size = new Vector3 (40f, 1f, 2f);
		ground.transform.position = new Vector3 (0f, -0.6f, 5f);
		GameObject p = Host.Create ("Player", parent);
		p.tag = "Player";
		p.transform.position = new Vector3 (0f, 0f, 5f);
		p.AddComponent<Rigidbody> ();
		p.AddComponent<CapsuleCollider> ().center = new Vector3 (0f, 1.5f, 0f);
		playerMovement pm = p.AddComponent<playerMovement> ();
		pm.walkSpeed = 5f;
		pm.jumpSpeed = 1.2f;
		pm.cameraFollowSpeed = 0.1f;
		pm.Max = Child ("Max", p.transform, typeof(Animator));
		pm.Lily = Child ("Lily", p.transform, typeof(Animator));
		Child ("Bot", p.transform);
		pm.BotCharacter = new GameObject[0];
		p.SetActive (true);
		return pm;
	}

	ArduinoController controller;
	ArduinoAdapterBluetoothLE adapter;
	UIManager ui;
	playerMovement player;
	Switch lever;
	GameObject jumpButton;
	CanvasGroup robots;

	/// <summary>The controller object, kept over scene loads; the board is switched on after it scans.</summary>
	void ControllerAndBoard ()
	{
		GameObject go = Host.Create ("ArduinoController");
		controller = go.AddComponent<ArduinoController> ();
		adapter = go.AddComponent<ArduinoAdapterBluetoothLE> ();
		go.SetActive (true);
		// The board's name is the adapter's deviceName followed by CR LF, and it offers services
		// FFF0, FFF1 and FFF4.
		BluetoothLEHardwareInterface.AddPeripheral (adapter.deviceName + "\r\n", Address, "FFF0", "FFF1", "FFF4");
	}

	static void Send (string json, int chunk = 20)
	{
		// Chunks are 20 characters by default; the assert fails the test at once if the send is
		// not accepted.
		Assert.True (BluetoothLEHardwareInterface.NotifyText (Address, "FFF4", json, chunk));
	}

	/// <summary>A sensor's reading at the lever once its last swing is over: its robot is pressed, and the lever is where the reading leaves it.</summary>
	void Sensor (string id, int value, string robot, bool leverOn)
	{
		Host.Seconds (0.3f);
		// Encoder 0 gives no walk input, as the light reading in the controller test shows by
		// leaving inputHorizontal at 0.
		Send ("{\"ID\":\"" + id + "\",\"Sensor\":" + value + ",\"Encoder\":0}");
		Host.Frames (2);
		Assert.True (Tog (robot).isOn);
		Assert.Equal (leverOn, lever.isSwitchOn);
	}

	static Toggle Robot (string name, ToggleGroup group)
	{
		Toggle t = Ui<Toggle> (name, group.transform);
		// Setting the group registers the toggle only if it is active at that moment; otherwise
		// Toggle.OnEnable registers it later.
		t.group = group;
		return t;
	}

	/// <summary>A level as the controller meets it: hero, a jump pad lever, the touch buttons and UIManager, and the scene's own ArduinoController copy last.</summary>
	void Level ()
	{
		Child ("EventSystem", null, typeof(EventSystem));
		Child ("LanguageController", null, typeof(LanguageController));
		Child ("LevelManager", null, typeof(LevelManager));
		Child ("ParticalManager", null, typeof(ParticalManager));
		Host.Resource ("Particals/JumpLanding", Host.Create ("JumpLanding"));
		Sound ();
		Cam ("Main Camera", "MainCamera");
		player = Player (null);
		GameObject pad = Host.Create ("JumpPadPlatform");
		GameObject lever = Child ("Switch", Child ("SwitchHolder", pad.transform).transform, typeof(BoxCollider));
		lever.transform.position = new Vector3 (3f, 0.5f, 5f);
		lever.tag = "switch_jumpPad";
		lever.GetComponent<BoxCollider> ().isTrigger = true;
		this.lever = lever.AddComponent<Switch> ();
		this.lever.Handle = Child ("Handle", lever.transform);
		this.lever.leftRed = Child ("Red", lever.transform, typeof(MeshRenderer));
		this.lever.rightGreen = Child ("Green", lever.transform, typeof(MeshRenderer));
		this.lever.leftRed.renderer.material = new Material ();
		this.lever.rightGreen.renderer.material = new Material ();
		pad.SetActive (true);

		GameObject playUi = Host.Create ("Play_UI", null, typeof(RectTransform));
		jumpButton = Ui<Button> ("JumpButton", playUi.transform).gameObject;
		ToggleGroup group = Ui<ToggleGroup> ("Players", playUi.transform);
		// The tests read this group's interactable flag to see the robot choice locked while the
		// board is in use.
		robots = group.gameObject.AddComponent<CanvasGroup> ();
		// Max starts selected and the Lily toggle is inactive, so Max is the selection the test
		// expects back once board data stops.
		Robot ("01_PlayerMax_new", group).isOn = true;
		Robot ("01_PlayerLily_new", group).gameObject.SetActive (false);
		foreach (string r in new[] { "05_Kelvin_new", "02_Newton_new", "02_Lumen_new", "02_Dezibel_new" }) Robot (r, group);
		GameObject uiObject = Host.Create ("UIManager");
		ui = uiObject.AddComponent<UIManager> ();
		ui.gameplay = Child ("GameplayPanel", playUi.transform, typeof(RectTransform));
		ui.ChracterSelection = Child ("CharacterSelection", playUi.transform, typeof(RectTransform));
		ui.CharacterSelectiontxt = Ui<Text> ("CharacterSelectionText", playUi.transform);
		ui.NewtonRankText = Ui<Text> ("NewtonRank", playUi.transform);
		ui.KelvinRankText = Ui<Text> ("KelvinRank", playUi.transform);
		ui.LumanRankText = Ui<Text> ("LumenRank", playUi.transform);
		ui.DezibleRankText = Ui<Text> ("DezibelRank", playUi.transform);
		ui.players = group;
		// These are the touch buttons that the controller hides while data arrives; the tests
		// check the jump button.
		ui.PlayButtons = new[] { jumpButton, group.gameObject };
		playUi.SetActive (true);
		uiObject.SetActive (true);
		player.MainCharacterSet ();

		// Each level carries its own controller object. It is made last, after the one from
		// ControllerAndBoard, and the test then expects that earlier controller to be bound to
		// this level's player.
		GameObject copy = Host.Create ("ArduinoController");
		copy.AddComponent<ArduinoController> ();
		copy.AddComponent<ArduinoAdapterBluetoothLE> ();
		copy.SetActive (true);
	}

	/// <summary>Controller connected in the menu, then the level loaded once the first 3 s are over.</summary>
	void ControllerInLevel ()
	{
		Host.Scene ("Level12", Level);
		ControllerAndBoard ();
		Host.Seconds (3.1f);
		Host.Load ("Level12");
		Host.Frame ();
	}

	/// <summary>
	/// This is true when any of the six effect players, SFX1 to SFX6, plays the clip.
	/// </summary>
	static bool Sounding (string clip) { return Enumerable.Range (1, 6).Any (i => Playing ("SFX" + i) == clip); }

	static Toggle Tog (string name) { return Find<Toggle> (name); }

	// ---- hardware menu ----

	HardwareMenu Hardware ()
	{
		Child ("LanguageController", null, typeof(LanguageController));
		GameObject root = Host.Create ("HardwareMenu", null, typeof(RectTransform));
		HardwareMenu menu = root.AddComponent<HardwareMenu> ();
		// Every public Text field of HardwareMenu gets a Text named after the field, so the
		// language check covers each of them.
		foreach (FieldInfo f in typeof(HardwareMenu).GetFields ())
			if (f.FieldType == typeof(Text)) f.SetValue (menu, Ui<Text> (f.Name, root.transform));
		menu.HardwareObj = Enumerable.Range (0, 17).Select (i => Host.Create ("Slide" + i, root.transform)).ToArray ();
		menu.back = Child ("Back", root.transform).transform;
		menu.next = Child ("Next", root.transform).transform;
		return menu;
	}

	static int[] Shown (HardwareMenu menu)
	{
		// These are the indices of slides whose own active flag is set, so one entry means exactly
		// one slide is shown.
		return Enumerable.Range (0, menu.HardwareObj.Length).Where (i => menu.HardwareObj [i].activeSelf).ToArray ();
	}

	static void Press (Action button, int times) { for (int i = 0; i < times; i++) button (); }

	[Fact]
	public void HardwareMenuOpensInTheLanguageAndPagesOneSlideWithinItsChapter ()
	{
		// Language 1 is German, as the expected title shows.
		LanguageController.LANGUAGEID = 1;
		HardwareMenu menu = Hardware ();
		menu.gameObject.SetActive (true);
		Assert.Equal ("Kelvin - Wer bin ich?", menu.Kelvin1Titletxt.text);
		Assert.Equal ("Hardware", menu.HardwareTitletxt.text);
		Assert.All (menu.GetComponentsInChildren<Text> (), t => Assert.NotEqual ("**unknown**", t.text));

		// From slide 3, three Next presses stop at 5 and three Back presses stop at 3, so slides 3
		// to 5 form one chapter and paging never leaves it.
		menu.HardwareObjActive (3);
		Assert.Equal (new[] { 3 }, Shown (menu));
		Press (menu.HardwareObjNextbtn, 3);
		Assert.Equal (new[] { 5 }, Shown (menu));
		Press (menu.HardwareObjBackbtn, 3);
		Assert.Equal (new[] { 3 }, Shown (menu));
		Assert.True (menu.next.gameObject.activeSelf);
		// Slide 16 is a chapter of its own: Next and Back leave it shown, and both buttons are
		// hidden.
		menu.HardwareObjActive (16);
		menu.HardwareObjNextbtn ();
		menu.HardwareObjBackbtn ();
		Assert.Equal (new[] { 16 }, Shown (menu));
		Assert.False (menu.back.gameObject.activeSelf || menu.next.gameObject.activeSelf);

		// Closing, reopening and one Next land on slide 1, which holds only if the menu starts
		// over at slide 0.
		menu.gameObject.SetActive (false);
		menu.gameObject.SetActive (true);
		menu.HardwareObjNextbtn ();
		Assert.Equal (new[] { 1 }, Shown (menu));
	}

	// ---- Arduino controller over Bluetooth LE ----

	[Fact]
	public void ControllerBoardJumpsActsSwitchesRobotsWalksAndHidesTheTouchButtonsUntilItsDataStops ()
	{
		ControllerInLevel ();
		Assert.Equal (Address, BluetoothLEHardwareInterface.ConnectedAddress);
		Assert.True (BluetoothLEHardwareInterface.IsSubscribed (Address, "FFF4"));
		Assert.Same (player, controller.player);
		Assert.True (jumpButton.activeSelf);

		// Links 0 with rechts 1 makes the hero jump at a vertical speed of 12, plays Jump, hides
		// the touch buttons, locks the robot toggles and stores Controller = 1.
		Send ("{\"Links\":0,\"rechts\":1}");
		Host.Frames (2);
		Assert.Equal (12f, player.rigidbody.velocity.y, 3);
		Assert.True (Sounding ("Jump"));
		Assert.False (jumpButton.activeSelf);
		Assert.False (robots.interactable);
		Assert.Equal (1, PlayerPrefs.GetInt ("Controller"));

		// The hero is put inside the lever trigger first; the right button then turns the lever
		// on, and it is still on 0.3 s later.
		player.SendMessage ("OnTriggerEnter", lever.GetComponent<Collider> ());
		Send ("{\"Links\":1,\"right button\":\"pressed\"}");
		Host.Frames (3);
		Assert.True (lever.isSwitchOn);
		Assert.True (Sounding ("Switch"));
		Host.Seconds (0.3f);
		Assert.True (lever.isSwitchOn);

		// Temperature 60 selects Kelvin and turns the lever off. The cache test reads 65534 as -2,
		// so the encoder is a signed 16-bit count and 65535 is -1. The hero therefore walks left
		// at walkSpeed 5, an x velocity of -5.
		Send ("{\"ID\":\"temperature\",\"Sensor\":60,\"Encoder\":65535}");
		Host.Frames (2);
		Assert.True (Tog ("05_Kelvin_new").isOn);
		Assert.False (Tog ("01_PlayerMax_new").isOn);
		Assert.False (robots.interactable);
		Assert.False (lever.isSwitchOn);
		Assert.Equal (-1f, playerMovement.inputHorizontal);
		Assert.Equal (-5f, player.rigidbody.velocity.x, 3);

		// Encoder 1 turns the walk input to the right, and the lever stays off.
		Send ("{\"ID\":\"temperature\",\"Sensor\":60,\"Encoder\":1}");
		Host.Frames (2);
		Assert.Equal (1f, playerMovement.inputHorizontal);
		Assert.False (lever.isSwitchOn);

		// Movement 51 and light 50 leave the lever on and volume 80 leaves it off, and each
		// reading selects its own robot.
		Sensor ("movement", 51, "02_Newton_new", true);
		Sensor ("light", 50, "02_Lumen_new", true);
		Assert.Equal (0f, playerMovement.inputHorizontal);
		Sensor ("volume", 80, "02_Dezibel_new", false);

		// After 3.1 s without data the touch buttons return, the toggles unlock and Max is
		// selected again.
		Host.Seconds (3.1f);
		Assert.True (jumpButton.activeSelf);
		Assert.True (robots.interactable);
		Assert.True (Tog ("01_PlayerMax_new").isOn);

		// Level21 is registered empty so that LevelSelect("21") can load it.
		Host.Scene ("Level21", () => { });
		ui.LevelSelect ("21");
		Host.Frame ();
		Assert.Equal ("Level21", Application.loadedLevelName);
	}

	[Fact]
	public void NotificationsAreJoinedUntilTheJsonClosesAndMergedIntoTheCache ()
	{
		ControllerAndBoard ();
		// The chunks are 7 characters, with text ahead of the opening brace; nothing reaches the
		// cache until the closing brace arrives in the second send.
		Send ("noise{\"left button\":\"pressed\",\"ID\":\"volume\",", 7);
		Assert.Empty (controller.cache);
		Send ("\"Sensor\":12,\"Encoder\":3}", 7);
		Assert.Equal ("pressed", controller.cache ["left button"]);
		Assert.Equal ("12", controller.cache ["Sensor"]);
		// Later messages overwrite only their own keys, so left button keeps its pressed value
		// from the first message.
		Send ("{\"Links\":1}");
		Send ("{\"Encoder\":65534}");
		Assert.Equal ("1", controller.cache ["Links"]);
		Assert.Equal ("65534", controller.cache ["Encoder"]);
		Assert.Equal ("pressed", controller.cache ["left button"]);
		// On the next frame, 65534 reads as -2 and the volume ID as the Dezibel sensor.
		Host.Frame ();
		Assert.Equal (-2, controller.encoder);
		Assert.Equal (ArduinoController.SensorType.Dezibel, controller.sensorType);
		// A message with a missing value does not stop the next one from being read.
		Send ("{\"Links\":}");
		Send ("{\"Links\":0}");
		Assert.Equal ("0", controller.cache ["Links"]);
	}

	[Fact]
	public void ConnectingAgainDropsTheLinkByItsAddressAndTakesUpTheNamedBoardAnew ()
	{
		// A second board at another address, without FFF1, is present from the start, yet the
		// named board is the one that gets connected.
		BluetoothLEHardwareInterface.AddPeripheral ("OtherBoard", "C4:00:00:00:00:09", "FFF0", "FFF4");
		ControllerAndBoard ();
		// Connect first drops the current link by its address, so nothing is connected right after
		// the call; one frame later the named board is linked again and receiving.
		adapter.Connect ();
		Assert.Null (BluetoothLEHardwareInterface.ConnectedAddress);
		Host.Frame ();
		Assert.True (adapter.Connected);
		Assert.Equal (Address, BluetoothLEHardwareInterface.ConnectedAddress);
		Send ("{\"Links\":0}");
		Assert.True (adapter.ConnectedAndReceiving ());

		// Deactivating the controller object disconnects and deinitializes within one frame.
		controller.gameObject.SetActive (false);
		Host.Frame ();
		Assert.Null (BluetoothLEHardwareInterface.ConnectedAddress);
		Assert.False (BluetoothLEHardwareInterface.Initialized);
	}

	// ---- sound ----

	[Fact]
	public void SoundPlaysActMusicAndEffectsStoresVolumesAndPausesEffects ()
	{
		SoundManager sound = Sound ();
		// The two effects take the first free players, SFX1 and SFX2, while act 1 music and forest
		// ambience start on their own players.
		sound.playAct1BackGround ();
		sound.playForestBackGround ();
		sound.playJump ();
		sound.playSwitch ();
		Host.Frame ();
		Assert.Equal ("BackGroundAct1", Playing ("ActBackGroundSound"));
		Assert.True (Audio ("ActBackGroundSound").loop);
		Assert.Equal ("BackgroundForest", Playing ("BackGroundSound"));
		Assert.Equal ("Jump", Playing ("SFX1"));
		Assert.Equal ("Switch", Playing ("SFX2"));
		Assert.False (Audio ("SFX1").loop);

		// Act 2 does not replace act 1 while act 1 plays; it starts only after StopSound(true).
		sound.playAct2BackGround ();
		Host.Frame ();
		Assert.Equal ("BackGroundAct1", Playing ("ActBackGroundSound"));
		sound.StopSound (true);
		sound.playAct2BackGround ();
		sound.playCityBackGround ();
		Host.Frame ();
		Assert.Equal ("BackGroundAct2", Playing ("ActBackGroundSound"));
		Assert.Equal ("BackgroundCity", Playing ("BackGroundSound"));
		Assert.Equal ("Jump", Playing ("SFX1"));

		// Worked volumes with global 0.8: music 0.5 gives 0.4 for the act and mini-game music,
		// ambient 0.75 gives 0.6, and effects 0.25 give 0.2 for SFX6 and the walk sound.
		sound.MusicVolSet (0.5f);
		sound.EffectsVolSet (0.25f);
		sound.AmbientVolSet (0.75f);
		sound.GlobalVolSet (0.8f);
		Assert.Equal (new[] { 0.5f, 0.25f, 0.75f, 0.8f }, new[] { "MusicVol", "EffectsVol", "AmbientVol", "GlobalVol" }.Select (k => PlayerPrefs.GetFloat (k)));
		Assert.Equal (0.4f, Audio ("ActBackGroundSound").volume, 4);
		Assert.Equal (0.4f, Audio ("MiniGameBackGroundSound").volume, 4);
		Assert.Equal (0.6f, Audio ("BackGroundSound").volume, 4);
		Assert.Equal (0.2f, Audio ("SFX6").volume, 4);
		Assert.Equal (0.2f, Audio ("WalkSound").volume, 4);

		// Pausing silences effects and ambience; resuming restarts only the players that were
		// paused, so SFX3 stays silent.
		sound.PauseSounds ();
		Assert.Null (Playing ("SFX1"));
		Assert.Null (Playing ("SFX2"));
		Assert.Null (Playing ("BackGroundSound"));
		sound.ResumeSound ();
		Assert.Equal ("Jump", Playing ("SFX1"));
		Assert.Equal ("Switch", Playing ("SFX2"));
		Assert.Null (Playing ("SFX3"));

		// A switch played during a pause goes to SFX3, so paused players are not counted as free;
		// resuming still brings back the jump.
		sound.PauseSounds ();
		sound.playSwitch ();
		Host.Frame ();
		Assert.Equal ("Switch", Playing ("SFX3"));
		sound.ResumeSound ();
		Assert.Equal ("Jump", Playing ("SFX1"));
	}

	[Fact]
	public void EffectsTakeTheFirstFreePlayerAndASeventhIsHeardOnceAnEffectHasEnded ()
	{
		SoundManager sound = Sound ();
		// Six jumps fill all six players, so the switch goes unheard. Once a second has passed the
		// jumps have ended, and the next switch takes SFX1 while SFX2 stays silent.
		Press (sound.playJump, 6);
		sound.playSwitch ();
		Host.Frame ();
		Assert.All (Enumerable.Range (1, 6), i => Assert.Equal ("Jump", Playing ("SFX" + i)));
		Host.Seconds (1f);
		sound.playSwitch ();
		Host.Frame ();
		Assert.Equal ("Switch", Playing ("SFX1"));
		Assert.Null (Playing ("SFX2"));
	}

	// ---- expansion file ----

	static OBBDownloader Downloader ()
	{
		GameObject go = Host.Create ("OBBDownloader");
		OBBDownloader obb = go.AddComponent<OBBDownloader> ();
		// The GUI records this as texture obb_background, which the tests look for.
		obb.background = new Texture2D { name = "obb_background", width = 1024, height = 512 };
		go.SetActive (true);
		return obb;
	}

	/// <summary>
	/// Creates the main expansion file in obbDir under the name the downloader waits for.
	/// </summary>
	void MainFile () { File.WriteAllText (Path.Combine (obbDir, "main.3.game.obb"), ""); }

	[Fact]
	public void ItFetchesWhileTheMainFileIsMissingAndLoadsTheNextSceneOnceItIsThere ()
	{
		int loads = 0;
		Host.Scene ("Main", () => loads++);
		GooglePlayDownloader.ExpansionFilePath = obbDir;
		Downloader ();
		// With no main file, one fetch starts and no scene loads; once the file exists, Main loads
		// within 0.6 s and is built only once.
		Host.Seconds (1f);
		Assert.Contains ("texture obb_background", GUI.shown);
		Assert.Equal (1, GooglePlayDownloader.FetchCount);
		Assert.Equal ("", Application.loadedLevelName);
		MainFile ();
		Host.Seconds (0.6f);
		Assert.Equal ("Main", Application.loadedLevelName);
		Host.Seconds (1f);
		Assert.Equal (1, loads);

		// A second downloader, with the file already present, loads Main again without another
		// fetch.
		int fetched = GooglePlayDownloader.FetchCount;
		Downloader ();
		Host.Seconds (0.6f);
		Assert.Equal (2, loads);
		Assert.Equal (fetched, GooglePlayDownloader.FetchCount);
	}

	[Theory]
	[InlineData (false, true, "Use GooglePlayDownloader only on Android device!")]
	[InlineData (true, false, "External storage is not available!")]
	public void WhereItCannotFetchItSaysWhy (bool android, bool storage, string message)
	{
		// The cases are running off Android and having no expansion path. Either way the
		// downloader shows its reason, never fetches and loads nothing, even though the main file
		// exists.
		GooglePlayDownloader.OnAndroid = android;
		GooglePlayDownloader.ExpansionFilePath = storage ? obbDir : null;
		MainFile ();
		Downloader ();
		Host.Seconds (1f);
		Assert.Contains (message, GUI.shown);
		Assert.Equal (0, GooglePlayDownloader.FetchCount);
		Assert.Equal ("", Application.loadedLevelName);
	}

	// ---- one-scene flow ----

	static GamePlayUI OneScene ()
	{
		GameObject tile = Host.Prefab (Host.Create ("GrassTile"));
		tile.SetActive (true);
		for (int n = 1; n <= 3; n++) {
			GameObject level = Host.Resource ("Prefabs/Levels/Level_" + n, Host.Create ("Level_" + n));
			level.SetActive (true);
			// Each level prefab gets a disabled grass manager, set for 3 tiles with an x offset of
			// 2, and a ground box whose material shows the act.
			layerManager grass = Child ("frontGrass Manager", level.transform).AddComponent<layerManager> ();
			grass.enabled = false;
			grass.prefabGameObject = new[] { tile };
			grass.noOfGameObjectsInScene = 3;
			grass.xOffset = 2f;
			grass.checkingTimeRate = 1f;
			Child ("GroundBoxForrest", level.transform, typeof(MeshRenderer));
		}
		Child ("EventSystem", null, typeof(EventSystem));
		Cam ("Main Camera", "MainCamera");
		Cam ("UICamera2");
		GameObject gameplay = Host.Create ("Gameplay");
		Player (gameplay.transform);
		GameObject canvas = Host.Create ("Canvas", null, typeof(RectTransform));
		GameObject panel = Child ("Level And Chracter Selection", canvas.transform, typeof(RectTransform));
		ToggleGroup characters = Ui<ToggleGroup> ("CharacterSelection", panel.transform);
		Robot ("SelectMax", characters).isOn = true;
		Robot ("SelectLily", characters);
		foreach (string n in new[] { "Max_in", "Lily_in", "01_PlayerMax_new", "01_PlayerLily_new" }) Child (n, canvas.transform, typeof(RectTransform));
		GameObject flow = Host.Create ("GamePlayUI");
		GamePlayUI ui = flow.AddComponent<GamePlayUI> ();
		ui.LevelAndChracterSelection = panel;
		ui.gameplay = gameplay;
		canvas.SetActive (true);
		flow.SetActive (true);
		return ui;
	}

	/// <summary>
	/// A name counts as shown only when GameObject.Find returns an object for it.
	/// </summary>
	static bool Active (string name) { return GameObject.Find (name) != null; }

	[Theory]
	[InlineData ("Lily", 2, "floor_act23")]
	[InlineData ("Max", 1, "floor_act1")]
	[InlineData ("Max", 3, "floor_act23")]
	public void OneSceneFlowTakesTheChosenCharacterAndLoadsTheActOfTheLevel (string hero, int act, string floor)
	{
		string other = hero == "Max" ? "Lily" : "Max";
		GamePlayUI ui = OneScene ();
		Host.Frame ();
		// The other hero is set first, so the result proves the choice comes from the toggle
		// turned on before Next.
		playerMovement.currMainChracter = (playerMovement.MainCharacter)Enum.Parse (typeof(playerMovement.MainCharacter), other);
		Tog ("Select" + hero).isOn = true;
		ui.CharacterSelectionNextButton ();
		Host.Seconds (0.6f);
		// After 0.6 s the selection panel has slid out to x = -1900.
		Assert.Equal (-1900f, Find<RectTransform> ("Level And Chracter Selection").anchoredPosition.x, 1);
		Assert.Equal (hero, playerMovement.currMainChracter.ToString ());

		// Loading an act leaves exactly one level clone, shows the player with the chosen hero,
		// swaps which character images are shown and turns UICamera2 off.
		ui.LevelSet (act);
		Host.Frame ();
		GameObject level = GameObject.Find ("Level_" + act + "(Clone)");
		Assert.NotNull (level);
		Assert.Equal (1, Enumerable.Range (1, 3).Count (n => Active ("Level_" + n + "(Clone)")));
		Assert.True (Active ("Player") && Active (hero));
		Assert.False (Active (other));
		Assert.False (Active ("Level And Chracter Selection") || Active (hero + "_in") || Active ("01_Player" + other + "_new"));
		Assert.True (Active (other + "_in") && Active ("01_Player" + hero + "_new"));
		Assert.False (GameObject.Find ("UICamera2").GetComponent<UnityEngine.Camera> ().enabled);
		ActShown (level, floor);
	}

	/// <summary>The act's floor material, and its front grass manager (of the copy in the scene) laying out its tiles.</summary>
	static void ActShown (GameObject level, string floor)
	{
		// Act 1 gets floor_act1, and acts 2 and 3 get floor_act23.
		Assert.Equal (floor, level.transform.FindChild ("GroundBoxForrest").renderer.material.name);
		Transform grass = level.transform.FindChild ("frontGrass Manager");
		Assert.True (grass.GetComponent<layerManager> ().enabled);
		// Three children match the noOfGameObjectsInScene value set in OneScene.
		Assert.Equal (3, grass.childCount);
	}
}
