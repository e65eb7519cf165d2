/*
 * Drives the hero controller and the level's world objects through scripted frames, then asserts
 * on velocities, tags, colours, sounds and timers. The hero tests first call Level, which resets
 * static game state, registers sound clips and particle objects through Host.Resource, creates the
 * managers, a disabled UI manager and the player hierarchy, runs one frame and then calls
 * MainCharacterSet. Helpers build objects inactive with Obj, fill in script fields and only then
 * activate them with On, so scripts wake with their fields already set. Time moves through
 * Host.Frame, Host.Frames and Host.Seconds. Input comes from Input.SetKey and
 * playerMovement.inputHorizontal, and most trigger and collision events are delivered with
 * SendMessage.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The hero (playerMovement) and the level's world objects, in a small level built in code.</summary>
public class PlayerWorldTests : World
{
	/// <summary>
	/// The player's controller, assigned by Level; the tests use it to reach the player object and
	/// its children.
	/// </summary>
	playerMovement pm;
	UIManager ui;
	/// <summary>
	/// Max's body object; its activeSelf shows whether the human form is visible after a character
	/// change.
	/// </summary>
	GameObject maxBody;
	/// <summary>
	/// Read from the player on each access, so it is only usable once Level has built the player.
	/// </summary>
	Rigidbody body { get { return pm.GetComponent<Rigidbody> (); } }
	/// <summary>
	/// The player's first child is Max, created first in Level, so its y rotation gives the walking
	/// direction and its Animator shows the jump state.
	/// </summary>
	Transform facing { get { return pm.transform.GetChild (0); } }

	/// <summary>
	/// Clip names registered under "Sound/" by Level; tests count the sources playing them through
	/// Playing.
	/// </summary>
	static readonly string[] Sounds = { "CheckPoint", "Effect_CantHit", "FallDown", "LevelEnd_Win", "Switch", "CharacterChange", "Effect_Minigame_CodemonsterPickup" };

	/// <summary>An inactive object; engine components only, scripts are added after (so they wake with their fields set).</summary>
	static GameObject Obj (string name, Transform parent = null, string tag = null, params Type[] types)
	{
		// The object comes back without being activated, so callers can add scripts and set fields
		// before On wakes them.
		GameObject go = Host.Create (name, parent, types);
		if (tag != null) go.tag = tag;
		// Each renderer gets its own material named after the object, so material name and colour
		// checks look at one object and not at a shared material.
		if (go.GetComponent<Renderer> () != null) go.GetComponent<Renderer> ().material = new Material { name = name };
		return go;
	}
	/// <summary>
	/// Activates the object and returns it so creation, activation and field access can be chained.
	/// </summary>
	static GameObject On (GameObject go) { go.SetActive (true); return go; }
	static T Add<T> (GameObject go) where T : Component { return go.AddComponent<T> (); }
	static GameObject Box (string name, Vector3 at, string tag = null, Transform parent = null, bool trigger = false)
	{
		// A solid box unless trigger is true; the renderer lets tests read the box's material.
		GameObject go = Obj (name, parent, tag, typeof(BoxCollider), typeof(MeshRenderer));
		go.transform.position = at;
		go.GetComponent<BoxCollider> ().isTrigger = trigger;
		return go;
	}
	/// <summary>
	/// Counts every AudioSource currently playing a clip with that name; a Length of 1 means the
	/// sound started once and was not layered.
	/// </summary>
	static AudioSource[] Playing (string clip) { return UnityEngine.Object.FindObjectsOfType<AudioSource> ().Where (a => a.isPlaying && a.clip != null && a.clip.name == clip).ToArray (); }

	/// <summary>
	/// The level's common part: camera, sound, level and particle managers, the UI manager (kept
	/// disabled: only its handlers are called here) and the hero with Max, Lily and the four robots,
	/// standing at the origin on a floor when asked.
	/// </summary>
	void Level (LevelManager.Level level = LevelManager.Level.Level11, bool floor = true)
	{
		// Static fields outlive a single test, so mode, mini game flags, collected code monsters,
		// level and main character are reset before anything wakes.
		MainMenu.sc = MainMenu.SceneMode.SinglePlayer;
		MiniGameUI1.MiniGameEnble = MiniGameUI1.MiniGameDone = false;
		CodeMonsterManager.CodeMonsterTypeList.Clear ();
		LevelManager.levels = level;
		playerMovement.currMainChracter = playerMovement.MainCharacter.Max;
		// Empty clips stand under each sound name so any sound request finds a clip whose name
		// Playing can match.
		foreach (string s in Sounds) Host.Resource ("Sound/" + s, new AudioClip ());
		// The four effect objects registered under "Particals/"; the tests later find their
		// "(Clone)" copies by name.
		foreach (string fx in new[] { "ChangeBot", "CollectCM", "HitObstacle", "JumpLanding" }) Host.Resource ("Particals/" + fx, new GameObject (fx));
		GameObject cam = On (Obj ("Main Camera", null, "MainCamera", typeof(Camera)));
		cam.transform.position = new Vector3 (0, 1, -10);
		On (Scenes.SoundManager ());
		Add<EventSystem> (On (Obj ("EventSystem")));
		Add<LevelManager> (On (Obj ("LevelManager")));
		Add<ParticalManager> (On (Obj ("ParticalManager")));
		// A 20-unit-wide floor just below the origin gives the hero ground to stand and jump from;
		// some tests build the level without it.
		if (floor) On (Box ("Floor", new Vector3 (0, -0.6f, 0))).transform.localScale = new Vector3 (20, 1, 1);

		// The UI fields are set while the object is inactive; GameOver and LevelEnd are never
		// activated here, so tests can see the code under test switch them on.
		GameObject u = Obj ("UIManager");
		ui = Add<UIManager> (u);
		ui.enabled = false;
		ui.GameOver = Obj ("GameOver", u.transform);
		ui.LevelEndScreenUI = Obj ("LevelEnd", u.transform);
		ui.CodeMonsterText = Add<Text> (On (Obj ("CMText", u.transform)));
		ui.CharacterInimg = Add<Image> (Obj ("CharacterIn", u.transform));
		On (u);

		// The player is tagged "Player" and has a rigidbody, so velocity checks read
		// body.velocity; the capsule centre is raised half a unit.
		GameObject p = Obj ("Player", null, "Player", typeof(Rigidbody), typeof(CapsuleCollider));
		p.GetComponent<CapsuleCollider> ().center = new Vector3 (0, 0.5f, 0);
		// Turned 90 degrees, which matches the facing the walking test expects when the hero moves
		// right.
		GameObject max = On (Obj ("Max", p.transform, null, typeof(Animator)));
		max.transform.localEulerAngles = new Vector3 (0, 90, 0);
		GameObject lily = On (Obj ("Lily", p.transform, null, typeof(Animator)));
		maxBody = On (Obj ("MaxBody", max.transform));
		GameObject bot = On (Obj ("Bot", p.transform));
		pm = Add<playerMovement> (p);
		pm.walkSpeed = 5f;
		pm.jumpSpeed = 1.2f;
		pm.jumpPadForce = 50f;
		pm.cameraFollowSpeed = 1f;
		pm.Max = max;
		pm.Lily = lily;
		pm.MaxCharacter = new[] { maxBody };
		pm.LilyCharacter = new[] { On (Obj ("LilyBody", lily.transform)) };
		// The four robot bodies stay inactive under "Bot" and are tagged "Bot".
		// FindGameObjectsWithTag returns active objects only, so a search for that tag lists just
		// the robot currently shown.
		pm.BotCharacter = new[] { "Kelvin", "Dezibel", "Lumen", "Newton" }.Select (n => Obj ("Bot_" + n, bot.transform, "Bot", typeof(Animator))).ToArray ();
		pm.KelvinHandFlame = Obj ("KelvinHandFlame", p.transform);
		// Activated only after every controller field is set, then one frame runs before
		// MainCharacterSet so the controller has started.
		On (p);
		Host.Frame ();
		pm.MainCharacterSet ();
	}

	/// <summary>
	/// Holds the key for one frame and releases it for one, so each call reads as a single fresh
	/// press and two calls in a row are two presses.
	/// </summary>
	void Press (KeyCode key)
	{
		Input.SetKey (key, true);
		Host.Frame ();
		Input.SetKey (key, false);
		Host.Frame ();
	}

	/// <summary>
	/// The half-second wait covers the swap, which the character change test shows finishing
	/// between 0.2 and 0.5 seconds.
	/// </summary>
	void Become (playerMovement.playerType type)
	{
		playerMovement.currPlayer = type;
		pm.ChnageCharacter ();
		Host.Seconds (0.5f);
	}

	// --- playerMovement ---------------------------------------------------------------------

	[Fact]
	public void WalkingSetsTheSpeedAndFacingFromTheInput ()
	{
		// With walkSpeed 5, input 1 gives 5 and input -0.5 gives -2.5. Facing turns to 90 degrees
		// for right and 270 for left, and it keeps 270 when the input drops to 0.
		Level ();
		playerMovement.inputHorizontal = 1f;
		Host.Frame ();
		Assert.Equal (5f, body.velocity.x, 3);
		Assert.Equal (90f, facing.eulerAngles.y, 1);
		playerMovement.inputHorizontal = -0.5f;
		Host.Frame ();
		Assert.Equal (-2.5f, body.velocity.x, 3);
		Assert.Equal (270f, facing.eulerAngles.y, 1);
		playerMovement.inputHorizontal = 0f;
		Host.Frame ();
		Assert.Equal (0f, body.velocity.x, 3);
		Assert.Equal (270f, facing.eulerAngles.y, 1);
	}

	/// <summary>
	/// Three refusals: no floor at all, a floor tagged "fallPlane", and the Kelvin robot form on an
	/// ordinary floor. In each case the Space press leaves the vertical velocity at 0.
	/// </summary>
	[Theory]
	[InlineData (null, playerMovement.playerType.character)]
	[InlineData ("fallPlane", playerMovement.playerType.character)]
	[InlineData ("Untagged", playerMovement.playerType.Kelvin)]
	public void TheHeroJumpsOnlyFromTheGroundInHumanForm (string floorTag, playerMovement.playerType form)
	{
		Level (floor: floorTag != null);
		if (floorTag != null) GameObject.Find ("Floor").tag = floorTag;
		if (form != playerMovement.playerType.character) Become (form);
		Input.SetKey (KeyCode.Space, true);
		Host.Frame ();
		Input.SetKey (KeyCode.Space, false);
		Assert.Equal (0f, body.velocity.y, 3);
	}

	[Fact]
	public void TheHeroLandsWithDustAndJumpsAgain ()
	{
		Level ();
		Input.SetKey (KeyCode.Space, true);
		Host.Frame ();
		Input.SetKey (KeyCode.Space, false);
		// Lifting the player three units makes it airborne without relying on the physics step, so
		// no landing dust may appear yet.
		pm.transform.position = new Vector3 (0, 3, 0);  // carried up, as the physics engine would
		Host.Frame ();
		Assert.Null (GameObject.Find ("JumpLanding(Clone)"));
		// Putting it back on the floor with zero velocity counts as the landing and spawns one
		// JumpLanding copy; a new press then gives a vertical speed of 12.
		pm.transform.position = Vector3.zero;
		body.velocity = Vector3.zero;
		Host.Frame ();
		Assert.NotNull (GameObject.Find ("JumpLanding(Clone)"));
		Press (KeyCode.Space);
		Assert.Equal (12f, body.velocity.y, 3);
	}

	[Fact]
	public void ChangingCharacterSwapsTheHeroForTheRobotAndBack ()
	{
		Level ();
		// The button spawns the ChangeBot effect under the player. The human body is still shown
		// at 0.2 seconds and hidden by 0.5, when Bot_Kelvin is the only active robot; switching
		// back to Max reverses this.
		ui.PlayerKelvinClicked ();
		Assert.NotNull (pm.transform.Find ("ChangeBot(Clone)"));
		Host.Seconds (0.2f);
		Assert.True (maxBody.activeSelf);
		Host.Seconds (0.3f);
		Assert.False (maxBody.activeSelf);
		Assert.Equal (new[] { "Bot_Kelvin" }, GameObject.FindGameObjectsWithTag ("Bot").Select (b => b.name));
		ui.PlayerMaxClicked ();
		Host.Seconds (0.5f);
		Assert.True (maxBody.activeSelf);
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Bot"));
	}

	/// <summary>
	/// Registers five numbered materials for the given kind and for Coal and Glass, e.g. "Wood"
	/// gives Wood0 to Wood4 plus Coal0 to Coal4 and Glass0 to Glass4. The obstacle is tagged kind
	/// plus "_Obstacle", e.g. "Wood_Obstacle", and gets one frame to start.
	/// </summary>
	static obstacle Obstacle (string kind, float x)
	{
		foreach (string k in new[] { kind, "Coal", "Glass" })
			for (int i = 0; i < 5; i++) Host.Resource ("Materials/Obstacles/" + k + "/" + k + i, new Material { name = k + i });
		GameObject go = Box (kind, new Vector3 (x, 0.5f, 0), kind + "_Obstacle");
		obstacle o = Add<obstacle> (go);
		On (go);
		Host.Frame ();
		return o;
	}

	/// <summary>
	/// Newton at Level11 refuses Wood: "sorry" animation, the CantHit sound, and the obstacle keeps
	/// its name, 5 lives and "Wood" material. Lumen at Level33 hits Wood, which becomes Coal with 4
	/// lives and Coal0. Kelvin at Level31 turns Stone into Glass0 with 4 lives.
	/// </summary>
	[Theory]
	[InlineData (LevelManager.Level.Level11, playerMovement.playerType.Newton, "Wood", "sorry", "Wood", 5, "Wood")]
	[InlineData (LevelManager.Level.Level33, playerMovement.playerType.Lumen, "Wood", "hit", "Coal", 4, "Coal0")]
	[InlineData (LevelManager.Level.Level31, playerMovement.playerType.Kelvin, "Stone", "hit", "Glass", 4, "Glass0")]
	public void TheRobotsActionHitsOrRefusesByItsPowerOverTheObstacle (LevelManager.Level level, playerMovement.playerType robot, string kind, string state, string nameAfter, int life, string material)
	{
		Level (level);
		// Placed at x 1.2, a short step in front of the hero at the origin.
		obstacle o = Obstacle (kind, 1.2f);
		Become (robot);
		Press (KeyCode.X);
		Host.Seconds (1f);
		Assert.True (GameObject.Find ("Bot_" + robot).GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName (state));
		Assert.Equal (state == "sorry", Playing ("Effect_CantHit").Length == 1);
		Assert.Equal (nameAfter, o.name);
		Assert.Equal (life, o.myLife.GlobalLife);
		Assert.Equal (material, o.renderer.material.name);
	}

	[Fact]
	public void ARobotHitsAgainOnceItsSwingHasPlayed ()
	{
		// Two presses a second apart each land at Level21, taking Wood from 5 lives to 3 with
		// material Wood1.
		Level (LevelManager.Level.Level21);
		obstacle o = Obstacle ("Wood", 1.2f);
		Become (playerMovement.playerType.Newton);
		Press (KeyCode.X);
		Host.Seconds (1f);
		Press (KeyCode.X);
		Host.Seconds (1f);
		Assert.Equal (3, o.myLife.GlobalLife);
		Assert.Equal ("Wood1", o.renderer.material.name);
	}

	[Fact]
	public void AHitAtTheLastLifeDestroysTheObstacleAndAPushHitsTheBlockBehind ()
	{
		Level (LevelManager.Level.Level21);
		obstacle wood = Obstacle ("Wood", 1.2f);
		// Starting at one life, a single hit destroys the obstacle, which then compares equal to
		// null. The HitObstacle effect appears at its spot moved one unit toward the camera: (1.2,
		// 0.5, -1).
		wood.myLife.GlobalLife = 1;
		Become (playerMovement.playerType.Newton);
		Press (KeyCode.X);
		Host.Seconds (1f);
		Assert.True (wood == null);
		Assert.Equal (new Vector3 (1.2f, 0.5f, -1f), GameObject.Find ("HitObstacle(Clone)").transform.position);

		obstacle metal = Obstacle ("Metal", 1.2f), behind = Obstacle ("Wood", 2.4f);
		// A push of power 2 against Metal leaves the metal block at 5 lives, but the Wood block
		// behind it at x 2.4 drops to 4.
		metal.BotAttack (LevelManager.LevelManagerObject.NewtwonDestroyPower (2, "Metal_Obstacle"));
		Assert.Equal (5, metal.myLife.GlobalLife);
		Assert.Equal (4, behind.myLife.GlobalLife);
	}

	/// <summary>A switch piece (lever "SwitchUpdated" under it) and the part it works, side by side under one parent.</summary>
	static Switch SwitchSet (string tag, Transform root)
	{
		// The lever is a trigger tagged with the part's tag. It is activated before its inactive
		// parent, so it wakes only when the piece is turned on, with Handle and both lamps already
		// assigned.
		GameObject piece = Obj ("SwitchPiece", root, null, typeof(BoxCollider));
		GameObject lever = Obj ("SwitchUpdated", piece.transform, tag, typeof(BoxCollider));
		lever.GetComponent<BoxCollider> ().isTrigger = true;
		Switch sw = Add<Switch> (lever);
		sw.Handle = On (Obj ("Handle", lever.transform, null, typeof(MeshRenderer)));
		sw.leftRed = On (Obj ("Red", lever.transform, null, typeof(MeshRenderer)));
		sw.rightGreen = On (Obj ("Green", lever.transform, null, typeof(MeshRenderer)));
		On (lever);
		On (piece);
		return sw;
	}

	/// <summary>
	/// Builds the part the switch works and returns a probe for it. Platforms report their
	/// isSwitchOn flag; a jump pad counts as switched once its tag reads "jumpPad".
	/// </summary>
	static Func<bool> Part (string tag, Transform root)
	{
		GameObject part = Obj ("Part", root, null, typeof(BoxCollider), typeof(MeshRenderer));
		switch (tag) {
		case "switch_MovingPlatform":
			movingPlatform mp = Add<movingPlatform> (part);
			On (part);
			return () => mp.isSwitchOn;
		case "switch_RotatingPlatform":
			rotatingPlatform rp = Add<rotatingPlatform> (part);
			On (part);
			return () => rp.isSwitchOn;
		default:
			jumpPad jp = Add<jumpPad> (part);
			jp.platform = On (Obj ("PadTop", part.transform));
			jp.spring = On (Obj ("Spring", part.transform));
			On (part);
			return () => part.tag == "jumpPad";
		}
	}

	[Theory]
	[InlineData ("switch_MovingPlatform", false)]
	[InlineData ("switch_RotatingPlatform", false)]
	[InlineData ("switch_jumpPad", false)]
	[InlineData ("switch_MovingPlatform", true)]
	public void TheHeroWorksASwitchOnceItsLeverIsIdleAndARobotRefuses (string tag, bool robot)
	{
		// The switch set sits at z 10, away from the hero, so only the OnTriggerEnter sent by hand
		// puts the hero at the lever.
		Level ();
		Transform root = On (Obj ("SwitchSet")).transform;
		root.position = new Vector3 (0, 0, 10);
		Switch sw = SwitchSet (tag, root);
		Func<bool> switched = Part (tag, root);
		Host.Frame ();
		if (robot) Become (playerMovement.playerType.Kelvin);
		pm.SendMessage ("OnTriggerEnter", sw.GetComponent<Collider> ());
		// The second press comes while the lever is still animating. After 0.4 seconds the switch
		// is on with a single Switch sound, which shows that the second press changed nothing.
		Press (KeyCode.X);
		Press (KeyCode.X);
		Host.Seconds (0.4f);
		Assert.Equal (!robot, sw.isSwitchOn);
		Assert.False (sw.isAnimationRunning);
		Assert.Equal (!robot, switched ());
		Assert.Equal (robot ? 0 : 1, Playing ("Switch").Length);
		// Colours are compared as strings, which rounds away float noise. The hero leaves the
		// handle at 15 degrees with left gray and right green; a robot leaves it at 0 with left
		// red and right gray, and plays CantHit instead.
		Color red = new Color (0.8f, 0, 0, 1), gray = new Color (0.2f, 0.2f, 0.2f, 1), green = new Color (0, 0.8f, 0, 1);
		Assert.Equal (robot ? 0f : 15f, sw.Handle.transform.localEulerAngles.z, 1);
		Assert.Equal ((robot ? red : gray).ToString (), sw.leftRed.renderer.material.color.ToString ());
		Assert.Equal ((robot ? gray : green).ToString (), sw.rightGreen.renderer.material.color.ToString ());
		if (robot) Assert.Single (Playing ("Effect_CantHit"));
	}

	/// <summary>The mini game's panel as far as opening and closing it goes (issue 8 builds the game itself).</summary>
	static MiniGameUI1 MiniGame ()
	{
		// Creates the panels and scroll view the mini game panel works on before MiniGameUI wakes;
		// its popups are left inactive.
		Add<EasyTouch> (On (Obj ("EasyTouch")));
		On (Obj ("MiniGameBg", null, null, typeof(RectTransform)));
		On (Obj ("SideBar", null, null, typeof(RectTransform)));
		GameObject games = Obj ("MiniGame", null, null, typeof(RectTransform), typeof(ScrollRect));
		On (Obj ("Game0", games.transform, null, typeof(RectTransform)));
		On (games);
		GameObject m = Obj ("MiniGameUI");
		MiniGameUI1 g = Add<MiniGameUI1> (m);
		g.CodeMonsterButton = new GameObject[0];
		g.BlackBg = Obj ("BlackBg", m.transform);
		g.BigPopup = Obj ("BigPopup", m.transform);
		g.SmallPopup = Obj ("SmallPopup", m.transform);
		g.Correct_Popup = Obj ("Correct", m.transform);
		On (m);
		return g;
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void TheTerminalOpensTheMiniGameUnlessItsSwitchCutThePower (bool switchedOff)
	{
		Level ();
		MiniGame ();
		Transform root = On (Obj ("TerminalSet")).transform;
		root.position = new Vector3 (0, 0, 10);
		Switch sw = SwitchSet ("Switch_Terminal", root);
		GameObject t = Obj ("Terminal", root, null, typeof(BoxCollider));
		SpriteRenderer highlight = On (Obj ("BHighlight", t.transform, null, typeof(SpriteRenderer))).GetComponent<SpriteRenderer> ();
		highlight.enabled = false;
		Add<Terminal> (t);
		On (t);
		Host.Frame ();
		// For the switched-off case the hero works the terminal's switch first and then leaves its
		// trigger, so the later X press reaches the terminal.
		if (switchedOff) {
			pm.SendMessage ("OnTriggerEnter", sw.GetComponent<Collider> ());
			Press (KeyCode.X);
			Host.Seconds (0.4f);
			pm.SendMessage ("OnTriggerExit", sw.GetComponent<Collider> ());
		}
		// Entering the terminal shows its highlight and X hides it. The mini game opens only while
		// the power is on, and while it is open the hero cannot walk and the background slides to
		// x -150.
		pm.SendMessage ("OnTriggerEnter", t.GetComponent<Collider> ());
		Assert.True (highlight.enabled);
		Press (KeyCode.X);
		Assert.False (highlight.enabled);
		Assert.Equal (!switchedOff, MiniGameUI1.MiniGameEnble);
		playerMovement.inputHorizontal = 1f;
		Host.Seconds (0.3f);
		Assert.Equal (switchedOff ? 5f : 0f, body.velocity.x, 3);
		if (!switchedOff) Assert.Equal (-150f, GameObject.Find ("MiniGameBg").GetComponent<RectTransform> ().anchoredPosition.x, 1);
	}

	static GameObject CheckPointAt (string name, Vector3 at)
	{
		// Checkpoints share one "Platforms" parent, created by the first call and found by later
		// ones.
		GameObject platforms = GameObject.Find ("Platforms") ?? On (Obj ("Platforms"));
		GameObject cp = Box (name, at, "CheckPoint", platforms.transform, true);
		// The three light children whose colours a reached checkpoint changes.
		foreach (string light in new[] { "beacon", "Licht", "Light Barrier" }) On (Obj (light, cp.transform, null, typeof(MeshRenderer)));
		Add<CheckPoint> (cp);
		return On (cp);
	}

	/// <summary>
	/// Without sequence mode, entering 02 then 01 respawns at 01, the last one entered. With
	/// sequence mode the hero stays at 02. With none entered the respawn is (0, 2, 0). The respawn
	/// point is the checkpoint plus (0, 1, -5), e.g. CheckPoint_01 at (10, 3, 5) gives (10, 4, 0).
	/// </summary>
	[Theory]
	[InlineData (false, new[] { "CheckPoint_02", "CheckPoint_01" }, "CheckPoint_01", false)]
	[InlineData (true, new[] { "CheckPoint_02", "CheckPoint_01" }, "CheckPoint_02", true)]
	[InlineData (false, new string[0], null, false)]
	public void AFallEndsPlayAndRespawnsAtTheLastCheckPoint (bool sequence, string[] entered, string respawn, bool triggerPlane)
	{
		Level ();
		CheckPointAt ("CheckPoint_01", new Vector3 (10, 3, 5));
		CheckPointAt ("CheckPoint_02", new Vector3 (20, 4, 5));
		GameObject fall = On (Box ("FallPlane", new Vector3 (0, -20, 0), "fallPlane", null, triggerPlane));
		Host.Frame ();
		pm.isChekPointFollowSequence = sequence;
		foreach (string cp in entered) pm.SendMessage ("OnTriggerEnter", GameObject.Find (cp).GetComponent<Collider> ());
		pm.transform.position = new Vector3 (5, -19, 0);
		playerMovement.inputHorizontal = 1f;
		// The fall plane is reached as a trigger in one case and as a solid collision in the
		// others.
		if (triggerPlane) pm.SendMessage ("OnTriggerEnter", fall.GetComponent<Collider> ());
		else pm.SendMessage ("OnCollisionEnter", new Collision (fall.GetComponent<Collider> ()));
		Host.Frame ();
		Assert.True (playerMovement.isGameOver);
		Assert.True (ui.GameOver.activeSelf);
		Assert.Equal (0f, playerMovement.inputHorizontal);
		Assert.Single (Playing ("FallDown"));
		// Game over stays on screen at 2 seconds and is cleared by 2.2, when the hero has been
		// moved to the respawn point.
		Host.Seconds (2f);
		Assert.True (ui.GameOver.activeSelf);
		Host.Seconds (0.2f);
		Assert.False (playerMovement.isGameOver);
		Assert.False (ui.GameOver.activeSelf);
		Vector3 at = respawn == null ? new Vector3 (0, 2, 0) : GameObject.Find (respawn).transform.position + new Vector3 (0, 1, -5);
		Assert.Equal (at, pm.transform.position);
	}

	[Theory]
	[InlineData (playerMovement.playerType.character)]
	[InlineData (playerMovement.playerType.Dezibel)]
	public void OnlyTheHeroPicksUpACodeMonster (playerMovement.playerType form)
	{
		Level ();
		Transform platforms = On (Obj ("Platforms")).transform;
		// Two code monsters of different types, both at z 10, as triggers tagged "CodeMonsters"
		// with a visible body and an ObjectManager.
		Collider[] cms = new[] { CodeMonsterManager.CodeMonsterType.CodeMonstersCards, CodeMonsterManager.CodeMonsterType.CodeMonstersCoffee }.Select (type => {
			GameObject go = Box (type.ToString (), new Vector3 (0, 0, 10), "CodeMonsters", platforms, true);
			On (Obj ("body", go.transform, null, typeof(MeshRenderer)));
			Add<ObjectManager> (go).ObjType = ObjectManager.ObjectType.CodeMonsters;
			go.GetComponent<ObjectManager> ().currcodemonster = type;
			return On (go).GetComponent<Collider> ();
		}).ToArray ();
		// Counting the total first is what makes the counter read "1/2" and then "2/2".
		ui.SendMessage ("TotalCodeMonster");  // as the level's start counts them
		bool told = false;
		cms [0].GetComponent<ObjectManager> ().CodeMonsterCollecteHandler = () => told = true;
		// In the Dezibel form nothing is recorded, the text stays empty, the callback is not run
		// and the monster stays visible and enabled.
		if (form != playerMovement.playerType.character) Become (form);
		pm.SendMessage ("OnTriggerEnter", cms [0]);
		Host.Frame ();
		bool picked = form == playerMovement.playerType.character;
		Assert.Equal (picked ? new[] { CodeMonsterManager.CodeMonsterType.CodeMonstersCards } : new CodeMonsterManager.CodeMonsterType[0], CodeMonsterManager.CodeMonsterTypeList);
		Assert.Equal (picked ? "1/2" : "", ui.CodeMonsterText.text);
		Assert.Equal (picked, told);
		Assert.Equal (!picked, cms [0].transform.Find ("body").renderer.enabled);
		Assert.Equal (!picked, cms [0].enabled);
		Assert.Equal (picked, GameObject.Find ("CollectCM(Clone)") != null);
		Assert.Equal (picked ? 1 : 0, Playing ("Effect_Minigame_CodemonsterPickup").Length);
		pm.SendMessage ("OnTriggerEnter", cms [1]);
		Assert.Equal (picked ? "2/2" : "", ui.CodeMonsterText.text);
	}

	[Fact]
	public void ASwitchedOnJumpPadLaunchesTheHeroAndSprings ()
	{
		Level ();
		GameObject pad = Box ("JumpPad", new Vector3 (0, 0, 10));
		jumpPad jp = Add<jumpPad> (pad);
		jp.platform = On (Obj ("PadTop", pad.transform));
		jp.spring = On (Obj ("Spring", pad.transform));
		On (pad);
		// Before swithOn, entering the pad leaves the falling speed of -7 unchanged.
		body.velocity = new Vector3 (0, -7, 0);
		pm.SendMessage ("OnTriggerEnter", pad.GetComponent<Collider> ());
		Assert.Equal (-7f, body.velocity.y);
		// Switching on makes the collider a trigger. The launch speed is then 18.8 times the
		// jumpPadForce of 50 times the fixed time step, with the long jump animation playing.
		jp.swithOn ();
		Assert.True (pad.GetComponent<Collider> ().isTrigger);
		pm.SendMessage ("OnTriggerEnter", pad.GetComponent<Collider> ());
		Assert.Equal (18.8f * 50f * Time.fixedDeltaTime, body.velocity.y, 3);
		Assert.True (facing.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("isLongJump"));
		// The pad top is at 2.175 and the spring at half height after 0.4 seconds; both are back
		// to rest by 1.1 seconds, and Restart clears the tag and makes the collider solid again.
		Host.Seconds (0.4f);
		Assert.Equal (2.175f, jp.platform.transform.position.y, 3);
		Assert.Equal (new Vector3 (1, 0.5f, 1), jp.spring.transform.localScale);
		Host.Seconds (0.7f);
		Assert.Equal (0f, jp.platform.transform.position.y);
		Assert.Equal (Vector3.zero, jp.spring.transform.localScale);
		jp.Restart ();
		Assert.Equal ("Untagged", pad.tag);
		Assert.False (pad.GetComponent<Collider> ().isTrigger);
	}

	[Fact]
	public void TheHeroRidesAMovingPlatformThatLoopsBetweenItsBoundsUntilHeLeavesIt ()
	{
		Level ();
		GameObject p = Box ("Platform", new Vector3 (0, -1, 0), "movingPlatform");
		movingPlatform mp = Add<movingPlatform> (p);
		mp.LeftBoundry = -2f;
		mp.RightBoundry = 2f;
		On (p);
		// A collision parents the hero to the platform, so he moves with it: x -1 after one second
		// switched on.
		pm.SendMessage ("OnCollisionEnter", new Collision (p.GetComponent<Collider> ()));
		Assert.Equal (p.transform, pm.transform.parent);
		mp.swithOn ();
		Host.Seconds (1f);
		Assert.Equal (-1f, pm.transform.position.x, 2);
		// After leaving, the hero is unparented and stays at -1 while the platform goes on to its
		// left bound of -2 and then back to 1.
		pm.SendMessage ("OnCollisionExit", new Collision (p.GetComponent<Collider> ()));
		Host.Seconds (0.5f);
		Assert.Null (pm.transform.parent);
		Assert.Equal (-1f, pm.transform.position.x, 2);
		Host.Seconds (0.54f);
		Assert.Equal (-2f, p.transform.position.x, 0.05f);
		Host.Seconds (3f);
		Assert.Equal (1f, p.transform.position.x, 0.1f);
		// A second swithOn stops the platform where it is. Deactivating the platform puts it back
		// at x 0 and switches it off.
		mp.swithOn ();
		Host.Seconds (1f);
		Assert.Equal (1f, p.transform.position.x, 0.1f);
		p.SetActive (false);
		Assert.Equal (0f, p.transform.position.x);
		Assert.False (mp.isSwitchOn);
	}

	[Theory]
	[InlineData (true, 2.5f, true)]
	[InlineData (false, 2.5f, false)]
	[InlineData (true, 12f, false)]
	public void TheEndPointWinsOnlyOnceTheMiniGameIsDone (bool done, float portalHeight, bool win)
	{
		// Hitting the end point zeroes the input at once. After 1.5 seconds the level is won only
		// if the mini game is done and the portal is at height 2.5 and not 12. A win shows the end
		// screen, sets isGameWon, disables the end point's collider and plays LevelEnd_Win.
		Level ();
		GameObject end = On (Obj ("EndPoint", null, "endPoint", typeof(MeshCollider)));
		end.transform.position = new Vector3 (0, 0, 10);
		On (Obj ("Portal", null, "LevelExitPortal")).transform.position = new Vector3 (0, portalHeight, 10);
		MiniGameUI1.MiniGameDone = done;
		playerMovement.inputHorizontal = 1f;
		pm.SendMessage ("OnCollisionEnter", new Collision (end.GetComponent<Collider> ()));
		Assert.Equal (0f, playerMovement.inputHorizontal);
		Host.Seconds (1.5f);
		Assert.Equal (win, ui.LevelEndScreenUI.activeSelf);
		Assert.Equal (win, playerMovement.isGameWon);
		Assert.Equal (!win, end.GetComponent<Collider> ().enabled);
		Assert.Equal (win ? 1 : 0, Playing ("LevelEnd_Win").Length);
	}

	// --- world objects ----------------------------------------------------------------------

	[Fact]
	public void ALightAreaFadesOutForLumenAndBackWhenHeLeavesOnceTheLeverIsIdle ()
	{
		Level ();
		Transform root = On (Obj ("LightSet")).transform;
		root.position = new Vector3 (0, 0, 10);
		Switch sw = SwitchSet ("Switch_LightArea", root);
		GameObject area = Obj ("Area", root, "LightArea", typeof(SphereCollider), typeof(MeshRenderer));
		LightArea la = Add<LightArea> (area);
		GameObject tutorial = On (Obj ("Tutorial", root));
		la.tutorial = new[] { tutorial };
		la.SwitchObj = sw;
		On (area);
		Become (playerMovement.playerType.Lumen);
		// Lumen entering hides the tutorial. The area's alpha is 0.5 after one second and its
		// renderer is off after 2.1.
		pm.SendMessage ("OnTriggerEnter", area.GetComponent<Collider> ());
		Assert.False (tutorial.activeSelf);
		Host.Seconds (1f);
		Assert.Equal (0.5f, area.renderer.material.color.a, 0.05f);
		Host.Seconds (1.1f);
		Assert.False (area.renderer.enabled);
		// While the lever is still animating, leaving the area does not switch it off; the exit
		// 0.3 seconds later does, bringing back the renderer and the tutorial, and the alpha
		// returns to 1 over the next 2.1 seconds.
		sw.animateSwitch ();
		pm.SendMessage ("OnTriggerExit", area.GetComponent<Collider> ());
		Assert.True (la.isSwitchOn);
		Host.Seconds (0.3f);
		pm.SendMessage ("OnTriggerExit", area.GetComponent<Collider> ());
		Assert.False (la.isSwitchOn);
		Assert.True (area.renderer.enabled);
		Assert.True (tutorial.activeSelf);
		Host.Seconds (2.1f);
		Assert.Equal (1f, area.renderer.material.color.a, 3);
		Become (playerMovement.playerType.character);
		// The hero working the lever turns the area on and hides the tutorial, and no Switch sound
		// is playing 0.4 seconds later.
		pm.SendMessage ("OnTriggerEnter", sw.GetComponent<Collider> ());
		Press (KeyCode.X);
		Host.Seconds (0.4f);
		Assert.True (la.isSwitchOn);
		Assert.False (tutorial.activeSelf);
		Assert.Empty (Playing ("Switch"));
	}

	[Fact]
	public void ACheckPointLightsGreenOnceWithOneSoundAndAPortalLightsWhenTheMiniGameIsDone ()
	{
		Level ();
		GameObject cp = CheckPointAt ("CheckPoint_01", new Vector3 (10, 3, 5));
		GameObject portal = Box ("Portal", new Vector3 (30, 0, 5), "LevelExitPortal", null, true);
		On (Obj ("Leuchte", portal.transform, null, typeof(MeshRenderer)));
		Add<CheckPoint> (portal);
		On (portal);
		Host.Frame ();
		// Reaching the checkpoint colours its three lights green at 0.6 alpha with one CheckPoint
		// sound; entering it again does not add a sound.
		pm.SendMessage ("OnTriggerEnter", cp.GetComponent<Collider> ());
		Host.Frame ();
		Color lit = new Color (0f, 0.8f, 0f, 0.6f);
		foreach (string light in new[] { "beacon", "Licht", "Light Barrier" }) Assert.Equal (lit, cp.transform.Find (light).renderer.material.color);
		Assert.Single (Playing ("CheckPoint"));
		cp.GetComponent<CheckPoint> ().CheckPointEnter (cp);
		Host.Frame ();
		Assert.Single (Playing ("CheckPoint"));

		// The portal stays white until the mini game is done; entering it then lights it and plays
		// a second CheckPoint sound.
		pm.SendMessage ("OnTriggerEnter", portal.GetComponent<Collider> ());
		Assert.Equal (Color.white, portal.transform.Find ("Leuchte").renderer.material.color);
		MiniGameUI1.MiniGameDone = true;
		pm.SendMessage ("OnTriggerEnter", portal.GetComponent<Collider> ());
		Host.Frame ();
		Assert.Equal (lit, portal.transform.Find ("Leuchte").renderer.material.color);
		Assert.Equal (2, Playing ("CheckPoint").Length);
	}

	static Camera MainCamera (Vector3 at)
	{
		GameObject cam = Obj ("Main Camera", null, "MainCamera", typeof(Camera));
		cam.transform.position = at;
		return On (cam).GetComponent<Camera> ();
	}

	[Fact]
	public void TheBackgroundLayerMovesItsFarTileToTheNearEndAsTheCameraPans ()
	{
		// Seven tiles, 10 units apart, start centred on the camera at x 0, from -30 to 30. After
		// the camera pans to x 5, the far tile at -30 moves to 40, the new near end, and its z
		// comes out as 0.6.
		Camera cam = MainCamera (new Vector3 (0, 0, -10));
		GameObject tile = new GameObject ("Tile");
		tile.transform.localScale = new Vector3 (10, 1, 1);
		GameObject l = Obj ("Layer");
		layerManager lm = Add<layerManager> (l);
		lm.prefabGameObject = new[] { Host.Prefab (tile) };
		lm.noOfGameObjectsInScene = 7;
		lm.xOffset = 10f;
		lm.zDifference = 0.1f;
		lm.checkingTimeRate = 0.1f;
		On (l);
		Func<float[]> xs = () => l.transform.Cast<Transform> ().Select (t => t.position.x).OrderBy (x => x).ToArray ();
		Host.Seconds (0.5f);
		Assert.Equal (new float[] { -30, -20, -10, 0, 10, 20, 30 }, xs ());
		cam.transform.position = new Vector3 (5, 0, -10);
		Host.Seconds (0.5f);
		Assert.Equal (new float[] { -20, -10, 0, 10, 20, 30, 40 }, xs ());
		Transform last = l.transform.Cast<Transform> ().First (t => t.position.x == 40f);
		Assert.Equal (0.6f, last.position.z, 3);
	}

	[Fact]
	public void TheArrowBobsBetweenItsBoundsEveryHalfSecond ()
	{
		GameObject a = Obj ("Arrow");
		arrowanim arrow = Add<arrowanim> (a);
		arrow.TopBoundry = 1f;
		arrow.BottomBoundry = -1f;
		On (a);
		// Records the arrow's height over 150 frames: it reaches exactly 1 and -1, is at the top
		// on frame 25, and is at the same height on frames 60 and 110.
		float[] ys = Enumerable.Range (0, 150).Select (i => { Host.Frame (); return a.transform.position.y; }).ToArray ();
		Assert.Equal (1f, ys.Max (), 3);
		Assert.Equal (-1f, ys.Min (), 3);
		Assert.Equal (1f, ys [25], 3);
		Assert.Equal (ys [60], ys [110], 3);
	}

	[Fact]
	public void EffectsDestroyOrHideThemselvesAfterTheirTime ()
	{
		// ParticalDestory at 0.5 seconds removes its object by 0.6, and AutoDestroy at 1 second
		// removes its object by 1.1. Both shuriken effects last 1.2 seconds: by 1.6 one is
		// destroyed and the OnlyDeactivate one still exists but is inactive.
		GameObject auto = Obj ("Auto"), fx = Obj ("Fx");
		Add<AutoDestroy> (auto).destroyAfterSeconds = 1f;
		Add<ParticalDestory> (fx).destroytime = 0.5f;
		GameObject[] shuriken = new[] { false, true }.Select (only => {
			GameObject go = Obj ("Shuriken", null, null, typeof(ParticleSystem));
			go.GetComponent<ParticleSystem> ().duration = 1.2f;
			go.GetComponent<ParticleSystem> ().Play ();
			Add<CFX_AutoDestructShuriken> (go).OnlyDeactivate = only;
			return On (go);
		}).ToArray ();
		On (auto);
		On (fx);
		Host.Seconds (0.4f);
		Assert.True (auto && fx && shuriken [0] && shuriken [1].activeSelf);
		Host.Seconds (0.2f);
		Assert.True (fx == null);
		Host.Seconds (0.5f);
		Assert.True (auto == null);
		Assert.True (shuriken [0] && shuriken [1].activeSelf);
		Host.Seconds (0.5f);
		Assert.True (shuriken [0] == null);
		Assert.True (shuriken [1] && !shuriken [1].activeSelf);
	}

	[Fact]
	public void EasyScalerPulsesTheScaleBackAndForth ()
	{
		// With time 1, the scale reaches 2 at about 1 second, is back at 1 at 2 seconds and at 2
		// again at 3 seconds.
		GameObject g = Obj ("Pulse");
		EasyScaler e = Add<EasyScaler> (g);
		e.scale = new Vector3 (2, 2, 2);
		e.time = 1f;
		On (g);
		Host.Seconds (1.02f);
		Assert.Equal (2f, g.transform.localScale.x, 0.01f);
		Host.Seconds (1f);
		Assert.Equal (1f, g.transform.localScale.x, 0.01f);
		Host.Seconds (1f);
		Assert.Equal (2f, g.transform.localScale.x, 0.01f);
	}

	[Fact]
	public void TextSizeAdaptorBlanksTheKeywordAndFitsTheImageOverIt ()
	{
		GameObject canvas = On (Obj ("Canvas", null, null, typeof(RectTransform), typeof(Canvas)));
		GameObject go = Obj ("Hint", canvas.transform, null, typeof(RectTransform));
		Text text = Add<Text> (go);
		// "[X]" is replaced by blanks, giving "Press     now". The icon is sized 30 by 20 and
		// placed at (75, -18, 0), and its child label is 30 high and centred.
		text.text = "Press [X] now";
		text.fontSize = 20;
		Image icon = Add<Image> (On (Obj ("Icon", canvas.transform, null, typeof(RectTransform))));
		GameObject label = On (Obj ("Text", icon.transform, null, typeof(RectTransform)));
		Add<Text> (label);
		TextSizeAdaptor a = Add<TextSizeAdaptor> (go);
		a.placeholder = icon;
		a.key = "[X]";
		On (go);
		Host.Frames (3);
		Assert.Equal ("Press     now", text.text);
		Assert.Equal (new Vector2 (30, 20), icon.rectTransform.sizeDelta);
		Assert.Equal (new Vector3 (75, -18, 0), icon.transform.localPosition);
		Assert.Equal (30f, label.GetComponent<RectTransform> ().sizeDelta.y);
		Assert.Equal (TextAnchor.MiddleCenter, label.GetComponent<Text> ().alignment);
	}

	[Fact]
	public void TheTimerCountsDownFromNinetySecondsOnceResetAndStopsAtZero ()
	{
		GameObject g = Obj ("Timer");
		TimerCount timer = Add<TimerCount> (g);
		timer._text = Add<Text> (On (Obj ("Time", g.transform)));
		On (g);
		// The text stays empty until ResetTimer. One second later it reads "01:29", and after 90
		// more it reads "00:00", with seconds left between 0 and 1 and no longer changing.
		Host.Seconds (2f);
		Assert.Equal ("", timer._text.text);
		timer.ResetTimer ();
		Host.Seconds (1f);
		Assert.Equal ("01:29", timer._text.text);
		Host.Seconds (90f);
		Assert.Equal ("00:00", timer._text.text);
		float left = timer.seconds;
		Assert.InRange (left, 0f, 1f);
		Host.Seconds (1f);
		Assert.Equal (left, timer.seconds);
	}
}
