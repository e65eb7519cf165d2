/*
 * Runs the level editor end to end in a scripted host. Editor registers prefabs under resource
 * paths and builds the editor scene, and StartLevel picks a size and an act. The finger helpers
 * turn grid cells into mouse positions and frames. Each test starts from a fresh Editor call and
 * checks the grid arrays, tints, placed pieces and UI state after swipes, test play, Home and
 * save. The save test writes under a per-instance temp folder that Dispose removes, then rebuilds
 * the level in a second scene set up by LocalLevel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The level editor: start a level, place pieces with swipes, test play, save and load.</summary>
public class LevelEditorTests : World
{
	/// <summary>
	/// A fresh GUID per instance keeps each test's saved files apart; the save test points
	/// Application.dataPath inside it.
	/// </summary>
	readonly string temp = Path.Combine (Path.GetTempPath (), "editor-" + Guid.NewGuid ().ToString ("N"));

	public override void Dispose ()
	{
		// The delete is recursive and guarded, because only the save test creates this folder.
		if (Directory.Exists (temp)) Directory.Delete (temp, true);
		base.Dispose ();
	}

	// --- the host's part: prefabs and the editor scene -----------------------------------------

	static GameObject Part (string name, Transform parent, ObjectManager.ObjectType? type = null, string tag = "Untagged", bool collider = true)
	{
		// Builds one piece: tagged, with a renderer whose material is named after the piece, and
		// by default a 3-unit box collider that matches the 3-unit cell pitch used by Cell.
		GameObject go = Host.Create (name, parent);
		go.tag = tag;
		go.AddComponent<MeshRenderer> ().sharedMaterial = new Material { name = name };
		if (collider) go.AddComponent<BoxCollider> ().size = new Vector3 (3f, 3f, 3f);
		// Only typed pieces get an ObjectManager, and Pieces finds them through it; both floor
		// material fields share one single-material array.
		if (type.HasValue) {
			ObjectManager om = go.AddComponent<ObjectManager> ();
			om.ObjType = type.Value;
			om.floorMats = om.floorMats23 = new[] { new Material { name = "floor" } };
			om.currcodemonster = CodeMonsterManager.CodeMonsterType.CodeMonstersCards;
		}
		return go;
	}

	static GameObject Prefab (string path, GameObject go)
	{
		// Switches on every descendant, inactive ones included. With a path, the object is also
		// handed to Host.Resource so that Res can load it back; a null path returns go unchanged.
		Host.Prefab (go);
		foreach (Transform t in go.GetComponentsInChildren<Transform> (true)) t.gameObject.SetActive (true);
		return path == null ? go : Host.Resource (path, go);
	}

	/// <summary>
	/// Adds a collider-less child named by light (Leuchte on portals, beacon on checkpoints), so
	/// tests can find it by name and read its colour.
	/// </summary>
	static GameObject Lit (GameObject go, string light) { Part (light, go.transform, collider: false); return go; }

	static void Prefabs ()
	{
		// Each prefab the editor loads is built here under the path Editor later passes to Res, so
		// a renamed path here must also be renamed there.
		Prefab ("Prefabs/Floor/GroundBox", Part ("GroundBox", null, ObjectManager.ObjectType.Floor));
		GameObject cp = Lit (Part ("CheckPoint", null, ObjectManager.ObjectType.CheckPoint, "CheckPoint"), "beacon");
		cp.AddComponent<CheckPoint> ();
		Prefab ("Prefabs/Misc/CheckPoint", cp);
		foreach (string portal in new[] { "LevelEnterPortal", "LevelExitPortal" }) {
			GameObject p = Lit (Part (portal, null, ObjectManager.ObjectType.Portal, portal), "Leuchte");
			p.AddComponent<CheckPoint> ();
			Prefab ("Prefabs/Portal/" + portal, p);
		}
		GameObject terminal = Part ("LevelSwitchTerminal", null, ObjectManager.ObjectType.TerminalParent, "Terminal");
		GameObject screen = Part ("Terminal", terminal.transform, ObjectManager.ObjectType.Terminal, "Terminal");
		// The inner Terminal and its Screen start with colliders off; the play test expects play
		// to turn the inner one on and the parent's off, and Back to reverse this.
		screen.GetComponent<BoxCollider> ().enabled = false;
		Part ("Screen", screen.transform).GetComponent<BoxCollider> ().enabled = false;
		Prefab ("Prefabs/Terminal/LevelSwitchTerminal", terminal);
		// One scenery per act, tagged Level1 to Level3; its Trees child holds a layerManager
		// pointing back at the scenery, which the start test expects to be disabled once a level
		// is built.
		for (int act = 1; act <= 3; act++) {
			GameObject scenery = Part ("Level_" + act, null, tag: "Level" + act, collider: false);
			GameObject trees = Part ("Trees", scenery.transform, tag: "ActDisable", collider: false);
			layerManager layers = trees.AddComponent<layerManager> ();
			layers.prefabGameObject = new[] { scenery };
			layers.checkingTimeRate = 1f;
			Part ("Tree", trees.transform, collider: false);
			Prefab ("Prefabs/Levels/Level_" + act, scenery);
		}
		Prefab ("Prefabs/CodeMonster/CodeMonstersCards", Part ("CodeMonstersCards", null, ObjectManager.ObjectType.CodeMonsters, "CodeMonsters"));
		Prefab ("Prefabs/Obstacles/Wood", Part ("Wood", null, ObjectManager.ObjectType.Obstacle, "Wood"));
		Prefab ("Editor/GridBox", Part ("GridBox", null, tag: "Grid", collider: false));
		Prefab ("Editor/DeathZone", Host.Create ("DeathZone"));
	}

	/// <summary>
	/// Returns what Prefab registered under path, or null if nothing was registered there.
	/// </summary>
	static GameObject Res (string path) { return Resources.Load<GameObject> (path); }

	static GameObject UI (string name, Transform parent)
	{
		GameObject go = Host.Create (name, parent, typeof(RectTransform));
		go.AddComponent<Image> ();
		return go;
	}

	static void On (params GameObject[] roots)
	{
		foreach (GameObject root in roots) {
			// includeInactive true is needed to reach children that are still switched off.
			foreach (Transform t in root.GetComponentsInChildren<Transform> (true)) t.gameObject.SetActive (true);
			root.SetActive (true);
		}
	}

	/// <summary>The mini game panel, the test-play UI and the player that both editor and level scenes have.</summary>
	static GameObject[] PlayParts (Transform canvas)
	{
		GameObject levelManager = Host.Create ("LevelManager");
		levelManager.AddComponent<LevelManager> ();
		MiniGameUI1 mini = Host.Create ("MiniGameUI", canvas, typeof(RectTransform)).AddComponent<MiniGameUI1> ();
		Transform games = Host.Create ("MiniGame", canvas, typeof(RectTransform)).AddComponent<ScrollRect> ().transform;
		// One panel per difficulty; after Medium is chosen, the difficulty test expects only index
		// 1 to be active.
		mini.MiniGametype = new GameObject[3];
		for (int i = 0; i < 3; i++) mini.MiniGametype [i] = UI ("Game" + i, games);
		UI ("SideBar", canvas);
		mini.CompileText = Host.Create ("CompileText", canvas, typeof(RectTransform)).AddComponent<Text> ().gameObject;
		Wire (mini, canvas);
		UIManager manager = Host.Create ("UIManager", canvas, typeof(RectTransform)).AddComponent<UIManager> ();
		// UIManager and playerMovement start disabled; the play test expects PlayGame to enable
		// the UIManager and Back to disable it again.
		manager.enabled = false;
		Wire (manager, canvas);
		GameObject player = Host.Create ("Player");
		player.tag = "Player";
		player.AddComponent<Rigidbody> ();
		player.AddComponent<CapsuleCollider> ();
		playerMovement movement = player.AddComponent<playerMovement> ();
		movement.enabled = false;
		Host.Create ("Bot", player.transform);
		Wire (movement, player.transform);
		// Index 0 is the level manager and index 1 the player; callers rely on this order.
		return new[] { levelManager, player };
	}

	static LevelEditorUI Editor ()
	{
		// This must run first, because the Res calls below read these prefabs back into the
		// manager's fields.
		Prefabs ();
		GameObject language = Host.Create ("LanguageController");
		language.AddComponent<LanguageController> ();
		GameObject sound = Scenes.SoundManager ();
		GameObject grid = Host.Create ("Grid");
		GameObject sun = Host.Create ("Sun");
		sun.AddComponent<MeshRenderer> ().enabled = false;
		GameObject endPoint = Host.Create ("endPoint");
		// The start test expects the level build to move this point's x to the level's far end.
		endPoint.transform.position = new Vector3 (0f, -2f, 5f);
		GameObject canvas = Host.Create ("Canvas", null, typeof(RectTransform), typeof(Canvas));
		Transform c = canvas.transform;
		GameObject[] play = PlayParts (c);

		GameObject managerObject = Host.Create ("LevelEditorManager");
		LevelEditorManager manager = managerObject.AddComponent<LevelEditorManager> ();
		manager.GroundBox = Res ("Prefabs/Floor/GroundBox");
		manager.GridBox = Res ("Editor/GridBox");
		manager.StartPortal = Res ("Prefabs/Portal/LevelEnterPortal");
		manager.EndPortal = Res ("Prefabs/Portal/LevelExitPortal");
		manager.CheckPoint = Res ("Prefabs/Misc/CheckPoint");
		manager.Terminal = Res ("Prefabs/Terminal/LevelSwitchTerminal");
		manager.DeathZone = Res ("Editor/DeathZone");
		managerObject.AddComponent<LevelEditor> ();
		managerObject.AddComponent<Filtertxt> ();
		LevelEditorUI ui = managerObject.AddComponent<LevelEditorUI> ();
		ui.Grid = grid;
		ui.EditorUI = Host.Create ("EditorUI", c, typeof(RectTransform)).AddComponent<ToggleGroup> ().gameObject;
		foreach (string menu in new[] { "MoverSubmenu", "ObstaclesSubmenu", "MiniGameSubmenu" })
			Host.Create (menu, c, typeof(RectTransform)).AddComponent<ToggleGroup> ();
		Host.Create ("StartPanel", c, typeof(RectTransform));
		Host.Create ("DataText", c, typeof(RectTransform)).AddComponent<Text> ();
		// Each choice is a toggle group whose children are named after the options; StartLevel and
		// the two Find calls below look them up by those names.
		ui.Levelslect = Choice ("Sizes", c, "Small", "Medium", "Large");
		ui.ActSlect = Choice ("Acts", c, "Act1", "Act2", "Act3");
		ui.Act2tgl = ui.ActSlect.transform.Find ("Act2").gameObject;
		ui.Act3tgl = ui.ActSlect.transform.Find ("Act3").gameObject;
		// Each difficulty gets an inventory with one Cards slot that carries the components the
		// drag code touches, plus an Icon child whose Image the tests watch.
		foreach (string level in new[] { "Easy", "Medium", "Hard" }) {
			GameObject inventory = UI (level + "Inventory", c);
			GameObject slot = UI ("Cards", inventory.transform);
			slot.AddComponent<MiniGameInventory> ().cmtype = CodeMonsterManager.CodeMonsterType.CodeMonstersCards;
			slot.AddComponent<CanvasGroup> ();
			slot.AddComponent<ObjectManager> ().ObjType = ObjectManager.ObjectType.CodeMonsters;
			slot.AddComponent<LevelEditorDestroy> ();
			UI ("Icon", slot.transform);
			// The field is picked by name, so Easy fills EasyInventoryMinigame; a name with no
			// matching field makes GetField return null and SetValue throw.
			typeof(LevelEditorUI).GetField (level + "InventoryMinigame").SetValue (ui, inventory);
		}
		Wire (ui, c);

		GameObject camera = Host.Create ("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3 (19f, 2f, -10f);
		camera.AddComponent<Camera> ();
		camera.AddComponent<CameraMovement> ();
		camera.AddComponent<MoveObj> ();
		GameObject touch = Host.Create ("EasyTouch");
		touch.AddComponent<EasyTouch> ();

		// Everything is switched on only after all references are set. EditorUI is then hidden
		// again so that the start panel is what shows, and one frame passes before the UI is
		// returned.
		On (language, sound, Host.Create ("Platforms"), grid, sun, endPoint, canvas, play [0], play [1], managerObject, camera, touch);
		ui.EditorUI.SetActive (false);
		Host.Frame ();
		return ui;
	}

	static ToggleGroup Choice (string name, Transform parent, params string[] options)
	{
		ToggleGroup group = Host.Create (name, parent, typeof(RectTransform)).AddComponent<ToggleGroup> ();
		foreach (string option in options) Host.Create (option, group.transform, typeof(RectTransform)).AddComponent<Toggle> ().group = group;
		return group;
	}

	/// <summary>Double-clicks the size, then the act, as the player does on the start panel.</summary>
	static LevelEditorManager StartLevel (LevelEditorUI ui, string size = "Small", string act = "Act1")
	{
		// Each button is called twice, as a double click. The 0.3 s waits let timed steps finish
		// before the next choice.
		ui.Levelslect.transform.Find (size).GetComponent<Toggle> ().isOn = true;
		ui.ButtonClickForLevelSize ();
		ui.ButtonClickForLevelSize ();
		Host.Seconds (0.3f);
		ui.ActSlect.transform.Find (act).GetComponent<Toggle> ().isOn = true;
		ui.ButtonClickForLevelAct ();
		ui.ButtonClickForLevelAct ();
		Host.Seconds (0.3f);
		return ui.GetComponent<LevelEditorManager> ();
	}

	// --- the finger ---------------------------------------------------------------------------

	static Vector3 Cell (int column, int row) { return new Vector3 (-17 + column * 3, -5.5f + row * 3, 5f); }

	/// <summary>
	/// Cell maps grid indices to world points 3 units apart, starting at (-17, -5.5, 5): Cell (3,
	/// 1) is (-8, -2.5, 5), one row above the floor row 0.
	/// </summary>
	static void Point (Vector3 world) { Input.mousePosition = Camera.main.WorldToScreenPoint (world); }

	static void Press (Vector3 world) { Point (world); Input.SetMouseButton (0, true); Host.Frame (); }

	static void MoveTo (Vector3 world) { Point (world); Host.Frame (); }

	/// <summary>
	/// Two frames pass after the button goes up, one more than Press and MoveTo use.
	/// </summary>
	static void Release () { Input.SetMouseButton (0, false); Host.Frame (); Host.Frame (); }

	static void Drag (Vector3 from, Vector3 to) { Press (from); MoveTo (to); Release (); }

	/// <summary>
	/// Reads the colour of the grid cell's own material, which the editor tints while a piece is
	/// dragged over it.
	/// </summary>
	static Color Tint (LevelEditorManager m, int column, int row) { return m.gridobjarray [column, row].GetComponent<MeshRenderer> ().material.color; }

	/// <summary>
	/// Presses at row 4, picks the slot and starts a card drag, then moves to row 1 just above the
	/// floor and lets go. DragObj is read while the drag is still on.
	/// </summary>
	static GameObject PlaceMonster (LevelEditorUI ui, GameObject slot, int column)
	{
		Press (Cell (column, 4));
		ui.CodeMonsterSetIndex (slot);
		ui.CodeMonsterObj (Res ("Prefabs/CodeMonster/CodeMonstersCards"));
		MoveTo (Cell (column, 1));
		GameObject monster = ui.DragObj;
		Release ();
		return monster;
	}

	/// <summary>A piece placed in the level, in its editor state: its box collider on, its working part (child 0) with
	/// its collider off (a box for a switch's lever, a mesh otherwise) and the given script.</summary>
	static T Placed<T> (ObjectManager.ObjectType type, string part) where T : Component
	{
		// Builds a typed parent under Platforms with a box collider, plus its working child. Only
		// a Switch child gets a box from Part; any other child gets a MeshCollider. The child's
		// collider is then turned off, as in the editor state.
		GameObject go = Part (part, Part (type.ToString (), GameObject.Find ("Platforms").transform, type).transform, collider: typeof(T) == typeof(Switch));
		if (go.collider == null) go.AddComponent<MeshCollider> ();
		go.collider.enabled = false;
		return go.AddComponent<T> ();
	}

	static List<ObjectManager> Pieces (ObjectManager.ObjectType type)
	{
		// Results follow hierarchy order under Platforms, which the start test relies on when it
		// indexes ground and checkpoints.
		return GameObject.Find ("Platforms").GetComponentsInChildren<ObjectManager> ().Where (o => o.ObjType == type).ToList ();
	}

	// --- jobs ---------------------------------------------------------------------------------

	[Theory]
	[InlineData ("Small", "Act1", 30, 3)]
	[InlineData ("Medium", "Act2", 55, 5)]
	[InlineData ("Large", "Act3", 105, 10)]
	public void StartingALevelBuildsTheBaseLevelOfTheChosenSizeAndAct (string size, string act, int boxes, int checkpoints)
	{
		LevelEditorUI ui = Editor ();
		LevelEditorManager m = StartLevel (ui, size, act);

		Assert.True (ui.EditorUI.activeSelf);
		Assert.False (ui.StartUI.activeSelf);
		Assert.Equal (size, LevelEditor.levelsize);
		Assert.Equal (act, LevelEditor.levelact);
		// Substring (3) turns Act1 into 1, giving the tag Level1.
		GameObject scenery = GameObject.FindWithTag ("Level" + act.Substring (3));
		Assert.NotNull (scenery);
		Assert.False (scenery.GetComponentInChildren<layerManager> ().enabled);
		Assert.NotNull (GameObject.Find ("DeathZone(Clone)"));

		List<ObjectManager> ground = Pieces (ObjectManager.ObjectType.Floor);
		Assert.Equal (boxes, ground.Count);
		// The ground is row 0, one box per column: box i sits at x = -17 + 3i.
		for (int i = 0; i < boxes; i++) Assert.Equal (new Vector3 (-17 + i * 3, -5.5f, 5f), ground [i].transform.position);
		Assert.Equal (Cell (3, 1), GameObject.FindWithTag ("LevelEnterPortal").transform.position);
		// For Small the exit portal is at column 27 and endPoint x is -17 + 28 * 3 = 67.
		Assert.Equal (Cell (boxes - 3, 1), GameObject.FindWithTag ("LevelExitPortal").transform.position);
		Assert.Equal (-17 + (boxes - 2) * 3, GameObject.Find ("endPoint").transform.position.x);
		List<ObjectManager> points = Pieces (ObjectManager.ObjectType.CheckPoint);
		Assert.Equal (checkpoints, points.Count);
		for (int i = 0; i < checkpoints; i++) {
			// Checkpoints sit on row 1 every 4 columns from column 12, with the ground below them
			// on layer 10; for Small that is columns 12, 16 and 20.
			Assert.Equal ("CheckPoint_0" + (i + 1), points [i].name);
			Assert.Equal (Cell (12 + 4 * i, 1), points [i].transform.position);
			Assert.Same (points [i].gameObject, m.levelobjarray [12 + 4 * i, 1]);
			Assert.Equal (10, m.levelobjarray [12 + 4 * i, 0].layer);
		}
		Assert.Equal (Cell (17, 1), Pieces (ObjectManager.ObjectType.TerminalParent).Single ().transform.position);
		// Ground with nothing on it, like column 5, stays on layer 0.
		Assert.Equal (0, m.levelobjarray [5, 0].layer);

		// The grid has 8 rows per column, so Small has 240 cells.
		Assert.Equal (boxes * 8, GameObject.Find ("Grid").transform.childCount);
		Assert.Equal (Cell (boxes - 1, 7), m.gridobjarray [boxes - 1, 7].transform.position);
		Assert.Equal (new Vector3 (-17f, -5.5f, 5f), CameraMovement.CamStartPos);
		// For Small the camera end is x = -17 + 29 * 3 = 70.
		Assert.Equal (new Vector3 (-17 + (boxes - 1) * 3, 15.5f, 5f), CameraMovement.CamEndPos);
	}

	[Fact]
	public void APieceFromThePaletteFollowsTheFingerTintsTheCellAndSnapsIntoItOnAValidDrop ()
	{
		LevelEditorUI ui = Editor ();
		LevelEditorManager m = StartLevel (ui);
		Press (Cell (10, 4));
		ui.Obstacles (Res ("Prefabs/Obstacles/Wood"));
		GameObject wood = ui.DragObj;

		// The offset shows that the piece follows the finger exactly while dragged, without
		// snapping.
		MoveTo (Cell (8, 2) + new Vector3 (0.4f, 0.3f, 0f));
		// Vector3 == compares approximately, unlike Assert.Equal, which needs an exact match.
		Assert.True (Cell (8, 2) + new Vector3 (0.4f, 0.3f, 0f) == wood.transform.position);
		// Row 2 has no ground under it and is tinted red; row 1 sits on the floor and is tinted
		// green.
		Assert.Equal (new Color (1, 0, 0, 0.4f), Tint (m, 8, 2));
		MoveTo (Cell (8, 1) + new Vector3 (0.4f, 0.3f, 0f));
		Assert.Equal (new Color (0, 1, 0, 0.4f), Tint (m, 8, 1));
		// A cell the piece has left goes back to the grid's base blue.
		Assert.Equal (new Color (0, 66f / 255f, 185f / 255f), Tint (m, 8, 2));
		Release ();

		Assert.Equal (Cell (8, 1), wood.transform.position);
		Assert.Same (wood, m.levelobjarray [8, 1]);
		Assert.Equal (new Color (0, 66f / 255f, 185f / 255f), Tint (m, 8, 1));

		// Moved on to the next column: the old cell is free again.
		Drag (Cell (8, 1), Cell (9, 1));
		Assert.Equal (Cell (9, 1), wood.transform.position);
		Assert.Same (wood, m.levelobjarray [9, 1]);
		Assert.Null (m.levelobjarray [8, 1]);
	}

	/// <summary>
	/// Row 2 is an unsupported cell, and row 9 is past the grid's 8 rows.
	/// </summary>
	[Theory]
	[InlineData (2)]
	[InlineData (9)]
	public void AnInvalidOrOffGridDropRemovesAPieceButSendsACheckpointBackToItsCell (int row)
	{
		LevelEditorUI ui = Editor ();
		LevelEditorManager m = StartLevel (ui);
		Press (Cell (10, 4));
		ui.Obstacles (Res ("Prefabs/Obstacles/Wood"));
		GameObject wood = ui.DragObj;
		MoveTo (Cell (9, row));
		Release ();
		// Unity's == reports a destroyed object as null, which Assert.Null would not see.
		Assert.True (wood == null);
		Assert.Null (m.levelobjarray [9, row]);

		// Column 16 holds the second checkpoint of a Small level.
		GameObject checkpoint = m.levelobjarray [16, 1];
		Drag (Cell (16, 1), Cell (14, row));
		Assert.True (checkpoint != null);
		Assert.Equal (Cell (16, 1), checkpoint.transform.position);
		Assert.Same (checkpoint, m.levelobjarray [16, 1]);
	}

	[Fact]
	public void MovingTheGroundFromUnderACheckpointTakesTheCheckpointAway ()
	{
		LevelEditorUI ui = Editor ();
		LevelEditorManager m = StartLevel (ui);
		// Column 12's ground carries CheckPoint_01.
		GameObject ground = m.levelobjarray [12, 0];
		GameObject checkpoint = GameObject.Find ("CheckPoint_01");

		Drag (Cell (12, 0), Cell (13, 3));

		Assert.Equal (Cell (13, 3), ground.transform.position);
		Assert.Same (ground, m.levelobjarray [13, 3]);
		Assert.Null (m.levelobjarray [12, 0]);
		Assert.True (checkpoint == null);
		Assert.Equal (2, Pieces (ObjectManager.ObjectType.CheckPoint).Count);
	}

	[Fact]
	public void ACodeMonsterLeavesTheInventoryWhenPlacedAndReturnsWhenDroppedOffTheGrid ()
	{
		LevelEditorUI ui = Editor ();
		LevelEditorManager m = StartLevel (ui);
		GameObject slot = ui.EasyInventoryMinigame.transform.GetChild (0).gameObject;

		GameObject monster = PlaceMonster (ui, slot, 9);
		Assert.Equal (Cell (9, 1), monster.transform.position);
		Assert.Same (monster, m.levelobjarray [9, 1]);
		// Placing a card hides the slot's icon and stops its CanvasGroup from blocking raycasts.
		Assert.False (slot.transform.GetChild (0).GetComponent<Image> ().enabled);
		Assert.False (slot.GetComponent<CanvasGroup> ().blocksRaycasts);

		// Row 9 is off the grid, so the card is removed and its slot restored.
		Drag (Cell (9, 1), Cell (9, 9));
		Assert.True (monster == null);
		Assert.True (slot.transform.GetChild (0).GetComponent<Image> ().enabled);
		Assert.True (slot.GetComponent<CanvasGroup> ().blocksRaycasts);

		// Past the right edge of the grid as well.
		monster = PlaceMonster (ui, slot, 9);
		// Column 200 is far beyond a Small level's 30 columns.
		Drag (Cell (9, 1), Cell (200, 1));
		Assert.True (monster == null);
		Assert.True (slot.transform.GetChild (0).GetComponent<Image> ().enabled);
	}

	[Fact]
	public void AShortDragDeletesThePieceJustTaken ()
	{
		LevelEditorUI ui = Editor ();
		StartLevel (ui);
		GameObject slot = ui.EasyInventoryMinigame.transform.GetChild (0).gameObject;
		// The pointer carries the slot as pointerEnter, so both LevelEditorDestroy callbacks see
		// that slot.
		PointerEventData pointer = new PointerEventData (null) { pointerEnter = slot };
		// The press lands half a unit off the cell centre, so the move to Cell (9, 1) is only a
		// short drag.
		Press (Cell (9, 1) + new Vector3 (0.5f, 0.5f, 0f));
		ui.CodeMonsterSetIndex (slot);
		ui.CodeMonsterObj (Res ("Prefabs/CodeMonster/CodeMonstersCards"));
		slot.GetComponent<LevelEditorDestroy> ().OnBeginDrag (pointer);
		MoveTo (Cell (9, 1));
		GameObject monster = ui.DragObj;
		Assert.True (monster != null);
		slot.GetComponent<LevelEditorDestroy> ().OnEndDrag (pointer);
		Release ();
		Assert.True (monster == null);
		// Unlike the off-grid drop, this removal leaves the slot's blocksRaycasts false.
		Assert.False (slot.GetComponent<CanvasGroup> ().blocksRaycasts);

		// A palette piece let go where it appeared is removed too.
		Press (Cell (10, 4));
		ui.Obstacles (Res ("Prefabs/Obstacles/Wood"));
		GameObject wood = ui.DragObj;
		// The drag ends with no move at all, where the piece appeared.
		ui.DragEndObj ();
		Host.Frame ();
		Assert.True (wood == null);
		Assert.Null (ui.DragObj);
	}

	[Fact]
	public void MiniGameDifficultySetsTheTerminalTheMiniGameAndClearsPlacedCodeMonsters ()
	{
		LevelEditorUI ui = Editor ();
		StartLevel (ui);
		MiniGameUI1 mini = Find<MiniGameUI1> ("MiniGameUI");
		// A new level starts at the Easy difficulty.
		Assert.Equal ("Easy", ui.TerminalTitletxt.text);
		GameObject monster = PlaceMonster (ui, ui.EasyInventoryMinigame.transform.GetChild (0).gameObject, 9);

		ui.MiniGameDifficultySet ("Medium");
		Host.Frame ();
		Assert.True (monster == null);
		Assert.Equal (LevelEditorManager.MiniGameDifficulty.Medium, LevelEditorManager.miniGameDifficulty);
		// Medium is stored for the editor as 1.
		Assert.Equal (1, LevelEditor.miniGameDifficultyeditor);
		Assert.Equal ("Medium", ui.TerminalTitletxt.text);
		// Only the middle mini game panel stays active.
		Assert.Equal (new[] { false, true, false }, mini.MiniGametype.Select (g => g.activeSelf));
		Assert.True (ui.OpenInventory.activeSelf);
		Assert.False (ui.EasyInventoryMinigame.activeSelf);

		ui.MiniGameInventorySet ();
		// The inventory opens on a 0.3 s timer, then sits at anchored x 343.
		Host.Seconds (0.3f);
		Assert.True (ui.MediumInventoryMinigame.activeSelf);
		Assert.Equal (343f, ui.MediumInventoryMinigame.GetComponent<RectTransform> ().anchoredPosition.x);
		Assert.False (ui.OpenInventory.activeSelf);
	}

	[Fact]
	public void PlayPutsEveryPieceInPlayAndBackReturnsThemToTheEditor ()
	{
		LevelEditorUI ui = Editor ();
		StartLevel (ui);
		Transform light = GameObject.FindWithTag ("LevelEnterPortal").transform.Find ("Leuchte");
		ObjectManager terminal = Pieces (ObjectManager.ObjectType.Terminal).Single ();
		Transform tree = GameObject.FindWithTag ("Level1").transform.Find ("Trees/Tree");
		GameObject checkpoint = GameObject.Find ("CheckPoint_01");
		movingPlatform mover = Placed<movingPlatform> (ObjectManager.ObjectType.HorizontalMover1X, "Deck");
		// The mover starts disabled with a left boundary, so the test can check that play enables
		// it and Back resets its position.
		mover.enabled = false;
		mover.LeftBoundry = -2f;
		rotatingPlatform rotor = Placed<rotatingPlatform> (ObjectManager.ObjectType.Rotate, "Rotor");
		Switch lever = Placed<Switch> (ObjectManager.ObjectType.SwitchHorizontal, "SwitchUpdated");
		lever.Handle = Part ("Handle", lever.transform, collider: false);
		lever.leftRed = Part ("Red", lever.transform, collider: false);
		lever.rightGreen = Part ("Green", lever.transform, collider: false);
		Component[] parts = { mover, rotor, lever };
		// Placed builds parents that are still off, so they are switched on here together with
		// their children.
		On (parts.Select (p => p.transform.parent.gameObject).ToArray ());
		Host.Frame ();

		ui.PlayGame ();
		Host.Frame ();
		// In play the portal light turns green at 0.66 alpha; after Back it returns to red.
		Assert.Equal (new Color (0, 1, 0, .66f), light.renderer.material.color);
		Assert.False (terminal.GetComponent<BoxCollider> ().enabled);
		Assert.True (terminal.transform.GetChild (0).GetComponent<BoxCollider> ().enabled);
		Assert.False (ui.Grid.activeSelf);
		Assert.False (ui.EditorUI.activeSelf);
		Assert.False (ui.HomeMenu.activeSelf);
		Assert.False (Camera.main.GetComponent<MoveObj> ().enabled);
		Assert.True (Find<UIManager> ("UIManager").enabled);
		Assert.Equal (LevelManager.Level.Level35, LevelManager.levels);
		// Play swaps colliders: each working child's turns on and each parent's turns off.
		Assert.All (parts, p => Assert.True (p.collider.enabled && !p.transform.parent.collider.enabled));
		Assert.True (mover.enabled);
		// Play turns the rotor to 90 degrees; switching it on and waiting 1 s brings it to about
		// 140.
		Assert.Equal (90f, rotor.transform.localEulerAngles.z, 1);
		mover.swithOn ();
		rotor.swithOn ();
		lever.animateSwitch ();
		// Entering the checkpoint sets state that Back must clear: its once flag and beacon
		// colour.
		checkpoint.GetComponent<CheckPoint> ().CheckPointEnter (checkpoint);
		Host.Seconds (1f);
		Assert.Equal (140f, rotor.transform.localEulerAngles.z, 0.5f);

		ui.LevelEditorBack ();
		// Back resets the mover's local x at once, before any frame passes.
		Assert.Equal (0f, mover.transform.localPosition.x);
		Host.Frame ();
		Assert.Equal (new Color (1, 0, 0, .66f), light.renderer.material.color);
		Assert.True (terminal.GetComponent<BoxCollider> ().enabled);
		Assert.False (terminal.transform.GetChild (0).GetComponent<BoxCollider> ().enabled);
		Assert.True (ui.Grid.activeSelf);
		Assert.True (ui.EditorUI.activeSelf);
		Assert.True (Camera.main.GetComponent<MoveObj> ().enabled);
		Assert.False (Find<UIManager> ("UIManager").enabled);
		// Back leaves the act's tree renderer off.
		Assert.False (tree.GetComponent<MeshRenderer> ().enabled);
		// The colliders swap back only after a 0.3 s wait.
		Host.Seconds (0.3f);
		Assert.All (parts, p => Assert.True (!p.collider.enabled && p.transform.parent.collider.enabled));
		Assert.False (mover.enabled || mover.isSwitchOn || rotor.isSwitchOn || lever.isSwitchOn);
		Assert.Equal (0f, rotor.transform.eulerAngles.z);
		Assert.Equal (345f, lever.Handle.transform.localEulerAngles.z, 1);
		// Comparing the printed forms checks the colour to the three decimals ToString shows, so
		// float error in 0.8 does not fail the test.
		Assert.Equal (new Color (0.8f, 0, 0, 1).ToString (), lever.leftRed.renderer.material.color.ToString ());
		Assert.False (checkpoint.GetComponent<CheckPoint> ().once);
		Assert.Equal (new Color (1, 0, 0, .66f), checkpoint.transform.Find ("beacon").renderer.material.color);
	}

	[Fact]
	public void TheEditorCameraPansAgainstASwipeOverNoPieceWithinTheLevelsLimits ()
	{
		StartLevel (Editor ());
		Transform cam = Camera.main.transform;
		// A 50-pixel left, 20-pixel down swipe moves the camera 5 units right and 2 units up from
		// its start, against the finger.
		Input.mousePosition = new Vector3 (500, 400, 0);
		Input.SetMouseButton (0, true);
		Host.Frame ();
		Input.mousePosition = new Vector3 (450, 380, 0);
		Host.Frame ();
		Assert.Equal (new Vector3 (24, 4, -10), cam.position);
		// A huge swipe is clamped at the limits: for Small x stops at 70 - 14 = 56, and y stops at
		// -5.5 + 6.25 = 0.75.
		Input.mousePosition = new Vector3 (-2000, 2000, 0);
		Host.Frame ();
		Assert.Equal (new Vector3 (56, 0.75f, -10), cam.position);  // the Small level's limits: x 14 in from its ends, y 6.25 above its floor
		Release ();
		// With the button up, moving the mouse does not pan the camera.
		Input.mousePosition = new Vector3 (500, 400, 0);
		Host.Frame ();
		Assert.Equal (new Vector3 (56, 0.75f, -10), cam.position);
	}

	[Fact]
	public void HomeAsksFirstAndYesLeavesTheEditorForTheMainMenu ()
	{
		LevelEditorUI ui = Editor ();
		StartLevel (ui);
		ui.Home ();
		Assert.True (ui.ExitPopup.activeSelf);
		// The exit popup turns off object moving until an answer is given.
		Assert.False (Camera.main.GetComponent<MoveObj> ().enabled);
		ui.ExitPopupNo ();
		Assert.False (ui.ExitPopup.activeSelf);
		Assert.True (Camera.main.GetComponent<CameraMovement> ().enabled);
		ui.Home ();
		ui.ExitPopupYes ();
		Host.Frame ();
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		// Leaving the editor removes its manager with the scene.
		Assert.Null (GameObject.Find ("LevelEditorManager"));
	}

	[Fact]
	public void SaveWritesTheLocalLevelFileAndUploadsItAndALocalLoadBuildsTheLevelFromIt ()
	{
		LevelEditorUI ui = Editor ();
		StartLevel (ui);
		// One floor box moves up from column 8, leaving 29 boxes on row 0 and one at (8, 3) in the
		// saved data.
		Drag (Cell (8, 0), Cell (8, 3));
		// The saved file is read from testData beside this Assets folder, so both paths live under
		// temp.
		Application.dataPath = Path.Combine (temp, "Assets");
		using (BackendServer.Server server = new BackendServer.Server (0)) {
			GameObject backend = Host.Create ("Backend");
			backend.AddComponent<ParseX.Backend> ().baseUrl = server.BaseUrl;
			backend.SetActive (true);
			ui.LevelSaveUIOpen ();
			InputField name = Scenes.Add<InputField> ("LevelNameInput");
			name.text = "Hill";
			ui.GetLevelName (name);
			// Saving ends in a load of MainMenu, so waiting for that also waits for the write and
			// upload.
			Until (() => Application.loadedLevelName == "MainMenu");

			string saved = File.ReadAllText (Path.Combine (temp, "testData", "1.txt"));
			LevelEditor.LevelEditorObj level = JsonFx.Json.JsonReader.Deserialize<LevelEditor.LevelEditorObj> (saved);
			Assert.Equal ("Hill", level.LevelName);
			Assert.Equal ("Small", level.LevelSize);
			Assert.Equal ("Act1", level.LevelAct);
			Assert.Equal (29, level.ObjectDetails.Count (o => o.ObjectName == "Floor" && o.Y == 0));
			Assert.Contains (level.ObjectDetails, o => o.ObjectName == "Floor" && o.X == 8 && o.Y == 3);
			Assert.Equal (3, level.ObjectDetails.Count (o => o.ObjectName == "CheckPoint"));
			// The exit portal's column 27 is boxes - 3 for Small.
			Assert.Contains (level.ObjectDetails, o => o.ObjectName == "Portal" && o.ObjectTag == "LevelExitPortal" && o.X == 27 && o.Y == 1);

			Dictionary<string, Dictionary<string, string>> online = null;
			ParseX.Backend.GetLevels (new Dictionary<string, string> { { "name", "Hill" } }, l => online = l);
			Until (() => online != null);
			Dictionary<string, string> record = online.Values.Single ();
			Assert.Equal ("Act1", record ["type"]);
			Assert.Equal ("Small", record ["size"]);
			Assert.Equal ("Jane Doe", record ["creator"]);
			Assert.Equal (SystemInfo.deviceUniqueIdentifier, record ["device"]);
			// The uploaded data must be the exact text of the local file.
			Assert.Equal (saved, record ["data"]);
		}

		// The second scene is built by LocalLevel and reads the file written above.
		Host.Scene ("EditorLevel", LocalLevel);
		Host.Load ("EditorLevel");
		Host.Frames (3);
		List<ObjectManager> ground = Pieces (ObjectManager.ObjectType.Floor);
		Assert.Equal (30, ground.Count);
		// The loaded level places pieces by its own layout, so positions here differ from the
		// editor's Cell values.
		Assert.Contains (ground, g => g.transform.position == new Vector3 (7f, 4f, 5f));
		Assert.Equal (3, Pieces (ObjectManager.ObjectType.CheckPoint).Count);
		Assert.Equal (new Vector3 (34f, -2f, 5f), Pieces (ObjectManager.ObjectType.TerminalParent).Single ().transform.position);
		Assert.Equal (64f + 4.5f, GameObject.Find ("endPoint").transform.position.x);
		Assert.Equal (new Vector3 (280f, 15.5f, -10f), CameraMovement.CamEndPos);
		Assert.True (GameObject.FindWithTag ("Player").activeSelf);
		// The Loading panel must be hidden once the build is done.
		Assert.False (GameObject.Find ("Canvas").transform.Find ("Loading").gameObject.activeSelf);
	}

	/// <summary>The scene that plays a level: LevelLoad reads the editor's local file.</summary>
	static void LocalLevel ()
	{
		Host.Create ("LanguageController").AddComponent<LanguageController> ().gameObject.SetActive (true);
		GameObject canvas = Host.Create ("Canvas", null, typeof(RectTransform), typeof(Canvas));
		GameObject[] play = PlayParts (canvas.transform);
		GameObject loader = Host.Create ("LevelLoad");
		loader.AddComponent<LevelEditor> ();
		LevelLoad load = loader.AddComponent<LevelLoad> ();
		// local true makes LevelLoad read the editor's file rather than an online level.
		load.local = true;
		load.Player = play [1];
		load.LoadingText = Host.Create ("LoadingText", canvas.transform, typeof(RectTransform)).AddComponent<Text> ().gameObject;
		Wire (load, canvas.transform);
		GameObject endPoint = Host.Create ("endPoint");
		endPoint.transform.position = new Vector3 (0f, -2f, 5f);
		// The player is not switched on here; the save test expects LevelLoad to leave it active.
		On (Host.Create ("Platforms"), endPoint, canvas, play [0]);
		load.Player_UI.SetActive (false);
		// The loader is switched on last, after all its references and the rest of the scene are
		// in place.
		loader.SetActive (true);
	}
}
