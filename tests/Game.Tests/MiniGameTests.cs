/*
 * Drives the terminal mini game without a player. Build assembles the object tree that MiniGameUI1
 * and CodeMonsterDrag work on, assigns their fields and runs one frame. The tests then call the
 * component's public methods, or feed pointer events through Drag as the EventSystem would. Build
 * fills the ui, drag and icons fields, and the helpers share them; Slot reads ui.CurrentGame, so a
 * layout must be chosen, usually through Open, before Slot is used. Heard empties the effect
 * players, so tests call it to drop earlier sounds before asserting new ones. Time moves forward
 * through Host.Frame and Host.Seconds, which the tests use to measure waits and blinks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using CM = CodeMonsterManager.CodeMonsterType;

/// <summary>The mini game at a terminal: the host builds the mini game UI of a level (three layouts of slots under
/// MiniGame, a side bar with one button per code monster, the popups) and drives it as the player and the EventSystem would.</summary>
public class MiniGameTests : World
{
	/// <summary>
	/// Slot types per difficulty, in the Easy, Medium, Hard order that Build creates: slot s of
	/// layout l expects Layouts[l][s]. In Easy, slot 0 takes Digits and slot 1 takes Clock, which
	/// is why the compile test calls Digits in slot 1 wrong.
	/// </summary>
	static readonly CM[][] Layouts = {
		new[] { CM.CodeMonstersDigits, CM.CodeMonstersClock },
		new[] { CM.CodeMonstersScrewdriver, CM.CodeMonstersDigits, CM.CodeMonstersClock },
		new[] { CM.CodeMonstersCogwheel, CM.CodeMonstersScrewdriver, CM.CodeMonstersSkippingrope, CM.CodeMonstersDigits },
	};
	/// <summary>
	/// Compared with the compile text exactly, dots included.
	/// </summary>
	const string Correct = "...............................................CORRECT!", Error = "...............................ERROR. TRY AGAIN.";

	MiniGameUI1 ui;
	CodeMonsterDrag drag;
	/// <summary>
	/// The icon of each side bar button, indexed by the integer value of its code monster type; the
	/// first test finds Digits and Clock at indices 3 and 4.
	/// </summary>
	GameObject[] icons = new GameObject[17];

	/// <summary>
	/// Adds a bare RectTransform object; passing false keeps a layout hidden until the component
	/// shows it.
	/// </summary>
	static RectTransform Rect (string name, Transform parent, bool active = true)
	{
		GameObject go = Host.Create (name, parent, typeof(RectTransform));
		go.SetActive (active);
		return (RectTransform)go.transform;
	}

	/// <summary>Builds the level's mini game UI with the given monsters collected, and runs its first frame.</summary>
	void Build (MainMenu.SceneMode mode = MainMenu.SceneMode.SinglePlayer, params CM[] collected)
	{
		// Static state outlives a test, so each Build resets the mode, the language and the
		// collected list; language 0 gives the English texts, as the language test shows.
		MainMenu.sc = mode;
		LanguageController.LANGUAGEID = 0;
		// Clearing first matters because collected may hold a type twice; the first test passes
		// Digits twice and still expects one button for it.
		CodeMonsterManager.CodeMonsterTypeList.Clear ();
		CodeMonsterManager.CodeMonsterTypeList.AddRange (collected);
		foreach (string clip in new[] { "Music_Minigame", "Effect_Minigame_CodemonsterPickup", "Effect_Correct_Mini", "Effect_Incorrect_Mini", "BackGroundAct1" })
			Host.Resource ("Sound/" + clip, new AudioClip { length = 10f });
		// One sprite per type, registered under the type's name; the big card test expects the
		// popup's sprite name to be that name.
		for (int i = 0; i < 17; i++) Host.Resource ("CodeMonsterIcon/" + (CM)i, new Sprite ());
		Host.Create ("LanguageController").AddComponent<LanguageController> ().gameObject.SetActive (true);
		Scenes.SoundManager ().SetActive (true);
		Host.Create ("EasyTouch").AddComponent<EasyTouch> ().gameObject.SetActive (true);
		Host.Create ("UICanvas").AddComponent<CanvasGroup> ().gameObject.SetActive (true);
		Host.Create ("CodeMonsterManager").AddComponent<CodeMonsterManager> ().gameObject.SetActive (true);
		// An orthographic size of half the screen height makes one world unit one screen pixel,
		// with the origin at the screen's middle. This lets Drag turn a target's world position
		// into a mouse position with WorldToScreenPoint.
		Camera cam = Host.Create ("MiniGameCamera").AddComponent<Camera> ();
		cam.orthographic = true;
		cam.orthographicSize = Screen.height / 2;
		cam.transform.position = new Vector3 (0f, 0f, -10f);
		cam.gameObject.SetActive (true);

		// Both components sit on the root, so the drag handler and the UI logic find the same
		// children.
		GameObject root = Host.Create ("MiniGameUI", null, typeof(RectTransform), typeof(Canvas));
		Transform r = root.transform;
		ui = root.AddComponent<MiniGameUI1> ();
		drag = root.AddComponent<CodeMonsterDrag> ();
		ui.BlackBg = Ui<Image> ("BlackBg", r, false).gameObject;
		// The panel starts off screen at x -1766; opening is expected to slide it to -150, and
		// closing brings it back here.
		RectTransform bg = Ui<Image> ("MiniGameBg", r).rectTransform;
		bg.anchoredPosition = new Vector2 (-1766f, 0f);
		// The ScrollRect is expected to be switched off while a slot is pressed or a compile runs,
		// and on again afterwards.
		GameObject mini = Host.Create ("MiniGame", bg, typeof(RectTransform), typeof(ScrollRect));
		mini.AddComponent<ScrollRect3DCenter> ();
		ui.MiniGametype = new GameObject[3];
		for (int l = 0; l < 3; l++) {
			// Only Easy starts active; in editor mode the component itself is expected to switch
			// to the layout of the level's difficulty.
			GameObject layout = Rect (new[] { "Easy", "Medium", "Hard" } [l], mini.transform, l == 0).gameObject;
			ui.MiniGametype [l] = layout;
			for (int s = 0; s < Layouts [l].Length; s++) {
				// Each slot is an Image carrying CodeMonsterFill with the type it expects; slots
				// are spaced 300 apart on x.
				CodeMonsterFill slot = Ui<Image> ("Slot" + s, layout.transform).gameObject.AddComponent<CodeMonsterFill> ();
				slot.ctype = Layouts [l] [s];
				slot.tag = "MiniGameBox";
				slot.transform.localPosition = new Vector3 (300f * s, 0f, 0f);
				// The keyword Text is the slot's first child, where SlotText looks. It stays
				// hidden until a monster is dropped in.
				Ui<Text> ("Text", slot.transform).enabled = false;
			}
		}
		// Points the ScrollRect at Easy; the editor test expects it to follow CurrentGame when
		// another layout is chosen.
		mini.GetComponent<ScrollRect> ().content = ui.MiniGametype [0].GetComponent<RectTransform> ();
		mini.SetActive (true);
		RectTransform side = Rect ("SideBar", r);
		// Off screen at 1178 until opening moves the side bar to 788.
		side.anchoredPosition = new Vector2 (1178f, 0f);
		ui.CodeMonsterButton = new GameObject[17];
		// One button per type value, placed 100 apart on y. Each has an icon child whose
		// CodeMonsterProperty holds the type it stands for.
		for (int i = 0; i < 17; i++) {
			Button button = Ui<Button> ("Button" + i, side);
			button.gameObject.AddComponent<Image> ();
			((RectTransform)button.transform).anchoredPosition = new Vector2 (0f, 100f * i);
			GameObject icon = Ui<Image> ("Icon" + i, button.transform).gameObject;
			// The icon's CanvasGroup blocksRaycasts is checked to be on again after every drop.
			icon.AddComponent<CanvasGroup> ();
			icon.AddComponent<CodeMonsterProperty> ().CodeMonstervalue = (CM)i;
			icon.tag = "CM_Icon";
			ui.CodeMonsterButton [i] = button.gameObject;
			icons [i] = icon;
			// icon is declared inside the loop body, so each listener keeps its own icon;
			// capturing the counter i would give every listener its final value, 17.
			button.onClick.AddListener (() => ui.ButtonClick (icon));
		}
		ui.SmallPopup = Ui<Image> ("SmallPopup", r, false).gameObject;
		ui.SmallText = Ui<Text> ("SmallText", ui.SmallPopup.transform).gameObject;
		ui.BigPopup = Ui<Image> ("BigPopup", r, false).gameObject;
		ui.BigText = Ui<Text> ("BigText", ui.BigPopup.transform).gameObject;
		ui.Nametxt = Ui<Text> ("Name", ui.BigPopup.transform);
		ui.CodemonsterName = Ui<Text> ("Headline", ui.BigPopup.transform).gameObject;
		ui.CodemonsterIconPopup = Ui<Image> ("Icon", ui.BigPopup.transform).gameObject;
		ui.Correct_Popup = Ui<Image> ("CorrectPopup", r, false).gameObject;
		ui.Level_Editor_Correct_Text = Ui<Text> ("CorrectText", ui.Correct_Popup.transform);
		// The compile button starts hidden; the tests expect it to appear once a slot holds a
		// monster, and to hide again when every slot is empty.
		ui.Compilebtn = Ui<Button> ("Compile", r, false).gameObject;
		ui.CompileText = Ui<Text> ("CompileText", r).gameObject;
		ui.TempExit = Ui<Image> ("TempExit", r, false).gameObject;
		// The root is activated last, so the components start with every field assigned; the frame
		// then lets their first update run.
		root.SetActive (true);
		Host.Frame ();
	}

	/// <summary>A single player level with Digits and Clock collected, its mini game panel opened.</summary>
	void Open ()
	{
		Build (MainMenu.SceneMode.SinglePlayer, CM.CodeMonstersDigits, CM.CodeMonstersClock);
		// Waiting 0.3 s lets the opening slide finish; the first test reads the end positions
		// after the same wait.
		ui.MiniGameEnable ();
		Host.Seconds (0.3f);
	}

	/// <summary>
	/// Slot i is the i-th child of the active layout, in the order Build created the slots.
	/// </summary>
	CodeMonsterFill Slot (int i) { return ui.CurrentGame.transform.GetChild (i).GetComponent<CodeMonsterFill> (); }
	static Text SlotText (CodeMonsterFill slot) { return slot.transform.GetChild (0).GetComponent<Text> (); }
	/// <summary>
	/// Only pointerEnter is set; the tests pass the hovered object through it and nothing else.
	/// </summary>
	static PointerEventData Over (GameObject go) { return new PointerEventData (EventSystem.current) { pointerEnter = go }; }

	/// <summary>Presses on 'from', drags to 'to' (null: over nothing) and lets go, as the EventSystem sends it.</summary>
	void Drag (GameObject from, GameObject to)
	{
		// Searching the parents lets a press on a slot's keyword Text reach its slot. Side bar
		// icons have no CodeMonsterFill, so for them the press and release are skipped.
		CodeMonsterFill pressed = from.GetComponentInParent<CodeMonsterFill> ();
		if (pressed != null) pressed.OnPointerDown (Over (from));
		drag.OnBeginDrag (Over (from));
		// Frames between the phases let per-frame code follow the drag as it would in play.
		Host.Frame ();
		// The mouse is placed over the target's screen point; with no target, the mouse stays
		// where the previous Drag left it.
		if (to != null) Input.mousePosition = GameObject.Find ("MiniGameCamera").GetComponent<Camera> ().WorldToScreenPoint (to.transform.position);
		drag.OnDrag (Over (to));
		Host.Frame ();
		drag.OnEndDrag (Over (to));
		if (pressed != null) pressed.OnPointerUp (Over (to));
		Host.Frame ();
	}

	/// <summary>The effects the sound players played since the last call; they are short and end here.</summary>
	static List<string> Heard ()
	{
		// A clip is listed once for each of the six players still playing it, so two overlapping
		// pickups give two entries. Stopping every player makes the next call see only new sounds.
		List<string> heard = new List<string> ();
		for (int i = 1; i <= 6; i++) {
			AudioSource sfx = Find<AudioSource> ("SFX" + i);
			if (sfx.isPlaying) heard.Add (sfx.clip.name);
			sfx.Stop ();
		}
		return heard;
	}

	[Fact]
	public void TerminalOpensThePanelWithTheMiniGameMusicAndOneButtonPerCollectedTypeAndDisableBringsBackMusicAndInput ()
	{
		// Digits is passed twice, yet only buttons 3 and 4 may show: one button per collected
		// type.
		Build (MainMenu.SceneMode.SinglePlayer, CM.CodeMonstersDigits, CM.CodeMonstersClock, CM.CodeMonstersDigits);
		// Starts the act music so the test can see it paused while the panel is open and playing
		// again after it closes.
		SoundManager.soundManagerObject.playAct1BackGround ();
		Host.Frame ();
		AudioSource act = Find<AudioSource> ("ActBackGroundSound"), music = Find<AudioSource> ("MiniGameBackGroundSound");
		Assert.All (icons.Select (i => i.transform.parent.gameObject), b => Assert.False (b.activeSelf));

		ui.MiniGameEnable ();
		Host.Seconds (0.3f);
		Assert.True (MiniGameUI1.MiniGameEnble);
		Assert.True (ui.BlackBg.activeSelf);
		Assert.Equal (-150f, Find<RectTransform> ("MiniGameBg").anchoredPosition.x, 2);
		Assert.Equal (788f, Find<RectTransform> ("SideBar").anchoredPosition.x, 2);
		Assert.True (music.isPlaying);
		Assert.Equal ("Music_Minigame", music.clip.name);
		Assert.True (act.isPaused);
		// Opening is expected to block the level's own touch and UI input; closing gives both
		// back.
		Assert.False (Find<EasyTouch> ("EasyTouch").enable);
		Assert.False (Find<CanvasGroup> ("UICanvas").interactable);
		Assert.Equal (new[] { 3, 4 }, Enumerable.Range (0, 17).Where (i => ui.CodeMonsterButton [i].activeSelf));

		ui.MiniGameDisable ();
		Host.Seconds (0.3f);
		Assert.False (MiniGameUI1.MiniGameEnble);
		Assert.False (ui.BlackBg.activeSelf);
		Assert.Equal (-1766f, Find<RectTransform> ("MiniGameBg").anchoredPosition.x, 2);
		Assert.Equal (1178f, Find<RectTransform> ("SideBar").anchoredPosition.x, 2);
		Assert.False (music.isPlaying);
		Assert.True (act.isPlaying);
		Assert.True (Find<EasyTouch> ("EasyTouch").enable);
		Assert.True (Find<CanvasGroup> ("UICanvas").interactable);
	}

	[Fact]
	public void AnIconDraggedIntoASlotShowsItsKeywordAndDraggedOutGoesBack ()
	{
		Open ();
		// Drops the sounds from opening, so only the drag's sounds are compared.
		Heard ();
		GameObject digits = icons [3];
		Vector3 home = digits.transform.localPosition;
		Assert.False (ui.Compilebtn.activeSelf);

		Drag (digits, Slot (0).gameObject);
		Assert.Equal ("digitalWrite", SlotText (Slot (0)).text);
		Assert.True (SlotText (Slot (0)).enabled);
		Assert.Same (digits, Slot (0).MonsterObj);
		Assert.False (digits.GetComponent<Image> ().enabled);
		Assert.False (digits.GetComponentInParent<Button> ().interactable);
		Assert.True (ui.Compilebtn.activeSelf);
		// One drag from the side bar into a slot plays the pickup effect twice.
		Assert.Equal (new[] { "Effect_Minigame_CodemonsterPickup", "Effect_Minigame_CodemonsterPickup" }, Heard ());

		// Out of the slot, pressed on its keyword, and let go over nothing.
		ScrollRect scroll = Find<ScrollRect> ("MiniGame");
		// Pressing the keyword alone already disables scrolling; letting go over nothing enables
		// it again.
		SlotText (Slot (0)).gameObject.GetComponentInParent<CodeMonsterFill> ().OnPointerDown (Over (SlotText (Slot (0)).gameObject));
		Assert.False (scroll.enabled);
		Drag (SlotText (Slot (0)).gameObject, null);
		Assert.True (scroll.enabled);
		Assert.Null (Slot (0).MonsterObj);
		Assert.False (SlotText (Slot (0)).enabled);
		Assert.True (digits.GetComponent<Image> ().enabled);
		Assert.True (digits.GetComponentInParent<Button> ().interactable);
		Assert.Equal (home, digits.transform.localPosition);
		Assert.False (ui.Compilebtn.activeSelf);
		// Dragging the now empty slot 1 onto slot 0 moves nothing.
		Drag (Slot (1).gameObject, Slot (0).gameObject);
		Assert.Null (Slot (0).MonsterObj);

		// Let go over something that is no slot, and a drag from an empty slot, which carries nothing.
		Drag (digits, GameObject.Find ("SideBar"));
		Assert.Equal (home, digits.transform.localPosition);
		// After a drop outside any slot, the icon takes raycasts again, so it can be picked up
		// once more.
		Assert.True (digits.GetComponent<CanvasGroup> ().blocksRaycasts);
		Drag (Slot (0).gameObject, Slot (1).gameObject);
		Assert.Null (Slot (1).MonsterObj);
	}

	[Fact]
	public void CompileBlinksEachFilledSlotGreenOrRedAndOpensTheCorrectPopupOnlyWhenAllAreRight ()
	{
		Open ();
		// Makes both Easy slots wrong: Clock ends in slot 0 and Digits in slot 1.
		Drag (icons [3], Slot (0).gameObject);
		Drag (Slot (0).gameObject, Slot (1).gameObject);  // moves Digits on to the Clock slot
		Drag (icons [4], Slot (0).gameObject);
		Heard ();
		Image left = Slot (0).GetComponent<Image> (), right = Slot (1).GetComponent<Image> ();
		bool leftBlinked = false, rightBlinked = false;
		// Records whether either slot image was ever off at the start of a frame, which is how a
		// blink shows up.
		Host.BeforeUpdate += () => { leftBlinked |= !left.enabled; rightBlinked |= !right.enabled; };

		// The compile flag is up as soon as the check starts, and down again once the check ends.
		ui.CheckCorrect ();
		Assert.True (MiniGameUI1.IsCompile);
		// Two seconds cover the check of both slots. Each wrong slot ends red at half alpha and
		// plays the incorrect effect once.
		Host.Seconds (2f);
		Assert.True (leftBlinked && rightBlinked);
		Assert.Equal (new Color (1f, 0f, 0f, 0.5f), left.color);
		Assert.Equal (new Color (1f, 0f, 0f, 0.5f), right.color);
		Assert.Equal (new[] { "Effect_Incorrect_Mini", "Effect_Incorrect_Mini" }, Heard ());
		Assert.Equal (Error, ui.CompileText.GetComponent<Text> ().text);
		Assert.Equal (new Color (1f, 0f, 65 / 255f, 1f), ui.CompileText.GetComponent<Text> ().color);
		Assert.False (MiniGameUI1.MiniGameDone);
		Assert.False (MiniGameUI1.IsCompile);

		Drag (Slot (1).gameObject, Slot (0).gameObject);  // Digits takes Clock's slot; Clock goes back to the side bar
		Assert.True (icons [4].GetComponent<Image> ().enabled);
		ui.CheckCorrect ();  // a right slot before an empty one: still the error, and no popup
		Host.Seconds (2f);
		Assert.Equal (Error, ui.CompileText.GetComponent<Text> ().text);
		Assert.False (MiniGameUI1.MiniGameDone);
		Assert.False (ui.Correct_Popup.activeSelf);

		Drag (icons [4], Slot (1).gameObject);
		Heard ();
		ui.CheckCorrect ();
		// After 1.6 s the result is in, but the correct popup only opens later, by 2.2 s.
		Host.Seconds (1.6f);
		Assert.Equal (new Color (0f, 1f, 0f, 0.5f), left.color);
		Assert.Equal (new Color (0f, 1f, 0f, 0.5f), right.color);
		Assert.Equal (new[] { "Effect_Correct_Mini" }, Heard ());  // the slot already right is not checked again
		Assert.Equal (Correct, ui.CompileText.GetComponent<Text> ().text);
		Assert.True (MiniGameUI1.MiniGameDone);
		Host.Seconds (0.6f);
		Assert.True (ui.Correct_Popup.activeSelf);

		Drag (Slot (1).gameObject, Slot (0).gameObject);  // a right slot refilled with a wrong monster is checked again
		Heard ();
		ui.CheckCorrect ();
		Host.Seconds (2f);
		Assert.Equal (new Color (1f, 0f, 0f, 0.5f), left.color);
		Assert.Equal (new[] { "Effect_Incorrect_Mini" }, Heard ());
		Assert.False (ui.Correct_Popup.activeSelf);
	}

	[Fact]
	public void CompileScrollsAFilledSlotToTheMiddleStepByStepThenStops ()
	{
		Open ();
		Find<RectTransform> ("MiniGame").sizeDelta = new Vector2 (100, 200);
		// content is the active layout. With a 200-high viewport and 1000-high content there is
		// room to scroll; moving content down 400 and the slot up 300 puts the slot at screen y
		// 300.
		RectTransform content = (RectTransform)ui.CurrentGame.transform;
		content.sizeDelta = new Vector2 (100, 1000);
		content.localPosition = new Vector3 (0, -400, 0);
		Slot (0).transform.localPosition = new Vector3 (0, 300, 0);
		Drag (icons [3], Slot (0).gameObject);
		System.Func<float> screenY = () => Find<Camera> ("MiniGameCamera").WorldToScreenPoint (Slot (0).transform.position).y;
		Assert.Equal (300f, screenY (), 1);
		ui.CheckCorrect ();
		Host.Frame ();
		// One frame later the slot has moved up by only 1 to 20 pixels, so the scroll goes in
		// steps rather than jumping.
		Assert.InRange (screenY (), 301f, 320f);
		Host.Seconds (0.5f);
		float y = screenY ();
		// Half a second later the slot is within 50 pixels below screen y 400, the middle it moves
		// toward; another half second changes nothing, so the scroll has stopped.
		Assert.InRange (400f - y, 0f, 50f);
		Host.Seconds (0.5f);
		Assert.Equal (y, screenY ());
	}

	[Fact]
	public void OneClickShowsTheShortCardForFiveSecondsADoubleClickTheBigCardWhichCyclesAndASlotOpensItsCard ()
	{
		Open ();
		Button digits = ui.CodeMonsterButton [3].GetComponent<Button> ();
		// A single click shows nothing at 0.2 s and the short card by 0.3 s, leaving time for a
		// second click to make a double click.
		digits.onClick.Invoke ();
		Host.Seconds (0.2f);
		Assert.False (ui.SmallPopup.activeSelf);
		Host.Seconds (0.1f);
		Assert.True (ui.SmallPopup.activeSelf);
		Assert.Equal ("Name:\nDigits\n----------------------\u0003\ndigitalWrite();", ui.SmallText.GetComponent<Text> ().text);
		Assert.Equal (new Vector2 (460f, 300f), ui.SmallPopup.GetComponent<RectTransform> ().anchoredPosition);
		// Shown from 0.3 s, still shown 4.9 s later and gone 0.1 s after that: about five seconds
		// on screen.
		Host.Seconds (4.9f);
		Assert.True (ui.SmallPopup.activeSelf);
		Host.Seconds (0.1f);
		Assert.False (ui.SmallPopup.activeSelf);

		// Two clicks five frames apart count as a double click: the short card stays hidden and
		// the big card opens.
		digits.onClick.Invoke ();
		Host.Frames (5);
		digits.onClick.Invoke ();
		Host.Seconds (0.3f);
		Assert.False (ui.SmallPopup.activeSelf);
		Assert.True (ui.BigPopup.activeSelf);
		Assert.Equal ("Digits", ui.Nametxt.text);
		Assert.Equal ("digitalWrite() switches an output pin on (HIGH) or off (LOW). Use it to turn a light on or off.", ui.BigText.GetComponent<Text> ().text);
		Assert.Equal ("Code Monster\ndigitalWrite()", ui.CodemonsterName.GetComponent<Text> ().text);
		Assert.Equal ("CodeMonstersDigits", ui.CodemonsterIconPopup.GetComponent<Image> ().sprite.name);
		// From Digits, four steps back reach Sleeping Cap, and one step forward then gives
		// Cogwheel, so the card walks through the types in a fixed order.
		for (int i = 0; i < 4; i++) ui.BigPopupPrivous ();
		Assert.Equal ("Sleeping Cap", ui.Nametxt.text);
		Assert.Equal ("CodeMonstersSleepcap", ui.CodemonsterIconPopup.GetComponent<Image> ().sprite.name);
		ui.BigPopupNext ();
		Assert.Equal ("Cogwheel", ui.Nametxt.text);
		Assert.Equal ("Code Monster\nvoid setup()", ui.CodemonsterName.GetComponent<Text> ().text);
		ui.BigpopupCancel ();
		Assert.False (ui.BigPopup.activeSelf);

		// An empty slot opens no card.
		ui.SmallPopupOpenOnBox (Slot (1).gameObject);
		Assert.False (ui.BigPopup.activeSelf);
		digits.onClick.Invoke ();
		Host.Seconds (0.3f);
		Assert.True (ui.SmallPopup.activeSelf);
		// Dropping a monster closes the short card, and the filled slot then opens the big card of
		// the monster in it.
		Drag (icons [4], Slot (1).gameObject);
		Assert.False (ui.SmallPopup.activeSelf);
		ui.SmallPopupOpenOnBox (Slot (1).gameObject);
		Assert.True (ui.BigPopup.activeSelf);
		Assert.Equal ("Clock", ui.Nametxt.text);
		Assert.Equal ("CodeMonstersClock", ui.CodemonsterIconPopup.GetComponent<Image> ().sprite.name);
	}

	[Fact]
	public void RestartAsksFirstAndThenEmptiesTheSlotsAndPutsTheIconsBack ()
	{
		Open ();
		Vector3 home = icons [4].transform.localPosition;
		// Both slots wrong again: Clock in slot 0 and Digits in slot 1.
		Drag (icons [4], Slot (0).gameObject);
		Drag (icons [3], Slot (1).gameObject);
		ui.CheckCorrect ();
		Host.Seconds (2f);
		Assert.Equal (Error, ui.CompileText.GetComponent<Text> ().text);

		// Restart only asks; the confirmation panel appears, and TempNo leaves every slot as it
		// was.
		ui.Restart ();
		Assert.True (ui.TempExit.activeSelf);
		ui.TempNo ();
		Assert.False (ui.TempExit.activeSelf);
		Assert.Same (icons [4], Slot (0).MonsterObj);

		ui.Restart ();
		// After TempYes the compile text is empty, each slot is emptied and white at half alpha,
		// and each icon is usable again at its old place.
		ui.TempYes ();
		Assert.False (ui.TempExit.activeSelf);
		Assert.Equal ("", ui.CompileText.GetComponent<Text> ().text);
		foreach (CodeMonsterFill slot in new[] { Slot (0), Slot (1) }) {
			Assert.Null (slot.MonsterObj);
			Assert.False (SlotText (slot).enabled);
			Assert.Equal (new Color (1f, 1f, 1f, 0.5f), slot.GetComponent<Image> ().color);
		}
		foreach (GameObject icon in new[] { icons [3], icons [4] }) {
			Assert.True (icon.GetComponent<Image> ().enabled);
			Assert.True (icon.GetComponentInParent<Button> ().interactable);
			Assert.True (icon.GetComponent<CanvasGroup> ().blocksRaycasts);
		}
		Assert.Equal (home, icons [4].transform.localPosition);
		// A frame passes before the test checks that the compile button has hidden.
		Host.Frame ();
		Assert.False (ui.Compilebtn.activeSelf);
	}

	[Fact]
	public void EditorLevelsShowTheLayoutOfTheirDifficultyAndCompileItsSlots ()
	{
		const int difficulty = 2, other = 0;
		// Hard is the level's difficulty, and Easy is the layout switched to later.
		LevelEditorManager.miniGameDifficulty = (LevelEditorManager.MiniGameDifficulty)difficulty;
		// Clock is passed as collected, yet in editor mode the list is expected to be empty after
		// Build, with only the difficulty's layout active.
		Build (MainMenu.SceneMode.LevelEditor, CM.CodeMonstersClock);
		Assert.Empty (CodeMonsterManager.CodeMonsterTypeList);
		Assert.Equal (new[] { difficulty }, Enumerable.Range (0, 3).Where (l => ui.MiniGametype [l].activeSelf));
		Assert.Same (ui.MiniGametype [difficulty], ui.CurrentGame);
		Assert.Same (ui.CurrentGame.transform, Find<ScrollRect> ("MiniGame").content);

		// The monsters are added after Build, so their buttons can be shown when the panel opens.
		CodeMonsterManager.CodeMonsterTypeList.AddRange (Layouts [difficulty]);
		ui.MiniGameEnable ();
		Host.Seconds (0.3f);
		// Each slot receives the icon of its own expected type, so every slot is right.
		for (int s = 0; s < Layouts [difficulty].Length; s++) Drag (icons [(int)Layouts [difficulty] [s]], Slot (s).gameObject);
		ui.CheckCorrect ();
		// About 0.7 s per slot plus a second: with four Hard slots this waits 3.8 s, long enough
		// for the popup to open.
		Host.Seconds (0.7f * Layouts [difficulty].Length + 1f);
		Assert.True (MiniGameUI1.MiniGameDone);
		Assert.True (ui.Correct_Popup.activeSelf);

		ui.MiniGameDisable ();
		// Switching to Easy is expected to reset the done flag, empty the collected list, hide
		// every button and show every icon again.
		ui.setMiniGame (other);
		Assert.Equal (new[] { other }, Enumerable.Range (0, 3).Where (l => ui.MiniGametype [l].activeSelf));
		Assert.Same (ui.MiniGametype [other], ui.CurrentGame);
		Assert.False (MiniGameUI1.MiniGameDone);
		Assert.Empty (CodeMonsterManager.CodeMonsterTypeList);
		Assert.All (ui.CodeMonsterButton, b => Assert.False (b.activeSelf));
		Assert.All (icons, i => Assert.True (i.GetComponent<Image> ().enabled));
	}

	[Fact]
	public void LanguageSetTextShowsTheLevelsSuccessTextInTheChosenLanguage ()
	{
		Build ();
		// The same key gives the English text with language 0 and the German text with 1.
		ui.LanguageSetText ("Level_Editor_Correct_Lvl_11_Blink");
		Assert.Equal ("Correct! digitalWrite switches the light on and off, and delay adds a pause. That makes it blink!", ui.Level_Editor_Correct_Text.text);
		LanguageController.LANGUAGEID = 1;
		ui.LanguageSetText ("Level_Editor_Correct_Lvl_11_Blink");
		Assert.Equal ("Richtig! digitalWrite schaltet das Licht an und aus, und delay sorgt für eine Pause. So blinkt es!", ui.Level_Editor_Correct_Text.text);
	}

	[Fact]
	public void WhileCompilingASecondCheckAndDragsAreIgnored ()
	{
		Open ();
		Drag (icons [4], Slot (0).gameObject);
		Heard ();
		// Clock in Easy slot 0 is wrong, so the check blinks it red.
		ui.CheckCorrect ();
		Host.Seconds (0.3f);  // the slot has blinked red; the check waits before the next one
		Assert.False (Find<ScrollRect> ("MiniGame").enabled);
		// Both the second check and the drop into slot 1 arrive mid-check. Only one incorrect
		// effect is heard, and slot 1 stays empty.
		ui.CheckCorrect ();
		Drag (icons [3], Slot (1).gameObject);
		Host.Seconds (2f);
		Assert.Null (Slot (1).MonsterObj);
		Assert.True (icons [3].GetComponent<Image> ().enabled);
		Assert.Equal (new[] { "Effect_Incorrect_Mini" }, Heard ());
		Assert.True (Find<ScrollRect> ("MiniGame").enabled);
		Assert.False (MiniGameUI1.IsCompile);

		// Closing the panel stops the check: no result comes later, and the next press checks again.
		Drag (icons [3], Slot (0).gameObject);
		Drag (icons [4], Slot (1).gameObject);
		// Both slots are now right, so a finished check would open the correct popup; closing the
		// panel mid-check stops that.
		ui.CheckCorrect ();
		Host.Seconds (0.3f);
		ui.MiniGameDisable ();
		Host.Seconds (2f);
		Assert.False (ui.Correct_Popup.activeSelf);
		Assert.False (MiniGameUI1.IsCompile);
	}
}
