/*
 * Runs the single-player game under xUnit by building each scene in code, then driving it with
 * frames, seconds and UI calls, and asserting on PlayerPrefs, active objects and the loaded level
 * name. The constructor registers the selection scene with Host, and Load registers a level scene
 * just before loading it. Level builds the camera, tagged level objects, UI and player, then fills
 * the level script's GameObject fields with pieces chosen by field name. The Pick, Send and Line
 * helpers choose a character, send trigger or collision messages to the player, and read the
 * expected dialogue text straight from the JSON files. The static game state is reset in the
 * constructor, which xUnit runs again for every test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Single player: level selection, the fifteen level scripts, the in-level UI and the dialogues.</summary>
public class SinglePlayerTests : World
{
	public SinglePlayerTests ()
	{
		// Static fields outlive a scene load, so the mode, act and pending level name set by an
		// earlier test would otherwise leak into this one.
		MainMenu.sc = MainMenu.SceneMode.SinglePlayer;
		LevelEditorManager.levelact = LevelEditorManager.LevelAct.Act3;
		SceneLoading.LoadLevelName = "";
		// The menu scene gets an empty builder, so loading it only changes
		// Application.loadedLevelName, which is what the exit and end-screen tests check.
		Host.Scene ("LoadMainMenu", () => { });
		Host.Scene ("SinglePlayer", Selection);
		Host.Resource ("Particals/CollectCM", new GameObject ("CollectCM"));
	}

	// --- the host's part: scenes built in code -------------------------------------------------

	static readonly string[] hidden = { "ExitPopup", "GameOver", "GameWin", "InstructionBoard", "LevelEndScreenUI", "gameplay", "pausemenu", "unlock", "loading", "IntroObj", "Intro2Obj", "IntroController", "SmallPopup", "BigPopup", "TempExit" };

	/// <summary>
	/// Both the selection scene and every level scene need a LanguageController and an active sound
	/// manager.
	/// </summary>
	static void Common ()
	{
		Host.Create ("LanguageController").AddComponent<LanguageController> ().gameObject.SetActive (true);
		Scenes.SoundManager ().SetActive (true);
	}

	/// <summary>
	/// Builds the level-select screen with every button locked and the act 2 and act 3 images
	/// greyed, so the tests can see exactly what the game opens and brightens.
	/// </summary>
	static void Selection ()
	{
		Common ();
		Transform canvas = Host.Create ("Canvas", null, typeof(RectTransform), typeof(Canvas)).transform;
		LevelSelection s = Host.Create ("LevelSelection").AddComponent<LevelSelection> ();
		// Range 1..15 names the buttons Level1..Level15, so button i sits at index i-1: Level6 at
		// index 5 is the first act 2 button.
		s.LevelSelectionBtn = Enumerable.Range (1, 15).Select (i => Panel ("Level" + i, canvas, true).AddComponent<Button> ()).ToArray ();
		foreach (Button b in s.LevelSelectionBtn) b.interactable = false;
		Wire (s, canvas, hidden);
		// A red value of 0.5 lets the tests tell greyed (r < 1) from brightened (r >= 1) after the
		// controller is set.
		s.Act2img.color = s.Act3img.color = new Color (0.5f, 0.5f, 0.5f, 1f);
		canvas.gameObject.SetActive (true);
		s.gameObject.SetActive (true);
	}

	/// <summary>A level piece in its editor state: the root's box collider on, the working child's off.</summary>
	static GameObject Piece (Transform platforms, ObjectManager.ObjectType type, Type part, Type collider)
	{
		// The root keeps an enabled BoxCollider and the Part child's collider starts off, so a
		// level test can check that the game swaps them (root off, Part on).
		GameObject root = Child (type.ToString (), platforms, typeof(BoxCollider));
		root.AddComponent<ObjectManager> ().ObjType = type;
		GameObject p = Child ("Part", root.transform, collider);
		p.GetComponent<Collider> ().enabled = false;
		Behaviour b = (Behaviour)p.AddComponent (part);
		// A jumpPad gets platform and spring children because its fields need them.
		if (b is jumpPad) { ((jumpPad)b).platform = Child ("platform", p.transform); ((jumpPad)b).spring = Child ("spring", p.transform); }
		// Every part except a rotatingPlatform starts disabled, and the Part child, not the root,
		// is returned and stored in the script's field.
		if (!(b is rotatingPlatform)) b.enabled = false;
		return p;
	}

	/// <summary>A level scene: its script (none for editor and browser levels), UIManager, the pieces, the player.</summary>
	static void Level (Type script, int act)
	{
		Common ();
		GameObject cam = Host.Create ("Main Camera", null, typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3 (0f, 0f, -10f);
		cam.SetActive (true);
		// These objects carry the tags the game and the tests look up; Send later finds the
		// EndPoint's MeshCollider through the "endPoint" tag.
		Child ("MovieCamera", null, typeof(Camera));
		Child ("LevelManager", null, typeof(LevelManager));
		Child ("ParticalManager", null, typeof(ParticalManager));
		Child ("FallPlane", null, typeof(BoxCollider)).tag = "fallPlane";
		Child ("Portal", null).tag = "LevelExitPortal";
		Child ("EndPoint", null, typeof(MeshCollider)).tag = "endPoint";
		GameObject dialog = Host.Create ("DialogManager", null, typeof(Dialogue));
		// The dialogue starts disabled; the character test expects the game to enable it only in
		// single player.
		dialog.GetComponent<Dialogue> ().enabled = false;
		dialog.SetActive (true);

		Transform canvas = Host.Create ("Canvas", null, typeof(RectTransform), typeof(Canvas)).transform;
		UIManager ui = Host.Create ("UIManager").AddComponent<UIManager> ();
		// UIManager starts disabled. The level test expects it on after loading a single-player
		// level, and the editor case switches it on by hand.
		ui.enabled = false;
		ui.ChracterSelection = Panel ("ChracterSelection", canvas, false);
		ToggleGroup group = ui.ChracterSelection.AddComponent<ToggleGroup> ();
		// Pick finds these two toggles by the names "SelectMax" and "SelectLily"; they share one
		// ToggleGroup, so only one can be on.
		foreach (string who in new[] { "Max", "Lily" }) Panel ("Select" + who, ui.ChracterSelection.transform, true).AddComponent<Toggle> ().group = group;
		Wire (ui, canvas, hidden);
		GameObject mini = Host.Create ("MiniGameUI");
		// Editor and browser levels pass no script, so they get no side bar and no MiniGameUI1.
		if (script != null) {
			Child ("SideBar", canvas);
			Wire (mini.AddComponent<MiniGameUI1> (), canvas, hidden);
		}

		GameObject level = Host.Create ("Level");
		level.tag = "Level" + act;
		Transform platforms = Child ("Platforms", level.transform).transform;
		// Two trigger monsters give the "0/2" counter the level test expects; monsters[0] is the
		// cards monster that CodeMonsterObj receives and that the pickup check triggers.
		GameObject[] monsters = new[] { "CodeMonstersCards", "CodeMonstersCoffee" }.Select (n => Child (n, platforms, typeof(BoxCollider))).ToArray ();
		foreach (GameObject m in monsters) {
			m.tag = "CodeMonsters";
			m.GetComponent<Collider> ().isTrigger = true;
			m.AddComponent<ObjectManager> ().ObjType = ObjectManager.ObjectType.CodeMonsters;
		}
		MonoBehaviour s = null;
		if (script != null) {
			s = (MonoBehaviour)Host.Create (script.Name).AddComponent (script);
			// Each public GameObject field is filled by name, and the first matching rule wins:
			// "JumpPad1" contains "ump" and gets a jump pad, "VerticalMover" gets a moving piece,
			// "RotationA" gets a rotating one, an "...Obstacle..." name gets a plain obstacle. A
			// name matching no rule stays null, and a name like "VerticalJump" becomes a jump pad
			// because the "ump" test runs first.
			foreach (FieldInfo f in script.GetFields ().Where (f => f.FieldType == typeof(GameObject))) {
				string n = f.Name;
				if (n.Contains ("ump")) f.SetValue (s, Piece (platforms, ObjectManager.ObjectType.JumpPad, typeof(jumpPad), typeof(BoxCollider)));
				else if (n.StartsWith ("Vertical") || n.StartsWith ("Horizontal")) f.SetValue (s, Piece (platforms, ObjectManager.ObjectType.VerticalMover1X, typeof(movingPlatform), typeof(MeshCollider)));
				else if (n.StartsWith ("Rotation")) f.SetValue (s, Piece (platforms, ObjectManager.ObjectType.Rotate, typeof(rotatingPlatform), typeof(MeshCollider)));
				else if (n.Contains ("Obstacle")) f.SetValue (s, Child ("Obstacle", platforms, typeof(BoxCollider), typeof(obstacle)));
				else if (n == "CodeMonsterObj") f.SetValue (s, monsters [0]);
			}
			Wire (s, canvas, hidden);
		}

		GameObject player = Host.Create ("Player", null, typeof(Rigidbody), typeof(CapsuleCollider));
		player.tag = "Player";
		// The player starts with its collider off, no gravity and movement disabled; the tests
		// then expect it at (-5, -4, 5) after the character is chosen.
		player.GetComponent<Collider> ().enabled = false;
		player.rigidbody.useGravity = false;
		playerMovement pm = player.AddComponent<playerMovement> ();
		pm.enabled = false;
		pm.Max = Host.Create ("MaxModel", player.transform, typeof(Animator));
		pm.Lily = Host.Create ("LilyModel", player.transform, typeof(Animator));
		Child ("Bot", player.transform);
		// The three character arrays are set empty rather than left null.
		pm.BotCharacter = pm.MaxCharacter = pm.LilyCharacter = new GameObject[0];

		// The script object is activated last, after every object its fields point at is already
		// active.
		foreach (GameObject go in new[] { canvas.gameObject, ui.gameObject, mini, level, player }) go.SetActive (true);
		if (s != null) s.gameObject.SetActive (true);
	}

	/// <summary>
	/// Registers the level builder under the scene name, loads it, and returns the new scene's
	/// UIManager; the act defaults to 1.
	/// </summary>
	static UIManager Load (string scene, Type script, int act = 1)
	{
		Host.Scene (scene, () => Level (script, act));
		Host.Load (scene);
		return Find<UIManager> ("UIManager");
	}

	/// <summary>The player ticks a character and double-taps it on the selection screen.</summary>
	static void Pick (UIManager ui, string who)
	{
		ui.ChracterSelection.transform.Find ("Select" + who).GetComponent<Toggle> ().isOn = true;
		ui.ButtonClickForCharacterSelection ();
		// After the second call, 0.3 seconds pass before the caller checks anything.
		ui.ButtonClickForCharacterSelection ();
		Host.Seconds (0.3f);
	}

	/// <summary>
	/// The player is looked up by tag on every use, because each scene load builds a new player.
	/// </summary>
	static GameObject Player { get { return GameObject.FindWithTag ("Player"); } }
	/// <summary>
	/// Names containing "Collision" get a Collision that wraps the tagged object's collider, and
	/// all others get the bare Collider. Send("OnCollisionEnter", "endPoint") therefore passes a
	/// Collision around the EndPoint's MeshCollider.
	/// </summary>
	static void Send (string message, string tagged) { Player.SendMessage (message, message.Contains ("Collision") ? (object)new Collision (GameObject.FindWithTag (tagged).GetComponent<Collider> ()) : GameObject.FindWithTag (tagged).GetComponent<Collider> ()); }

	/// <summary>A line of a dialogue file, read on its own (not through the game).</summary>
	static string Line (string file, string id, int row, string language)
	{
		using (JsonDocument doc = JsonDocument.Parse (File.ReadAllText (Path.Combine (Application.dataPath, "Resources", "Dialog", "Dialogues_" + file + ".json"))))
			return doc.RootElement.GetProperty ("dialogdata").EnumerateArray ().Where (d => d.GetProperty ("systemid").GetString () == id)
				.SelectMany (d => d.GetProperty ("dialoginfo").EnumerateArray ()).ElementAt (row).GetProperty (language).GetString ();
	}

	// --- level selection -------------------------------------------------------------------------

	[Fact]
	public void LevelSelectionFirstRunStoresProgressAndOpensOnlyTheFirstLevel ()
	{
		// With no saved progress, the first run is expected to store LevelSet 1 and Controller 0
		// and to open only button 0.
		Host.Load ("SinglePlayer");
		Host.Frame ();
		LevelSelection s = UnityEngine.Object.FindObjectOfType<LevelSelection> ();
		Assert.Equal (1, PlayerPrefs.GetInt ("LevelSet"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Controller", -1));
		Assert.Equal ("Blinking Light", s.LevelAct11txt.text);
		Assert.True (s.LevelSelectionBtn [0].interactable);
		Assert.Equal (s.UnlockBtnNormal, s.LevelSelectionBtn [0].image.sprite);
		Assert.Equal (s.UnlockBtnHover, s.LevelSelectionBtn [0].spriteState.highlightedSprite);
		Assert.All (s.LevelSelectionBtn.Skip (1), b => Assert.False (b.interactable));

		// Level 12 is still locked, so the scene stays; level 11 moves to the Loading scene with
		// Level11 queued.
		s.LevelSelect ("12");
		Host.Frame ();
		Assert.Equal ("SinglePlayer", Application.loadedLevelName);
		s.LevelSelect ("11");
		Host.Frame ();
		Assert.Equal ("Loading", Application.loadedLevelName);
		Assert.Equal ("Level11", SceneLoading.LoadLevelName);
	}

	[Fact]
	public void LevelSelectionActsTwoAndThreeWaitForTheController ()
	{
		// LevelSet 16 is past the last level (Level35 has index 15, so winning it stores 16), yet
		// only the five act 1 buttons open while Controller is unset.
		PlayerPrefs.SetInt ("LevelSet", 16);
		Host.Load ("SinglePlayer");
		Host.Frame ();
		LevelSelection s = UnityEngine.Object.FindObjectOfType<LevelSelection> ();
		Assert.All (s.LevelSelectionBtn.Take (5), b => Assert.True (b.interactable));
		Assert.All (s.LevelSelectionBtn.Skip (5), b => Assert.False (b.interactable));
		Assert.True (s.Act2img.color.r < 1f);
		s.LevelSelect ("21");
		Host.Frame ();
		Assert.True (s.unlock.activeSelf);
		Assert.Equal ("SinglePlayer", Application.loadedLevelName);
		s.CloseUnlock ();

		// Once Controller is 1, after 3.1 seconds all fifteen buttons and both act images are
		// expected to be open.
		PlayerPrefs.SetInt ("Controller", 1);
		Host.Seconds (3.1f);
		Assert.All (s.LevelSelectionBtn, b => Assert.True (b.interactable));
		Assert.True (s.Act2img.color.r >= 1f && s.Act3img.color.r >= 1f);
		s.LevelSelect ("34");
		Host.Frame ();
		Assert.Equal ("Level34", SceneLoading.LoadLevelName);
		Assert.Equal ("Loading", Application.loadedLevelName);
		Host.Load ("SinglePlayer");
		UnityEngine.Object.FindObjectOfType<LevelSelection> ().BackToMenu ();
		Host.Frame ();
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	// --- the fifteen levels --------------------------------------------------------------------

	[Theory]
	[InlineData (typeof(Level1_1), "Level11", "Dialogue_Act1_Level1_001", "Dialogue_Act1_Level1_007", null, "1000")]
	[InlineData (typeof(Level1_2), "Level12", null, "Dialogue_Act1_Level2_005", null, "1000")]
	[InlineData (typeof(Level1_3), "Level13", "Dialogue_Act1_Level3_001", "Dialogue_Act1_Level3_003", "Dialogue_Code_003", "1100")]
	[InlineData (typeof(Level1_4), "Level14", "Dialogue_Act1_Level4_001", null, "Dialogue_Code_004", "1100")]
	[InlineData (typeof(Level2_1), "Level21", "Dialogue_Act2_Level1_001", null, null, "2111")]
	[InlineData (typeof(Level2_5), "Level25", null, null, null, "3222")]
	[InlineData (typeof(Level3_5), "Level35", null, null, null, "3333")]
	public void LevelStartsWithTheSavedCharacterSwitchesItsPieceAfterTheMiniGameAndUnlocksTheNextOnAWin (Type script, string scene, string opening, string afterMiniGame, string pickup, string ranks)
	{
		// The act is the sixth character and the level is the seventh: "Level25" gives act 2 and
		// index (2-1)*5+5 = 10, and "Level35" gives 15. LevelSet is set to this index so the level
		// is the furthest reached.
		int act = scene [5] - '0', index = (act - 1) * 5 + scene [6] - '0';
		PlayerPrefs.SetString ("SelectedPlayer", "Lily");
		PlayerPrefs.SetInt ("LevelSet", index);
		PlayerPrefs.SetFloat ("MusicVol", 0.5f);
		UIManager ui = Load (scene, script, act);
		Assert.Equal (0.5f, Find<AudioSource> ("ActBackGroundSound").volume);
		Assert.Equal (MainMenu.SceneMode.SinglePlayer, MainMenu.sc);
		// The act enum is zero-based, so act 2 maps to enum value 1.
		Assert.Equal ((LevelEditorManager.LevelAct)(act - 1), LevelEditorManager.levelact);
		Assert.Equal (index, (int)LevelManager.levels);
		Assert.True (ui.enabled);
		// Only Level11 shows the character choice; the other levels use the saved "Lily".
		Assert.Equal (scene == "Level11", ui.ChracterSelection.activeSelf);
		if (scene == "Level11") Pick (ui, "Lily");
		Host.Frames (3);

		Assert.Equal (new Vector3 (-5f, -4f, 5f), Player.transform.position);
		Assert.True (Player.GetComponent<playerMovement> ().Lily.activeSelf);
		Assert.False (Player.GetComponent<playerMovement> ().Max.activeSelf);
		Assert.True (ui.gameplay.activeSelf);
		Assert.Equal ("0/2", ui.CodeMonsterText.text);
		// The four rank texts are joined in order Newton, Kelvin, Luman, Dezible, so Level25
		// expects "3222".
		Assert.Equal (ranks, ui.NewtonRankText.text + ui.KelvinRankText.text + ui.LumanRankText.text + ui.DezibleRankText.text);
		// The first "Part" under Platforms is the piece the game must switch on once the mini game
		// is done.
		GameObject part = Find<Transform> ("Platforms").GetComponentsInChildren<Transform> ().First (t => t.name == "Part").gameObject;
		Assert.False (part.transform.parent.GetComponent<BoxCollider> ().enabled);
		Assert.True (part.GetComponent<Collider> ().enabled);

		Host.Seconds (1.6f);
		Assert.Equal (opening != null, ui.InstructionBoard.activeSelf);
		if (opening != null) Assert.Equal (Line ("lilly", opening, 0, "EN"), ui.helpTextComponent.text);
		if (pickup != null) {
			Player.SendMessage ("OnTriggerEnter", Find<Collider> ("CodeMonstersCards"));
			Assert.Equal (Line ("lilly", pickup, 0, "EN"), ui.helpTextComponent.text);
		}

		// MiniGameDone is a static flag, so setting it stands in for finishing the mini game. A
		// jump pad is then expected to gain the jumpPad tag, and a moving or rotating part to set
		// isSwitchOn.
		MiniGameUI1.MiniGameDone = true;
		Host.Frame ();
		Assert.True (part.GetComponent<jumpPad> () ? part.CompareTag ("jumpPad") : part.GetComponent<movingPlatform> () ? part.GetComponent<movingPlatform> ().isSwitchOn : part.GetComponent<rotatingPlatform> ().isSwitchOn);
		if (afterMiniGame != null) Assert.Equal (Line ("lilly", afterMiniGame, 0, "EN"), ui.helpTextComponent.text);

		// Reaching the end point is expected to show the end screen after 1.4 seconds and to raise
		// LevelSet by one, unlocking the next level.
		Send ("OnCollisionEnter", "endPoint");
		Host.Seconds (1.4f);
		Assert.True (ui.LevelEndScreenUI.activeSelf);
		Assert.Equal (index + 1, PlayerPrefs.GetInt ("LevelSet"));
	}

	[Theory]
	[InlineData ("Max", "M")]
	[InlineData ("Lily", "L")]
	public void PrologueAndEpiloguePlayForTheChosenCharacter (string who, string letter)
	{
		UIManager ui = Load ("Level11", typeof(Level1_1));
		Pick (ui, who);
		// Handheld.movies lists the movies played; the prologue name ends in M or L for the chosen
		// character.
		Assert.Equal (new[] { "00_Prolog_" + letter + ".mp4" }, Handheld.movies);
		Assert.True (UnityEngine.Object.FindObjectOfType<Level1_1> ().IntroController.activeSelf);
		Host.Seconds (1.6f);
		// The dialogue file follows the character: "max" for Max and "lilly" for Lily.
		Assert.Equal (Line (who == "Max" ? "max" : "lilly", "Dialogue_Act1_Level1_001", 0, "EN"), ui.helpTextComponent.text);

		// Level35 shows no character choice and uses the character the pick stored in PlayerPrefs,
		// so the epilogue letter matches the earlier pick.
		ui = Load ("Level35", typeof(Level3_5), 3);
		Host.Frames (3);
		MiniGameUI1.MiniGameDone = true;
		Send ("OnCollisionEnter", "endPoint");
		Host.Seconds (1.4f);
		Assert.Equal ("01_Epilog_" + letter + ".mp4", Handheld.movies.Last ());
		Assert.True (ui.LevelEndScreenUI.activeSelf);
	}

	// --- character selection and the dialogue board ------------------------------------------

	[Theory]
	[InlineData (MainMenu.SceneMode.SinglePlayer, "Level12", null, 2, "Max")]
	[InlineData (MainMenu.SceneMode.SinglePlayer, "Level12", "Lily", 16, "Max")]
	[InlineData (MainMenu.SceneMode.LevelEditor, "LevelEditor", "Lily", 3, "Lily")]
	public void CharacterSelectionShowsFirstAfterTheGameAndInEditorAndBrowserAndOnlySinglePlayerStoresIt (MainMenu.SceneMode mode, string scene, string saved, int levelSet, string stored)
	{
		// Three cases: no saved character with LevelSet 2; a saved Lily with LevelSet 16, where
		// the choice still shows after the game is finished; and the editor, which leaves the
		// stored "Lily" alone after Max is picked.
		if (saved != null) PlayerPrefs.SetString ("SelectedPlayer", saved);
		PlayerPrefs.SetInt ("LevelSet", levelSet);
		bool single = mode == MainMenu.SceneMode.SinglePlayer;
		UIManager ui = Load (scene, single ? typeof(Level1_2) : null);
		if (!single) {
			// The editor and the browser set their mode and switch UIManager on themselves.
			MainMenu.sc = mode;
			ui.enabled = true;
		}
		Assert.True (ui.ChracterSelection.activeSelf);
		Assert.Equal ("Choose your character", ui.CharacterSelectiontxt.text);
		// CharacterInimg is expected hidden only when LevelSet is 16.
		Assert.Equal (levelSet != 16, ui.CharacterInimg.gameObject.activeSelf);
		Pick (ui, "Max");
		Host.Frames (3);
		Assert.False (ui.ChracterSelection.activeSelf);
		Assert.Equal (playerMovement.MainCharacter.Max, playerMovement.currMainChracter);
		Assert.Equal (stored, PlayerPrefs.GetString ("SelectedPlayer"));
		Assert.Equal (single, Find<Dialogue> ("DialogManager").enabled);
		Assert.True (Player.GetComponent<playerMovement> ().Max.activeSelf);
		Assert.Equal (new Vector3 (-5f, -4f, 5f), Player.transform.position);
		Assert.True (ui.gameplay.activeSelf);
		Assert.Equal (mode == MainMenu.SceneMode.LevelEditor ? "Back to Editor" : "Paused", ui.PauseText.text);
	}

	[Fact]
	public void OpeningDialogueShowsPageByPageInGermanAndCloses ()
	{
		PlayerPrefs.SetString ("SelectedPlayer", "Max");
		// LANGUAGEID 1 is paired with the "DE" column of the dialogue file.
		LanguageController.LANGUAGEID = 1;
		UIManager ui = Load ("Level13", typeof(Level1_3));
		Host.Seconds (1.5f);
		Assert.True (ui.InstructionBoard.activeSelf);
		Assert.Equal (Line ("max", "Dialogue_Act1_Level3_001", 0, "DE"), ui.helpTextComponent.text);
		Assert.True (ui.PlayerMax_UI [1].activeSelf);
		Image next = ui.StorymodeNextbtn.GetComponent<Image> ();
		// The next button's image is expected to blink, so its enabled state must differ 0.4
		// seconds later.
		bool shown = next.enabled;
		Host.Seconds (0.4f);
		Assert.NotEqual (shown, next.enabled);

		ui.helpTextNextClicked ();
		Assert.Equal (Line ("max", "Dialogue_Act1_Level3_001", 1, "DE"), ui.helpTextComponent.text);
		Host.Seconds (1f);
		Assert.True (next.enabled);
		ui.helpTextPreviousClicked ();
		Assert.Equal (Line ("max", "Dialogue_Act1_Level3_001", 0, "DE"), ui.helpTextComponent.text);
		// From the first page, one press shows the second page and the next closes the board.
		ui.helpTextNextClicked ();
		ui.helpTextNextClicked ();
		Assert.False (ui.InstructionBoard.activeSelf);
	}

	// --- in the level ----------------------------------------------------------------------------

	[Fact]
	public void PauseStopsTimeBehindTheExitPopupResumeGoesOnAndExitLoadsTheMenu ()
	{
		PlayerPrefs.SetString ("SelectedPlayer", "Max");
		UIManager ui = Load ("Level12", typeof(Level1_2));
		Host.Frames (3);
		ui.PauseButton ();
		Assert.False (ui.gameplay.activeSelf);
		Host.Seconds (0.3f);
		Assert.True (ui.ExitPopup.activeSelf);
		Assert.Equal (0f, Time.timeScale);
		// The backdrop's alpha is compared to three decimal places.
		Assert.Equal (0.5f, ui.blackbg.GetComponent<Image> ().color.a, 3);
		float time = Time.time;
		Host.Seconds (1f);
		// With timeScale at 0, Time.time must not advance during a second of frames.
		Assert.Equal (time, Time.time);

		ui.ExitPopupNo ();
		Assert.Equal (1f, Time.timeScale);
		Assert.True (ui.gameplay.activeSelf);
		Assert.False (ui.ExitPopup.activeSelf);
		Assert.Equal (0f, ui.blackbg.GetComponent<Image> ().color.a);

		ui.PauseButton ();
		Host.Seconds (0.3f);
		// Time.timeScale is global in Unity, so the test checks it is back at 1 after leaving for
		// the menu.
		ui.ExitPopupYes ();
		Host.Frame ();
		Assert.Equal ("LoadMainMenu", Application.loadedLevelName);
		Assert.Equal (1f, Time.timeScale);
	}

	[Theory]
	[InlineData ("MainMenuButton", 0, "LoadMainMenu")]
	[InlineData ("BackButton", 0, "LoadMainMenu")]
	[InlineData ("RestartLevel", 0, "Level12")]
	[InlineData ("13", 0, "Level13")]
	[InlineData ("21", 0, "SinglePlayer")]
	[InlineData ("21", 1, "Level21")]
	public void EndScreenButtonsLoadTheirScene (string button, int controller, string scene)
	{
		PlayerPrefs.SetString ("SelectedPlayer", "Max");
		PlayerPrefs.SetInt ("Controller", controller);
		UIManager ui = Load ("Level12", typeof(Level1_2));
		Host.Frames (3);
		// Digit strings go to LevelSelect as level codes, and all other buttons are called by
		// method name through SendMessage. "21" reaches Level21 only when Controller is 1 and
		// otherwise falls back to the selection scene.
		if (char.IsDigit (button [0])) ui.LevelSelect (button); else ui.SendMessage (button);
		Host.Frame ();
		Assert.Equal (scene, Application.loadedLevelName);
		// Unity's overloaded == reports a destroyed object as null, so this confirms the old
		// scene's UIManager was destroyed by the load.
		Assert.True (ui == null);
	}
}
