/*
 * Tests the online level features end to end. Each test instance starts a BackendServer.Server,
 * and a Backend component pointed at its BaseUrl carries the ParseX and Backend static calls to
 * it. Builders assemble only the scene parts a test needs: the editor's upload UI, the level
 * browser, the rating UI or the LevelLoad scene. They set some fields by hand and call Wire.
 * SaveLevel, Levels and Rate wrap the callback API and poll with Until until the answer arrives,
 * so each test that uses them starts a Backend first. Scene loads go to builders registered with
 * Host.Scene, and the constructor and Dispose reset the static current user around each test.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ParseX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Online levels through the ParseX client and the server stand-in started in-process.</summary>
public class OnlineLevelsTests : World
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own empty server.
	/// </summary>
	readonly BackendServer.Server server = new BackendServer.Server ();

	public OnlineLevelsTests ()
	{
		// The address used later is read from BaseUrl after Start, not assumed.
		server.Start (0);
		// The current user is static, so one left by an earlier test would otherwise still be
		// signed in here.
		ParseUser.current = null;
		// Empty builders let loads of these scenes succeed; a test that needs a real browser after
		// a load registers its own builder.
		Host.Scene ("LevelBrowser", () => { });
		Host.Scene ("LevelLoad", () => { });
	}

	public override void Dispose ()
	{
		// The user is cleared again because sign-up in a test sets it.
		server.Stop ();
		ParseUser.current = null;
		base.Dispose ();
	}

	// --- the host's part ------------------------------------------------------------------

	Backend StartBackend ()
	{
		GameObject go = Host.Create ("Backend");
		Backend backend = go.AddComponent<Backend> ();
		// baseUrl is set before activation, so the component talks to this test's server from the
		// start.
		backend.baseUrl = server.BaseUrl;
		go.SetActive (true);
		return backend;
	}

	static void Language () { Host.Create ("LanguageController").AddComponent<LanguageController> ().gameObject.SetActive (true); }

	static string SaveLevel (string name, string data, string device, string type = "Act1")
	{
		string id = null;
		// Saves with metadata. In these tests the own-level filter and the rating check treat
		// device-0001 as this device.
		Backend.SaveLevel (name, type, "Small", data, d => id = d, new Dictionary<string, string> { { "creator", "Jane Sample" }, { "device", device } });
		// The callback delivers the new level's id; Until polls until it has arrived.
		Until (() => id != null);
		return id;
	}

	static Dictionary<string, Dictionary<string, string>> Levels ()
	{
		Dictionary<string, Dictionary<string, string>> levels = null;
		// An empty filter returns every level, keyed by id, each as a map of fields such as
		// rating.
		Backend.GetLevels (new Dictionary<string, string> (), l => levels = l);
		Until (() => levels != null);
		return levels;
	}

	// --- backend users ---------------------------------------------------------------------

	[Fact]
	public void AnUnknownSavedUserIdIsClearedAndScene0Loads ()
	{
		bool rebuilt = false;
		// Prefs are reset, and the SplashScreen builder records that the scene was loaded.
		Host.Reset (prefsFile);
		Host.Scene ("SplashScreen", () => rebuilt = true);
		// The server does not know this id. Starting the Backend is expected to remove the key,
		// leave no current user and load SplashScreen.
		PlayerPrefs.SetString ("UserObjectId", "NoSuchUser");
		StartBackend ();
		Until (() => rebuilt);
		Assert.False (PlayerPrefs.HasKey ("UserObjectId"));
		Assert.Null (ParseUser.CurrentUser);
		Assert.Equal ("SplashScreen", Application.loadedLevelName);
	}

	[Fact]
	public void LogInTakesOnlyAKnownUserWithItsPassword ()
	{
		StartBackend ();
		ParseUser user = new ParseUser ();
		user.Username = "Tom";
		user.Password = "PW";
		// Sign-up signs the user in; the id is kept to compare with the later log in.
		user.SignUpAsync ().Wait ();
		string id = ParseUser.CurrentUser.ObjectId;
		ParseUser.LogOut ();
		// A wrong password and an unknown name each fault the task, and neither leaves a user
		// signed in.
		Assert.True (ParseUser.LogInAsync ("Tom", "Wrong").ContinueWith (t => t.IsFaulted).Result);
		Assert.True (ParseUser.LogInAsync ("Nobody", "PW").ContinueWith (t => t.IsFaulted).Result);
		Assert.Null (ParseUser.CurrentUser);
		Assert.Equal (id, ParseUser.LogInAsync ("Tom", "PW").Result.ObjectId);
	}

	// --- upload from the editor ---------------------------------------------------------------

	static GameObject Piece (string name, ObjectManager.ObjectType type, string tag, Vector3 at, Transform parent)
	{
		GameObject go = Host.Create (name, parent);
		go.tag = tag;
		go.transform.position = at;
		ObjectManager m = go.AddComponent<ObjectManager> ();
		m.ObjType = type;
		// Disabled so its per-frame code stays idle; here only the piece's type, tag and position
		// matter.
		m.enabled = false;
		go.SetActive (true);
		return go;
	}

	/// <summary>The editor's upload part: the editor UI with its word filter over a few placed pieces.</summary>
	LevelEditorUI Editor ()
	{
		StartBackend ();
		Language ();
		GameObject uiManager = Host.Create ("UIManager");
		UIManager manager = uiManager.AddComponent<UIManager> ();
		// UIManager is disabled but keeps an active gameplay child.
		manager.enabled = false;
		manager.gameplay = Host.Create ("gameplay", uiManager.transform);
		manager.gameplay.SetActive (true);
		uiManager.SetActive (true);
		GameObject platforms = Host.Create ("Platforms");
		Piece ("Floor", ObjectManager.ObjectType.Floor, "Untagged", new Vector3 (-5f, 4f, 5f), platforms.transform);
		Piece ("LevelExitPortal", ObjectManager.ObjectType.Portal, "LevelExitPortal", new Vector3 (13f, 7f, 5f), platforms.transform);
		platforms.SetActive (true);
		GameObject canvas = Host.Create ("Canvas", null, typeof(RectTransform), typeof(Canvas));
		GameObject editor = Host.Create ("LevelEditor");
		LevelEditorUI ui = editor.AddComponent<LevelEditorUI> ();
		// Filtertxt beside the editor UI supplies the word filter that rejects a name such as
		// Damned Hills.
		editor.AddComponent<Filtertxt> ();
		Wire (ui, canvas.transform, "InternetConnectionPopup");
		ui.EditorUICanvas.SetActive (true);
		canvas.SetActive (true);
		editor.SetActive (true);
		// The act, size and mini game difficulty of the level being saved.
		LevelEditor.levelact = "Act2";
		LevelEditor.levelsize = "Medium";
		LevelEditor.miniGameDifficultyeditor = 1;
		Host.Frame ();
		return ui;
	}

	static InputField Name (string text)
	{
		InputField field = Scenes.Add<InputField> ("LevelNameInput");
		field.text = text;
		return field;
	}

	[Theory]
	[InlineData ("", true)]
	[InlineData ("Damned Hills", true)]
	[InlineData ("Hill Run", false)]
	public void AnEmptyOrFilteredNameOrNoConnectionSavesNothing (string name, bool online)
	{
		LevelEditorUI ui = Editor ();
		ui.LevelSaveUIOpen ();
		// Going offline after the save UI opens means only the name step sees it.
		if (!online) Application.internetReachability = NetworkReachability.NotReachable;
		ui.GetLevelName (Name (name));
		Host.Seconds (0.5f);
		// Only the offline case shows the internet popup. In every case the save UI stays open, no
		// scene changes and the server holds no level.
		Assert.Equal (!online, ui.InternetConnectionPopup.activeSelf);
		Assert.True (ui.LevelSaveUI.activeSelf);
		Assert.NotEqual ("MainMenu", Application.loadedLevelName);
		Assert.Empty (Levels ());
	}

	// --- browse -----------------------------------------------------------------------------

	static Transform Stars (string name, Transform parent)
	{
		// Five Image children, Star0 to Star4; StarsOf counts those whose sprite is named star_y.
		Transform stars = Host.Create (name, parent, typeof(RectTransform)).transform;
		for (int k = 0; k < 5; k++) Ui<Image> ("Star" + k, stars);
		stars.gameObject.SetActive (true);
		return stars;
	}

	/// <summary>The browser scene: list, rows (a prefab), the level popup and the only-own toggle.</summary>
	static LevelBrowserUI Browser ()
	{
		Language ();
		Scenes.SoundManager ().SetActive (true);
		GameObject canvas = Host.Create ("Canvas", null, typeof(RectTransform), typeof(Canvas));
		Transform c = canvas.transform;
		GameObject browserObject = Host.Create ("LevelBrowserUI");
		LevelBrowserUI ui = browserObject.AddComponent<LevelBrowserUI> ();
		ui.LoadingText = Ui<Text> ("LoadingText", c).gameObject;
		ui.LevelBrowserUIObj = Host.Create ("LevelBrowserList", c, typeof(RectTransform));
		ScrollRect scroll = Scenes.Add<ScrollRect> ("Scroll", ui.LevelBrowserUIObj.transform);
		Host.Create ("Data", scroll.transform, typeof(RectTransform)).SetActive (true);
		scroll.gameObject.SetActive (true);
		Ui<Scrollbar> ("LevelBrowserScrollbar", ui.LevelBrowserUIObj.transform);

		// The row is built once and registered as a prefab; the browser copies it under Data for
		// each level, and Rows reads those copies.
		GameObject row = Host.Create ("Row", null, typeof(RectTransform), typeof(Image), typeof(Button));
		Ui<Text> ("Level_Name", row.transform);
		Ui<Text> ("Level_Date", row.transform);
		Stars ("Ratings", row.transform);
		row.SetActive (true);
		ui.LevelDatashow = Host.Prefab (row);

		ui.LevelBrowserPopup = Host.Create ("LevelBrowserPopup", c, typeof(RectTransform));
		Transform popup = ui.LevelBrowserPopup.transform;
		foreach (string t in new[] { "LevelDate", "CreatedUser", "LevelName" }) Ui<Text> (t, popup);
		Stars ("Ratings", popup);
		foreach (string box in new[] { "Type", "Size" }) {
			Transform b = Host.Create (box, popup, typeof(RectTransform)).transform;
			Ui<Image> ("Icon", b);
			Ui<Text> ("Text", b);
			b.gameObject.SetActive (true);
		}
		Ui<Button> ("Yes", popup);

		// The toggle is connected to OwnToggleSwitch by hand, as a scene would connect it.
		ui.onlyOwn = Scenes.Add<Toggle> ("OnlyOwn", c);
		ui.onlyOwn.gameObject.SetActive (true);
		ui.onlyOwn.onValueChanged.AddListener (on => ui.OwnToggleSwitch ());
		Wire (ui, c);
		// Named sprites let the tests tell from the sprite name which star or act icon was set.
		ui.Rating_y = new Sprite { name = "star_y" };
		ui.Rating_n = new Sprite { name = "star_n" };
		ui.Act1_s = new Sprite { name = "act1" };
		ui.Act2_s = new Sprite { name = "act2" };
		ui.Act3_s = new Sprite { name = "act3" };
		canvas.SetActive (true);
		browserObject.SetActive (true);
		return ui;
	}

	static List<T> Rows<T> (Func<Transform, T> cell)
	{
		// One frame runs first, so rows added or reordered by the last call are in place; child
		// order is the shown order.
		Host.Frame ();
		List<T> rows = new List<T> ();
		foreach (Transform r in GameObject.Find ("Data").transform) rows.Add (cell (r));
		return rows;
	}

	static string NameOf (Transform row) { return row.Find ("Level_Name").GetComponent<Text> ().text; }

	static int StarsOf (Transform stars)
	{
		int n = 0;
		// A star without a sprite counts as empty.
		foreach (Transform s in stars) if (s.GetComponent<Image> ().sprite != null && s.GetComponent<Image> ().sprite.name == "star_y") n++;
		return n;
	}

	static void Rate (string id, int stars)
	{
		string done = null;
		// The callback returns the rated id, which is checked against the one sent.
		Backend.RateLevel (id, stars, d => done = d);
		Until (() => done != null);
		Assert.Equal (id, done);
	}

	[Fact]
	public void TheBrowserListsSortsFiltersAndOpensALevel ()
	{
		StartBackend ();
		string hills = SaveLevel ("Hills", "{}", "device-0001");
		// Short pauses give the levels distinct creation times for the date sort.
		Thread.Sleep (20);
		string bridge = SaveLevel ("Bridge", "{\"LevelAct\":\"Act3\"}", "device-0002", "Act3");
		Thread.Sleep (20);
		string caves = SaveLevel ("Caves", "{}", "device-0001");
		// Ratings end up as Hills 2, Bridge 5 and Caves 0.
		Rate (hills, 2);
		Rate (bridge, 5);
		LevelBrowserUI ui = Browser ();
		Until (() => ui.LevelBrowserUIObj.activeSelf);
		Assert.False (ui.Loading.activeSelf);

		// Unsorted, the rows follow save order.
		Assert.Equal (new[] { "Hills", "Bridge", "Caves" }, Rows (NameOf));
		Assert.All (Rows (r => r.Find ("Level_Date").GetComponent<Text> ().text), d => Assert.Equal (DateTime.Now.ToString ("dd/MM/yyyy"), d));
		Assert.Equal (new[] { 2, 5, 0 }, Rows (r => StarsOf (r.Find ("Ratings"))));
		// Sorting by name gives A to Z, by date newest first, and by rating highest first: Bridge
		// 5, Hills 2, Caves 0.
		ui.sortname ();
		Assert.Equal (new[] { "Bridge", "Caves", "Hills" }, Rows (NameOf));
		ui.sortdate ();
		Assert.Equal (new[] { "Caves", "Bridge", "Hills" }, Rows (NameOf));
		ui.sortrating ();
		Assert.Equal (new[] { "Bridge", "Hills", "Caves" }, Rows (NameOf));

		// Only the two levels saved with device-0001 remain. The list reloads, so the test waits
		// for the row count.
		ui.onlyOwn.isOn = true;
		Until (() => Rows (NameOf).Count == 2);
		Assert.Equal (new[] { "Hills", "Caves" }, Rows (NameOf));
		ui.onlyOwn.isOn = false;
		Until (() => Rows (NameOf).Count == 3);

		// After the rating sort, the first row is Bridge.
		ui.sortrating ();
		GameObject.Find ("Data").transform.GetChild (0).GetComponent<Button> ().onClick.Invoke ();
		Transform popup = ui.LevelBrowserPopup.transform;
		Assert.True (ui.LevelBrowserPopup.activeSelf);
		Assert.Equal ("Bridge", popup.Find ("LevelName").GetComponent<Text> ().text);
		Assert.Equal ("Jane Sample", popup.Find ("CreatedUser").GetComponent<Text> ().text);
		Assert.Equal (DateTime.Now.ToString ("dd/MM/yyyy"), popup.Find ("LevelDate").GetComponent<Text> ().text);
		Assert.Equal (5, StarsOf (popup.Find ("Ratings")));
		Assert.Equal ("act3", popup.Find ("Type/Icon").GetComponent<Image> ().sprite.name);
		// The Act3 type shows the act3 icon and the text City, and size Small shows as S.
		Assert.Equal ("City", popup.Find ("Type/Text").GetComponent<Text> ().text);
		Assert.Equal ("S", popup.Find ("Size/Text").GetComponent<Text> ().text);

		// Yes loads LevelLoad, with the level's data, id and metadata in LevelBrowserUI's static
		// fields.
		popup.Find ("Yes").GetComponent<Button> ().onClick.Invoke ();
		Until (() => Application.loadedLevelName == "LevelLoad");
		Assert.Equal ("{\"LevelAct\":\"Act3\"}", LevelBrowserUI.LevelDataParse);
		Assert.Equal (bridge, LevelBrowserUI.LevelId);
		Assert.Equal ("device-0002", LevelBrowserUI.levelMetaData ["device"]);
	}

	[Fact]
	public void OfflineTheBrowserShowsTheInternetPopup ()
	{
		// Going offline before the browser starts means it shows only the internet popup.
		Application.internetReachability = NetworkReachability.NotReachable;
		StartBackend ();
		LevelBrowserUI ui = Browser ();
		Host.Frames (3);
		Assert.True (ui.IntenectionConnectionPopup.activeSelf);
		Assert.False (ui.Loading.activeSelf);
		Assert.False (ui.LevelBrowserUIObj.activeSelf);
	}

	[Fact]
	public void TheLoadingDotsStopOnceASlowListHasLoaded ()
	{
		Backend backend = StartBackend ();
		SaveLevel ("Hills", "{}", "device-0001");
		// A disabled Backend holds the list back, and five seconds pass without it.
		backend.enabled = false;
		LevelBrowserUI ui = Browser ();
		Host.Seconds (5f);
		Assert.False (ui.LevelBrowserUIObj.activeSelf);
		backend.enabled = true;
		Until (() => ui.LevelBrowserUIObj.activeSelf);
		Text dots = ui.LoadingText.GetComponent<Text> ();
		string shown = dots.text;
		// Once the list is shown, the loading text is expected to stay the same over 250 frames:
		// the dots no longer change.
		for (int i = 0; i < 250; i++) {
			Host.Frame ();
			Assert.Equal (shown, dots.text);
		}
	}

	// --- rate -------------------------------------------------------------------------------

	/// <summary>The rating part of the LevelLoad scene, after the browser opened level id.</summary>
	static LevelLoadUI RatingUI (string id)
	{
		Dictionary<string, string> meta = null;
		// Loads the level as the browser would, copying data, id and metadata into the same
		// statics before the UI starts.
		Backend.LoadLevel (id, (d, f) => { LevelBrowserUI.LevelDataParse = d; meta = f; });
		Until (() => meta != null);
		LevelBrowserUI.LevelId = id;
		LevelBrowserUI.levelMetaData = meta;
		Language ();
		GameObject canvas = Host.Create ("Canvas", null, typeof(RectTransform), typeof(Canvas));
		GameObject go = Host.Create ("LevelLoadUI");
		LevelLoadUI ui = go.AddComponent<LevelLoadUI> ();
		Transform stars = Stars ("Stars", canvas.transform);
		ui.StarBtn = new Button[5];
		for (int k = 0; k < 5; k++) ui.StarBtn [k] = stars.GetChild (k).gameObject.AddComponent<Button> ();
		ui.ActiveStar = new Sprite { name = "star_y" };
		ui.DeactiveStar = new Sprite { name = "star_n" };
		Wire (ui, canvas.transform, "RatingObj", "InternetConnectionObj");
		canvas.SetActive (true);
		go.SetActive (true);
		Host.Frame ();
		return ui;
	}

	[Fact]
	public void AWonDownloadedLevelIsRatedOnceAndTheBrowserShowsTheRating ()
	{
		StartBackend ();
		string id = SaveLevel ("Hills", "{}", "device-0002");
		LevelLoadUI ui = RatingUI (id);
		Host.Scene ("LevelBrowser", () => Browser ());
		// The level was saved by device-0002, so the popup opens, and the level is marked as rated
		// at once: LEVEL_RATED_ plus the id is set to 1.
		ui.ActiveRatingObject ();
		Assert.True (ui.RatingObj.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("LEVEL_RATED_" + id));

		// Setting four stars shows four yellow ones; GiveRating sends them and loads the browser,
		// whose row then shows 4.
		ui.StarSet (4);
		Assert.Equal (4, StarsOf (ui.StarBtn [0].transform.parent));
		ui.GiveRating ();
		Until (() => Application.loadedLevelName == "LevelBrowser");
		Assert.Equal ("4", Levels () [id] ["rating"]);
		LevelBrowserUI browser = Object.FindObjectOfType<LevelBrowserUI> ();
		Until (() => browser.LevelBrowserUIObj.activeSelf);
		Assert.Equal (new[] { 4 }, Rows (r => StarsOf (r.Find ("Ratings"))));
	}

	[Theory]
	[InlineData ("device-0001", false, true)]
	[InlineData ("device-0002", true, true)]
	[InlineData ("device-0002", false, false)]
	public void OwnOrRatedLevelsGetNoRatingPopupAndOfflineShowsTheInternetPopup (string device, bool rated, bool online)
	{
		StartBackend ();
		string id = SaveLevel ("Hills", "{}", device);
		// An already rated level is marked beforehand with the same prefs key that
		// ActiveRatingObject sets.
		if (rated) PlayerPrefs.SetInt ("LEVEL_RATED_" + id, 1);
		LevelLoadUI ui = RatingUI (id);
		if (!online) Application.internetReachability = NetworkReachability.NotReachable;
		// An own, rated or offline level gets no popup. Online, the browser loads; offline, the
		// internet popup shows and no scene loads. The key stays absent only for the own device,
		// and the server's rating stays 0 in every case.
		ui.ActiveRatingObject ();
		Host.Frame ();
		Assert.False (ui.RatingObj.activeSelf);
		Assert.Equal (!online, ui.InternetConnectionObj.activeSelf);
		Assert.Equal (online ? "LevelBrowser" : "", Application.loadedLevelName);
		Assert.Equal (device == "device-0001", !PlayerPrefs.HasKey ("LEVEL_RATED_" + id));
		Assert.Equal ("0", Levels () [id] ["rating"]);
	}

	// --- play a downloaded level ---------------------------------------------------------------

	/// <summary>A blank prefab under its Resources path with the given children and components.</summary>
	static GameObject Prefab (string path, int children, params Type[] types)
	{
		// Creates an object named after the path's last part, with the given components and
		// numbered children, and registers it as a resource at that path; the registered object is
		// returned.
		GameObject go = Host.Create (System.IO.Path.GetFileName (path), null, types);
		for (int i = 0; i < children; i++) Host.Create ("Child" + i, go.transform).SetActive (true);
		go.SetActive (true);
		return Host.Resource (path, go);
	}

	/// <summary>The LevelLoad scene: the loader with its prefabs, Platforms, endPoint, the mini game
	/// and the play UI (UIManager off until the level is built).</summary>
	static LevelLoad LevelLoadScene ()
	{
		// The act prefab Level_2 holds a disabled layerManager on a Background tagged ActDisable,
		// with Tile as its prefab; after the build the test expects the layerManager enabled.
		GameObject tile = Prefab ("Prefabs/Tiles/Tile", 0);
		GameObject act = Host.Create ("Level_2");
		GameObject layer = Host.Create ("Background", act.transform);
		layer.tag = "ActDisable";
		layerManager layers = layer.AddComponent<layerManager> ();
		layers.prefabGameObject = new[] { tile };
		layers.checkingTimeRate = 1f;
		layers.enabled = false;
		layer.SetActive (true);
		act.SetActive (true);
		Host.Resource (LevelLoad.GameObjPath.LevelAct2_s, act);
		Prefab (LevelLoad.GameObjPath.Groundbox_s, 0);
		Prefab (LevelLoad.GameObjPath.CheckPoint_s, 0);
		Prefab (LevelLoad.GameObjPath.LevelEnterPortal_s, 0);
		Prefab (LevelLoad.GameObjPath.LevelExitPortal_s, 0);
		Prefab (LevelLoad.GameObjPath.TerminalParent_s, 1, typeof(BoxCollider));
		Prefab (LevelLoad.GameObjPath.HorizontalMover2x_s, 2, typeof(BoxCollider));
		Prefab (LevelLoad.GameObjPath.Obstaclesobj_s + "/IceBlock", 0);
		Prefab (LevelLoad.GameObjPath.Obstaclesobj_s + "/WoodBlock", 0);
		// Code monster prefabs carry an ObjectManager with their monster type and are registered
		// under Codemonster_s plus the type's name.
		foreach (CodeMonsterManager.CodeMonsterType kind in new[] { CodeMonsterManager.CodeMonsterType.CodeMonstersCards, CodeMonsterManager.CodeMonsterType.CodeMonstersMap }) {
			ObjectManager m = Prefab (LevelLoad.GameObjPath.Codemonster_s + "/" + kind, 0, typeof(ObjectManager)).GetComponent<ObjectManager> ();
			m.ObjType = ObjectManager.ObjectType.CodeMonsters;
			m.currcodemonster = kind;
		}

		Language ();
		Host.Create ("Platforms").SetActive (true);
		GameObject endPoint = Host.Create ("endPoint");
		// The endPoint starts at x 0; after the build it is expected at 47.5, which is 4.5 past
		// the exit portal.
		endPoint.transform.position = new Vector3 (0f, 2f, 5f);
		endPoint.SetActive (true);
		Host.Create ("LevelManager").AddComponent<LevelManager> ().gameObject.SetActive (true);

		GameObject canvas = Host.Create ("Canvas", null, typeof(RectTransform), typeof(Canvas));
		Transform c = canvas.transform;
		GameObject miniGame = Host.Create ("MiniGame", c, typeof(RectTransform), typeof(ScrollRect));
		// Game0 to Game2 sit under MiniGame; the test expects Game2, the child matching the shown
		// third layout, to become the ScrollRect content.
		for (int i = 0; i < 3; i++) Host.Create ("Game" + i, miniGame.transform, typeof(RectTransform)).SetActive (true);
		miniGame.SetActive (true);
		Host.Create ("SideBar", c, typeof(RectTransform)).SetActive (true);
		GameObject miniGameUI = Host.Create ("MiniGameUI", c, typeof(RectTransform));
		MiniGameUI1 mini = miniGameUI.AddComponent<MiniGameUI1> ();
		// MiniGameUI1 is disabled and has no buttons; here only its layouts and compile text are
		// used.
		mini.enabled = false;
		mini.CodeMonsterButton = new GameObject[0];
		mini.MiniGametype = new[] { Host.Create ("Easy", c), Host.Create ("Medium", c), Host.Create ("Hard", c) };
		mini.CompileText = Ui<Text> ("CompileText", c).gameObject;
		Wire (mini, c);
		miniGameUI.SetActive (true);

		GameObject uiManager = Host.Create ("UIManager", c, typeof(RectTransform));
		UIManager manager = uiManager.AddComponent<UIManager> ();
		// UIManager starts disabled; the test expects it enabled, with the player active, once the
		// level is built.
		manager.enabled = false;
		manager.players = Scenes.Add<ToggleGroup> ("Players", c);
		Wire (manager, c);
		uiManager.SetActive (true);

		GameObject loader = Host.Create ("LevelLoad");
		LevelLoad load = loader.AddComponent<LevelLoad> ();
		load.LoadingText = Ui<Text> ("LoadingText", c).gameObject;
		load.Player = Host.Create ("Player");
		load.Player.tag = "Player";
		Wire (load, c);
		canvas.SetActive (true);
		loader.SetActive (true);
		return load;
	}

	/// <summary>
	/// One placed object as the editor saves it: name, tag, grid column and grid row.
	/// </summary>
	static LevelEditor.ObjectDetailsClone Record (string name, string tag, int x, int y) { return new LevelEditor.ObjectDetailsClone (name, tag, x, y); }

	static Vector3 At (string name) { return GameObject.Find ("Platforms").transform.Find (name).position; }

	[Fact]
	public void ADownloadedLevelIsRebuiltAtItsGridCellsAndThePlayerTurnsOn ()
	{
		// Browser mode, as when a level is opened from the browser; the level's data goes into
		// LevelDataParse.
		MainMenu.sc = MainMenu.SceneMode.LevelBrowser;
		// The 2 after the act is expected to pick the mini game layout: the test ends with only
		// the third layout active.
		LevelEditor.LevelEditorObj level = new LevelEditor.LevelEditorObj (1, "Hills", DateTime.Today, "Medium", "Act2", 2, new List<LevelEditor.ObjectDetailsClone> {
			Record ("Floor", "Untagged", 3, 2),
			Record ("Portal", "LevelEnterPortal", 1, 2),
			Record ("CheckPoint", "Untagged", 8, 2),
			Record ("Obstacle", "Ice", 6, 2),
			Record ("TerminalParent", "Untagged", 12, 2),
			Record ("Terminal", "Untagged", 12, 4),
			Record ("HorizontalMoverParent", "Horizontal_2X", 14, 4),
			Record ("HorizontalMover2X", "Untagged", 14, 5),
			Record ("HorizontalMover2X", "Untagged", 17, 5),
			Record ("CodeMonstersMap", "CodeMonsters", 10, 3),
			Record ("CheckPoint", "Untagged", 18, 2),
			Record ("Portal", "LevelExitPortal", 20, 2),
		});
		LevelBrowserUI.LevelDataParse = JsonFx.Json.JsonWriter.Serialize (level);
		LevelLoad load = LevelLoadScene ();
		// Three frames let the loader build the level.
		Host.Frames (3);

		Assert.True (load.Player.activeSelf);
		Assert.True (load.Player_UI.activeSelf);
		Assert.True (Find<UIManager> ("UIManager").enabled);
		Assert.Equal (LevelEditorManager.LevelAct.Act2, LevelEditorManager.levelact);
		Assert.True (Find<layerManager> ("Background").enabled);
		Assert.Equal (new Vector3 (-17f, -6f, -10f), CameraMovement.CamStartPos);
		Assert.Equal (new Vector3 (430f, 15.5f, -10f), CameraMovement.CamEndPos);

		// Grid cells map to world positions as x = 3 × column − 17 and y = 3 × row − 5. The enter
		// portal at column 1, row 2 lands at (−14, 1). Platform pieces sit at z 5, while obstacles
		// and code monsters sit at z 0; for example, Ice at column 6 gives (1, 1, 0).
		Assert.Equal (new Vector3 (-14f, 1f, 5f), At ("LevelEnterPortal"));
		// Checkpoints are named in record order, _01 then _02.
		Assert.Equal (new Vector3 (7f, 1f, 5f), At ("CheckPoint_01"));
		Assert.Equal (new Vector3 (37f, 1f, 5f), At ("CheckPoint_02"));
		Assert.Equal (new Vector3 (1f, 1f, 0f), At ("Ice"));
		// Terminal and mover parts are placed as children of their parents. The terminal at row 4
		// sits at y 7 under a parent at y 1, and the mover parts at columns 14 and 17 land at x 25
		// and 34.
		Transform terminal = GameObject.Find ("Platforms").transform.Find ("TerminalParent");
		Assert.Equal (new Vector3 (19f, 1f, 5f), terminal.position);
		Assert.Equal (new Vector3 (19f, 7f, 5f), terminal.GetChild (0).position);
		// The terminal's collider is off after the build.
		Assert.False (terminal.GetComponent<BoxCollider> ().enabled);
		Transform mover = GameObject.Find ("Platforms").transform.Find ("HorizontalMoverParent");
		Assert.Equal (new Vector3 (25f, 7f, 5f), mover.position);
		Assert.Equal (new Vector3 (25f, 10f, 5f), mover.GetChild (0).position);
		Assert.Equal (new Vector3 (34f, 10f, 5f), mover.GetChild (1).position);
		Assert.Equal (new Vector3 (13f, 4f, 0f), At ("CodeMonstersMap"));
		Assert.Equal ("LevelExitPortal", GameObject.FindWithTag ("LevelExitPortal").name);
		Assert.Equal (new Vector3 (43f, 1f, 5f), At ("LevelExitPortal"));
		Assert.Equal (new Vector3 (47.5f, 2f, 5f), GameObject.Find ("endPoint").transform.position);
		// Twelve records give nine children of Platforms, because the terminal and the two mover
		// parts sit under their parents.
		Assert.Equal (9, GameObject.Find ("Platforms").transform.childCount);

		MiniGameUI1 mini = Find<MiniGameUI1> ("MiniGameUI");
		// Only the third layout is active, matching the level's 2.
		Assert.Equal (new[] { false, false, true }, Array.ConvertAll (mini.MiniGametype, g => g.activeSelf));
		Assert.Equal ("Game2", Find<ScrollRect> ("MiniGame").content.name);
	}
}
