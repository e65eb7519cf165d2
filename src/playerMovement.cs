/*
 * Drives the player in a Unity side-scroller: horizontal movement and jumping on a Rigidbody, a
 * trailing camera, falls and respawns, and win handling at the level exit. Static flags such as
 * isGameOver, inputHorizontal and currPlayer carry state to and from other scripts, and most
 * per-frame work stops while isGameOver is set. MainCharacterSet must run before movement works,
 * because it fills animator and playerTransform and sets Playerdefine, which gates FixedUpdate and
 * jump. Trigger callbacks record which switch, terminal or light area the player stands in, and
 * actionButton later acts on that record. When a bot form is active, the same action key attacks
 * instead, using a sideways raycast and per-bot destroy power from LevelManager.
 */
using UnityEngine;
using System.Collections;
using JsonFx.Json;
using System;
using System.Collections.Generic;

public class playerMovement : MonoBehaviour 
{
	/// <summary>
	/// Static, so other scripts read it directly; while true, Update, LateUpdate and FixedUpdate do
	/// nothing and input has no effect until ReSpawn clears it.
	/// </summary>
	public static bool isGameOver;
	public static bool isGameWon;
 	/// <summary>
 	/// Set while inside a trigger whose tag contains "Obstacle"; FixedUpdate reports the player as
 	/// not grounded to the animator while it is true.
 	/// </summary>
 	public static bool isCollidingObstacle;

	private bool isGround;
	private Animator animator;
	public float walkSpeed;
	public float jumpSpeed;
	public float friction;
	public float cameraFollowSpeed;
	public float maxSpeed;
	public float jumpPadForce;
	public static bool isSpawn;
    public GameObject[] BotCharacter;
    public GameObject[] MaxCharacter;
    public GameObject[] LilyCharacter;
    public GameObject Max;
    public GameObject Lily;
    public GameObject KelvinHandFlame;
    public enum MainCharacter
    {
        Max, 
        Lily
    };
    public enum playerType
    {
        character,
        Kelvin,
		Newton,
		Dezibel,
        Lumen
    };

    /// <summary>
    /// The active form; character is the main human, any other value means a bot is active and
    /// movement keys drive the bot form instead.
    /// </summary>
    public static playerMovement.playerType currPlayer;
    public static playerMovement.MainCharacter currMainChracter;
 
	/// <summary>
	/// Each switchEntered flag is set in OnTriggerEnter for one switch tag and cleared in
	/// OnTriggerExit; actionButton checks them in a fixed order and acts on the first one set.
	/// </summary>
	private bool switchEnteredMP = false;
	private bool switchEnteredRP = false;
	private bool switchEnteredJP = false;
	private bool switchEnteredLA = false;
	private bool switchEnteredTerminal = false;
	private bool TerminalEntered = false;
	
	/// <summary>
	/// Highest checkpoint number reached when checkpoints must be taken in order; OnEnable resets
	/// it to 0.
	/// </summary>
	private int lastCheckPoint = -1;
	private float offsetX;
	private float offsetY;
	private bool grounded;
	public static float inputHorizontal;
	/// <summary>
	/// Becomes true only after MainCharacterSet has chosen Max or Lily; FixedUpdate and jump skip
	/// their work while it is false.
	/// </summary>
	private bool Playerdefine = false;
	private Vector3 startPos;
	/// <summary>
	/// Set when a jump starts and cleared by FixedUpdate on landing, so a second press mid-air is
	/// ignored.
	/// </summary>
	private bool isJump;
	/// <summary>
	/// The trigger collider of the switch or terminal currently touched; actionButton reaches the
	/// controlled object through its parent's parent.
	/// </summary>
	private Collider currCol;
    private LightArea CurrLightarea;
    private Transform playerTransform;
    /// <summary>
    /// Names of checkpoints touched when order is not enforced; the last entry is the respawn
    /// target.
    /// </summary>
    public List<string> CheckPointName = new List<string>();
    private Animator BotAnimator;
    private AnimatorStateInfo stateInfo;
    bool canAttack = true;
    bool canSorry = true;
    public bool isChekPointFollowSequence = false;
	/// <summary>
	/// Counts entries added to CheckPointName, so CheckPointName[CheckPointCounter - 1] is the most
	/// recent checkpoint.
	/// </summary>
	private static int CheckPointCounter;
	private GameObject lastCheckPointPos;
    /// <summary>
    /// Shared between CheckObstacle and BotHitEffect, which passes the stored hit to
    /// checkForObstacle.
    /// </summary>
    RaycastHit hit;
	void OnEnable()
	{
		// The world x seen at 45% of the screen width, at a depth of 14.88 in front of the camera;
		// LateUpdate subtracts it from the player x so the player stays at a fixed place in the
		// view.
		offsetX = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.45f , 0, 14.88f)).x;
        if (MainMenu.sc != MainMenu.SceneMode.LevelEditor)
        {
            // The vertical gap between camera and player, plus a margin (1.2 in play, 0.73 in the
            // level editor), is kept by LateUpdate as the player moves.
            offsetY = Camera.main.transform.position.y - transform.position.y + 1.2f;
        }
        else
        {
            offsetY = Camera.main.transform.position.y - transform.position.y + 0.73f;
        }
        
		// Resets every static and per-instance flag, because statics keep their values when the
		// scene or component is re-enabled.
		isGameOver = false;
		isGameWon = false;
		isSpawn = false;
		Playerdefine = false;
		isCollidingObstacle = false; 
		switchEnteredJP = false;
		switchEnteredLA = false;
		switchEnteredMP = false;
		switchEnteredTerminal = false;
		switchEnteredRP = false;
		TerminalEntered = false;
		isJump = false;
		inputHorizontal = 0;
		rigidbody.velocity = Vector3.zero;
		Application.targetFrameRate=60;
		// A value of 0 together with a CheckPointCounter of 0 makes ReSpawn use the start position
		// until a checkpoint is reached.
		lastCheckPoint=0;
		CheckPointCounter = 0;
		// Captured here and used by ReSpawn as the fallback position and as the fixed z for every
		// respawn.
		startPos = transform.position;
		currPlayer = playerType.character;
		CheckPointName.Clear();
        Debug.Log("CheckPointName cleared");
	}

    /// <summary>
    /// The chosen character's model is child 0 (Max) or child 1 (Lily); the object named "Bot" is
    /// parented under it so the bot follows and turns with that model.
    /// </summary>
    public void MainCharacterSet()
    {
		if (currMainChracter == MainCharacter.Max)
        {
            Max.SetActive(true);
            Lily.SetActive(false);
            animator = Max.GetComponent<Animator>();
            playerTransform = transform.GetChild(0);
            GameObject.Find("Bot").transform.parent = transform.GetChild(0).transform;
            Playerdefine = true;
        }
		if (currMainChracter == MainCharacter.Lily)
        {
            Lily.SetActive(true);
            Max.SetActive(false);
            animator = Lily.GetComponent<Animator>();
            playerTransform = transform.GetChild(1);
            GameObject.Find("Bot").transform.parent = transform.GetChild(1).transform;
            Playerdefine = true;
        }
    }

    /// <summary>
    /// Moves the Bot back under the root, hides the main model and all bot forms, and clears
    /// Playerdefine so movement stops until MainCharacterSet runs again.
    /// </summary>
    public void MainChracterReset()
    {
        GameObject.Find("Bot").transform.parent = transform;

		if (currMainChracter == MainCharacter.Max)
        {
			Max.SetActive (false);
        }
		if (currMainChracter == MainCharacter.Lily)
        {
            GameObject.Find("Bot").transform.parent = transform;
            Lily.SetActive(false);
        }

		for(int i =0 ; i <BotCharacter.Length;i++)
			BotCharacter[i].SetActive(false);
		
        Playerdefine = false;
    }

 	private void Update()
	{
        if (isGameOver)
        {
			return;
        }

        // Space jumps only in human form; bot forms do not jump from the keyboard here.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (currPlayer == playerType.character)
            {
                jump();
            }
        }

        // Releasing X performs the context action and returns early, so the animation checks below
        // are skipped for that frame.
        if (Input.GetKeyUp(KeyCode.X))
        {
            actionButton();
            return;
        }

        // BotAnimator is filled by CharaterChangeWait after a form change; until then stateInfo
        // keeps its previous value.
        if (BotAnimator)
         {
		    stateInfo = BotAnimator.GetCurrentAnimatorStateInfo(0);
         }

		if (stateInfo.IsName("hit"))
        {
            // normalizedTime % 1 is the position within the current loop of the clip; the effect
            // fires once at 70% and is re-armed only after the next loop passes below 50%, e.g.
            // 0.72 fires and sets canAttack false, and a later 0.1 sets it true again.
            if (stateInfo.normalizedTime % 1 >= 0.7f && canAttack)
			{
				canAttack = false;
				BotHitEffect ();
			}
            else if (stateInfo.normalizedTime % 1 < 0.5f && !canAttack)
			{
				canAttack = true;
			}
			
		}

        // Same one-shot-per-loop scheme as the hit animation, guarded by canSorry.
        if (stateInfo.IsName("sorry"))
        {
            if (stateInfo.normalizedTime % 1 >= 0.7f && canSorry)
			{
				canSorry = false;
				SorryEffect ();
			}
            else if (stateInfo.normalizedTime % 1 < 0.5f && !canSorry)
			{
				canSorry = true;
			}
			
		}
	}


	private void LateUpdate()
	{
		if (isGameOver || MiniGameUI1.MiniGameEnble)
			return;
        	// The camera x trails the player by offsetX, and y keeps offsetY above the player but
        	// not below 0; z is unchanged.
        	Vector3 camPos = new Vector3(transform.position.x - offsetX, Mathf.Max(transform.position.y + offsetY, 0), Camera.main.transform.position.z);
			// Lerp moves the camera a fraction cameraFollowSpeed of the remaining distance each
			// frame, and y is clamped to 1.3–40, so the camera never goes above or below those
			// heights.
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, new Vector3(camPos.x, Mathf.Clamp(camPos.y,1.3f,40f), camPos.z), cameraFollowSpeed);
        
	}

	/// <summary>
	/// Started by WaitForGameStart after a fall, so the player reappears about 2.1 seconds after
	/// dying.
	/// </summary>
	IEnumerator ReSpawn()
	{
		yield return new WaitForSeconds (0.1f);
		print ("isChekPointFollowSequence " + isChekPointFollowSequence);

		// In sequence mode the target is "CheckPoint_0" followed by lastCheckPoint; otherwise it
		// is the last name in CheckPointName. With no checkpoint reached, the else branch places
		// the player 2 units above the start position.
		if(isChekPointFollowSequence?(lastCheckPoint>0):(CheckPointCounter>0))
		{
			if (isChekPointFollowSequence) {
				lastCheckPointPos = GameObject.Find ("Platforms").transform.FindChild ("CheckPoint_0" + lastCheckPoint).gameObject;
				
			} else {
				lastCheckPointPos = GameObject.Find ("Platforms").transform.FindChild (CheckPointName [CheckPointCounter - 1]).gameObject;
			}
			if(lastCheckPointPos)
			{
				SoundManager.soundManagerObject.PlayBackgroundSound();
                playerTransform.eulerAngles = new Vector3(0, 90, 0);
                animator.SetTrigger("Spawn");
                print("Respawn");
                // The player is put 1 unit above the checkpoint but keeps the z of the start
                // position, so the player stays in the level's play plane.
                transform.position = new Vector3(lastCheckPointPos.transform.position.x ,lastCheckPointPos.transform.position.y + 1, startPos.z);
                isGameOver = false;
                isGameWon = false;
                GameObject.Find("UIManager").GetComponent<UIManager>().GameOverPopup(false);
                GameObject.Find("UIManager").GetComponent<UIManager>().GameWinPopup(false);
            }
		}
		else
		{
			SoundManager.soundManagerObject.PlayBackgroundSound();
            playerTransform.eulerAngles = new Vector3(0, 90, 0);
            transform.position = new Vector3(startPos.x ,startPos.y+2, startPos.z);
            isGameOver = false;
            isGameWon = false;
            GameObject.Find("UIManager").GetComponent<UIManager>().GameOverPopup(false);
            GameObject.Find("UIManager").GetComponent<UIManager>().GameWinPopup(false);
        }
	}

	public void actionButton()
	{
		// Any object tagged "Bot" in the scene means a bot form is active, so the action becomes
		// an attack: a Hit if CheckObstacle finds a destroyable target ahead, else a Sorry.
		if (GameObject.FindGameObjectWithTag ("Bot") != null) {
            if (CheckObstacle())
            {
				HitEffect ();
			}
            else
            {
				SorryEffect ();
			}
		} else {
			if (currPlayer == playerType.character)
            {
				// A switch acts only if its Switch component is not already animating; the switch
				// animates at once and the controlled object starts 0.28 seconds later in the
				// coroutine.
				if (switchEnteredMP && currCol && !currCol.transform.GetComponent<Switch> ().isAnimationRunning) {
                    currCol.transform.GetComponent<Switch>().animateSwitch(false, -1);
                    StartCoroutine(PlatformMoveStart(currCol.gameObject.transform.parent.transform.parent.gameObject));
				} else if (switchEnteredRP && currCol && !currCol.transform.GetComponent<Switch> ().isAnimationRunning) {
                    currCol.transform.GetComponent<Switch>().animateSwitch(false, -1);
                    StartCoroutine(PlatformRotationStart(currCol.gameObject.transform.parent.transform.parent.gameObject));
				} else if (switchEnteredJP && currCol && !currCol.transform.GetComponent<Switch> ().isAnimationRunning) {
                    currCol.transform.GetComponent<Switch>().animateSwitch(false, -1);
                    StartCoroutine(PlatformJumpStart(currCol.gameObject.transform.parent.transform.parent.gameObject));
				} else if (switchEnteredLA && currCol && !currCol.transform.GetComponent<Switch> ().isAnimationRunning) {
                    currCol.transform.GetComponent<Switch>().animateSwitch(false, -1);
                    StartCoroutine(LightAreaStart(currCol.gameObject.transform.parent.transform.parent.gameObject));
				} else if (switchEnteredTerminal && currCol && !currCol.transform.GetComponent<Switch> ().isAnimationRunning) {
                    currCol.transform.GetComponent<Switch>().animateSwitch(false, -1);
                    StartCoroutine(TerminalStart(currCol.gameObject.transform.parent.transform.parent.gameObject));
				} else if (TerminalEntered && currCol) {
					currCol.transform.GetComponent<Terminal>().TerminalEnter();
				}
			} else {
				// Without a Bot-tagged object, a non-human form standing at a switch gets the
				// Sorry reaction and the switch is not used.
				if (switchEnteredMP || switchEnteredRP || switchEnteredJP || switchEnteredLA || switchEnteredTerminal) {
					if (currCol) {
						SorryEffect ();
					}
				}
                
			}
		}
	}

    private void HitEffect()
    {
        // Skipped while the hit animation already plays, so repeated presses do not restart it.
        if (!stateInfo.IsName("hit"))
        {
            BotAnimator.SetTrigger("Hit");
            // Kelvin's hand flame is shown with the hit and hidden again by KelvinAnim after 1.2
            // seconds.
            if (GameObject.Find("Bot_Kelvin") != null)
            {
                KelvinHandFlame.SetActive(true);
                StartCoroutine(KelvinAnim());
            }
        }
        
    }

    private void SorryEffect()
    {
        if (!stateInfo.IsName("sorry"))
        {
            BotAnimator.SetTrigger("Sorry");
            SoundManager.soundManagerObject.PlayDestructionDenied();
        }
    }

	/// <summary>
	/// The four platform and terminal starters share one pattern: wait 0.28 seconds, then switch on
	/// the first matching component found under the given object; none found means nothing happens.
	/// </summary>
	IEnumerator PlatformMoveStart(GameObject MovingPlatform)
	{
        SoundManager.soundManagerObject.playSwitch();
		yield return new WaitForSeconds (0.28f);
		movingPlatform[] allChildren = MovingPlatform.transform.GetComponentsInChildren<movingPlatform>();
		if (allChildren.Length > 0)
			allChildren [0].swithOn ();
	}

	IEnumerator PlatformRotationStart(GameObject RotatingPlatrom)
	{
        SoundManager.soundManagerObject.playSwitch();
		yield return new WaitForSeconds (0.28f);
		rotatingPlatform[] allChildren = RotatingPlatrom.transform.GetComponentsInChildren<rotatingPlatform>();
		if (allChildren.Length > 0)
			allChildren [0].swithOn ();
	}

	IEnumerator PlatformJumpStart(GameObject JumpPlatrom)
	{
        SoundManager.soundManagerObject.playSwitch();
		yield return new WaitForSeconds (0.28f);
		jumpPad[] allChildren = JumpPlatrom.transform.GetComponentsInChildren<jumpPad>();
		if (allChildren.Length > 0)
			allChildren [0].swithOn ();
	}

	IEnumerator LightAreaStart(GameObject LightAreaObj)
	{
		yield return new WaitForSeconds (0.28f);
		LightArea[] allChildren = LightAreaObj.transform.GetComponentsInChildren<LightArea>();
		if (allChildren.Length > 0)
			allChildren [0].SwitchOn (false, -1);
	}

	IEnumerator TerminalStart(GameObject TerminalObj)
	{
		yield return new WaitForSeconds (0.28f);
		Terminal[] allChildren = TerminalObj.transform.GetComponentsInChildren<Terminal>();
		if (allChildren.Length > 0)
			allChildren [0].SwitchOn ();
	}

	IEnumerator KelvinAnim()
	{
		yield return new WaitForSeconds(1.2f);
		KelvinHandFlame.SetActive(false);
	}

    private bool CheckObstacle()
    {
		bool isDestroyable = false;
       
        // eulerAngles.y always reads back in the 0–360 range, so the -90 set in FixedUpdate
        // appears as 270; 90–269 casts to the right, 270 and above casts to the left, and below 90
        // casts nothing, leaving hit as it was.
        if (playerTransform.eulerAngles.y >= 90 && playerTransform.eulerAngles.y <= 269)
        {
			// The reach is half the collider width plus 1.5 units, measured from the player
			// centre.
			Physics.Raycast(transform.position, Vector3.right, out hit, collider.bounds.extents.x + 1.5f);
        }
        else if (playerTransform.eulerAngles.y >= 270)
        {
            Physics.Raycast(transform.position, -Vector3.right, out hit, collider.bounds.extents.x + 1.5f);
        }

        // Each form asks LevelManager for its destroy power given its rank for the current level
        // and the hit object's tag; any result other than -3 counts as destroyable.
        if (hit.collider != null && currPlayer == playerType.Newton && LevelManager.LevelManagerObject.NewtwonDestroyPower(LevelManager.LevelManagerObject.NewtonRank((int)LevelManager.levels),hit.transform.tag.ToString()) != -3)
        {
            isDestroyable = true;
        }
        else if (hit.collider != null && currPlayer == playerType.Kelvin && LevelManager.LevelManagerObject.KelvinDestroyPower(LevelManager.LevelManagerObject.KelvinRank((int)LevelManager.levels), hit.transform.tag.ToString()) != -3)
        {
            isDestroyable = true;
        }
        else if (hit.collider != null && currPlayer == playerType.Lumen && LevelManager.LevelManagerObject.LumanDestroyPower(LevelManager.LevelManagerObject.LumanRank((int)LevelManager.levels), hit.transform.tag.ToString()) != -3)
        {
            isDestroyable = true;
        }
        else if (hit.collider != null && currPlayer == playerType.Dezibel && LevelManager.LevelManagerObject.DezibleDestroyPower(LevelManager.LevelManagerObject.DezibleRank((int)LevelManager.levels), hit.transform.tag.ToString()) != -3)
        {
            isDestroyable = true;
        }

		return isDestroyable;
    }

    /// <summary>
    /// Called from Update when the hit animation passes 70%, so the obstacle is damaged at the
    /// swing's impact point rather than when the key is pressed.
    /// </summary>
    private void BotHitEffect()
    {
        if (GameObject.FindGameObjectWithTag("Bot") != null)
        {
            if (CheckObstacle())
            {
                // The hit stored by CheckObstacle is passed on, so the same object tested for
                // destroyability is the one attacked.
                checkForObstacle(hit);
            }
            else if (currPlayer == playerType.Newton)
            {
                Debug.Log("NewtonAnim");
                SoundManager.soundManagerObject.playNewtonHitNothing();
            }
        }
    }
    /// <summary>
    /// Checks the type of bot and destroys the object if possible 
    /// </summary>
    private void checkForObstacle(RaycastHit hit)
    {
        Debug.Log("CheckFor Obstcle");
        if (currPlayer == playerType.Kelvin)
        {
            // The value passed to BotAttack is the same destroy power that CheckObstacle compared
            // against -3.
            hit.collider.GetComponent<obstacle>().BotAttack(LevelManager.LevelManagerObject.KelvinDestroyPower(LevelManager.LevelManagerObject.KelvinRank((int)LevelManager.levels), hit.transform.tag.ToString()));
        }
        else if (currPlayer == playerType.Newton)
        {
            hit.collider.GetComponent<obstacle>().BotAttack(LevelManager.LevelManagerObject.NewtwonDestroyPower(LevelManager.LevelManagerObject.NewtonRank((int)LevelManager.levels), hit.transform.tag.ToString()));
        }
        else if (currPlayer == playerType.Dezibel)
        {
			hit.collider.GetComponent<obstacle>().BotAttack(LevelManager.LevelManagerObject.DezibleDestroyPower(LevelManager.LevelManagerObject.DezibleRank((int)LevelManager.levels), hit.transform.tag.ToString()));
        }
        else if (currPlayer == playerType.Lumen)
        {
			hit.collider.GetComponent<obstacle>().BotAttack(LevelManager.LevelManagerObject.LumanDestroyPower(LevelManager.LevelManagerObject.LumanRank((int)LevelManager.levels), hit.transform.tag.ToString()));
        }
    }
    

	
	/// <summary>
	/// The particle and sound play at once; the model swap waits 0.4 seconds in CharaterChangeWait.
	/// </summary>
	public void ChnageCharacter()
	{
        ParticalManager.ParticalManagerObject.ChangeBotInstance();
        SoundManager.soundManagerObject.playCharacterChange();
		StartCoroutine (CharaterChangeWait());
	}

	/// <summary>
	/// Every branch first hides all bot forms and then shows one; BotCharacter must hold Kelvin,
	/// Dezibel, Lumen and Newton at indices 0–3 in that order.
	/// </summary>
	IEnumerator CharaterChangeWait()
	{
		yield return new WaitForSeconds (0.4f);
		if (currPlayer == playerType.Kelvin) {
			botcharacter(false);
			MainCharacterChnage(false);
			BotCharacterChange (0, true);
			if(CurrLightarea)
			{
				CurrLightarea.LightareaSwitchSet(false);
			}
		} else if (currPlayer == playerType.Dezibel) {
			botcharacter(false);
			MainCharacterChnage(false);
			BotCharacterChange (1,true);
			if(CurrLightarea)
			{
				CurrLightarea.LightareaSwitchSet(false);
			}
		} else if (currPlayer == playerType.Lumen) {
			botcharacter(false);
			MainCharacterChnage(false);
			BotCharacterChange (2,true);
			// Only Lumen turns on the light area the player is standing in; every other form turns
			// it off.
			if(CurrLightarea)
			{
				CurrLightarea.LightareaSwitchSet(true);
			}
		} else if (currPlayer == playerType.Newton) {
			botcharacter(false);
			MainCharacterChnage(false);
			BotCharacterChange (3,true);
			if(CurrLightarea)
			{
				CurrLightarea.LightareaSwitchSet(false);
			}
		} else {
			botcharacter(false);
            // The human form shows the main character models again and no bot form is shown.
            MainCharacterChnage(true);
			if(CurrLightarea)
			{
				CurrLightarea.LightareaSwitchSet(false);
			}
		}
		// The animator of the newly active bot is looked up after the swap, so Update reads the
		// hit and sorry states of the right bot.
		if (GameObject.FindWithTag ("Bot") != null) {
			BotAnimator = GameObject.FindWithTag ("Bot").GetComponent<Animator> ();
		}
	}

	private void BotCharacterChange(int no, bool Change)
	{
		BotCharacter [no].SetActive(Change);
	}

	private void botcharacter(bool change)
	{
		for(int i =0 ; i <BotCharacter.Length;i++)
			BotCharacter[i].SetActive(change);
	}

	private void MainCharacterChnage(bool change)
	{
		if (currMainChracter == MainCharacter.Max) {
			for(int i =0 ; i <MaxCharacter.Length;i++)
				MaxCharacter[i].SetActive(change);
		}
		if (currMainChracter == MainCharacter.Lily) {
			for(int i =0 ; i <LilyCharacter.Length;i++)
				LilyCharacter[i].SetActive(change);
		} 
	}

	private bool isAnyKeyDown()
	{	
		if (Input.touchCount > 0)
			return true;
		return false;	
	}
 
    void FixedUpdate()
    {
        if (Playerdefine)
        {
            if (isGameOver)
                return;

            grounded = IsGrounded();

			// A jump ends only when the player is grounded and the animator's isJump bool is
			// false, which keeps the flag from clearing on the first frame of take-off; the
			// landing dust is spawned here.
			if (isJump && grounded && !animator.GetBool("isJump"))
            {
                isJump = false;
                JumpParticals();
            }

            animator.SetBool("isGrounded", grounded && !isCollidingObstacle);

            movePlayer(inputHorizontal);

			animator.SetFloat("speed", Mathf.Abs(inputHorizontal));
			
			// The model faces +90 degrees when moving right and -90 when moving left; with no
			// input it keeps its last facing.
			if (inputHorizontal > 0 && playerTransform.eulerAngles.y != 90)
            {
				playerTransform.eulerAngles = new Vector3(playerTransform.eulerAngles.x, 90, playerTransform.eulerAngles.z);    
			}
			else if (inputHorizontal < 0 && transform.GetChild(0).eulerAngles.y != -90)
            {
				playerTransform.eulerAngles = new Vector3(playerTransform.eulerAngles.x, -90, playerTransform.eulerAngles.z);   
			}
   
			// While moving, the bot's parent gets a tilt of 11 degrees on z; at rest the tilt is
			// 0.
			if ((currPlayer!=playerType.character) && GameObject.FindGameObjectWithTag("Bot")!=null)
            {
				if(inputHorizontal !=0)
					GameObject.FindGameObjectWithTag("Bot").transform.parent.eulerAngles = new Vector3(playerTransform.eulerAngles.x, playerTransform.eulerAngles.y+90, 11);
				else
                    GameObject.FindGameObjectWithTag("Bot").transform.parent.eulerAngles = new Vector3(playerTransform.eulerAngles.x, playerTransform.eulerAngles.y + 90, 0);
			}
        }
    }
	private void movePlayer(float input)
	{
		// Zeroing the input during a mini game stops the player while still letting gravity act.
		if (MiniGameUI1.MiniGameEnble)
			input = 0;

		// A VelocityChange force equal to the difference sets the x speed to input * walkSpeed
		// exactly and leaves y and z alone; e.g. walkSpeed 5, input 1 and current x speed 2 adds
		// 3.
		Vector3 velocity = new Vector3(input * walkSpeed, rigidbody.velocity.y, rigidbody.velocity.z);
		
		rigidbody.AddForce(velocity - rigidbody.velocity, ForceMode.VelocityChange);
	}

	public void jump()
	{
		// A press during a jump in progress is ignored until FixedUpdate clears isJump on landing.
		if (isJump)
			return;

		if (Playerdefine) {
						print ("it is player");
						// Navigation in the UI is turned off before the ground check, so it
						// happens even if the jump does not take place.
						GameObject.Find ("UIManager").GetComponent<UIManager> ().navigationoff ();
						grounded = IsGrounded ();
						Debug.Log (" Jump check==>" + grounded);
						if (grounded) {
								if (MiniGameUI1.MiniGameEnble)
										return;

								animator.SetTrigger ("isJump");
								// jumpSpeed is scaled by 10, so jumpSpeed 1.5 gives an upward
								// speed of 15.
								Vector3 jumpVelocity = Vector3.up * jumpSpeed * 10;
								if (transform.parent != null && transform.parent.tag == "movingPlatform" && transform.parent.GetComponent<movingPlatform> ().movementAxis == movingPlatform.moveAxis.yAxis) {
								}

                            if (currPlayer == playerType.character)
                                {
										rigidbody.velocity = new Vector3 (rigidbody.velocity.x, (Input.GetKey(KeyCode.Space))?0:0, rigidbody.velocity.z);
										// The vertical speed is replaced rather than added to, so
										// a jump has the same height whatever the current fall
										// speed.
										rigidbody.velocity = new Vector3 (rigidbody.velocity.x, jumpVelocity.y, rigidbody.velocity.z);
                            if (currPlayer == playerType.character)
                            {
                                SoundManager.soundManagerObject.playJump();
                            }
                            else
                            {
                                SoundManager.soundManagerObject.playJumpBot();
                            }
                            isJump = true;
                                }
                        }
		} else
						print ("Its Boat");
	}

    private void JumpParticals()
    {
        ParticalManager.ParticalManagerObject.JumpLandingInstance(playerTransform.transform.position);
    }

	/// <summary>
	/// Holds the game-over state for 2 seconds, then clears isSpawn and starts ReSpawn.
	/// </summary>
	IEnumerator WaitForGameStart()
	{
		yield return new WaitForSeconds (2f);
		isSpawn = false;
		StartCoroutine (ReSpawn ());
	}

	void OnCollisionEnter (Collision col)
    {

		// Falling onto the fall plane ends the run: background sound pauses, movement and input
		// stop, the game-over popup shows, and a respawn is scheduled.
		if (col.collider.tag == "fallPlane") { 
			SoundManager.soundManagerObject.PauseBackgroundSound();
			SoundManager.soundManagerObject.FallDown();
			isGameOver = true;
			isSpawn = true;
			rigidbody.velocity = Vector3.zero;
			stopPlayer ();
			GameObject.Find ("UIManager").GetComponent<UIManager> ().GameOverPopup (true);
			StartCoroutine (WaitForGameStart());
		}
        else if (col.transform.tag == "movingPlatform" && transform.parent == null)
        {
            transform.parent = col.transform;
			playerTransform.localScale = new Vector3(playerTransform.localScale.x, playerTransform.localScale.y, playerTransform.localScale.z );
            Debug.Log("Enter==>" + playerTransform.localScale);
			rigidbody.velocity = Vector3.zero;
        }
        else if (col.transform.tag == "endPoint")
        {
			// The player y plus 2.5 is compared with the exit portal's y; e.g. player at 10 and
			// portal at 14 gives 1.5, which is under 5, so the win flow starts; otherwise the
			// player only stops.
			float heightDiffToPortal = Mathf.Abs(transform.position.y + 2.5f - GameObject.FindGameObjectWithTag ("LevelExitPortal").transform.position.y);
			print("heightDiffToPortal " +heightDiffToPortal);
			
            rigidbody.velocity = Vector3.zero;
            stopPlayer();
			if(heightDiffToPortal<5f)
			{
				Debug.Log("Game Winnnn");
				GameWin(col.transform.gameObject);
			}

        }
    }

 
    /// <summary>
    /// In every mode, the win flow only proceeds once the mini game is done. Otherwise the editor
    /// or level browser opens its mini-game status UI, and single player does nothing.
    /// </summary>
    private void GameWin(  GameObject g)
    {
        // Only the single-player branch sets isGameWon and isGameOver and disables the end point's
        // MeshCollider, so that branch cannot run twice from the same end point.
        if(MainMenu.sc == MainMenu.SceneMode.LevelEditor)
        {
            if (MiniGameUI1.MiniGameDone)
            {
                GameObject.Find("UIManager").GetComponent<UIManager>().Characterout();
                // The coroutine is started by its name as a string, so renaming
                // GameWinSinglePlayer would break this call without a compile error.
                StartCoroutine("GameWinSinglePlayer");
                return;
            }
            GameObject.Find("LevelEditorManager").GetComponent<LevelEditorUI>().MiniGameStatusUIOpen();
            return;
           
        }
        else  if (MainMenu.sc == MainMenu.SceneMode.SinglePlayer) { 
        
                 Debug.Log("MiniGame Status==>" + MiniGameUI1.MiniGameDone);
                    if (MiniGameUI1.MiniGameDone)
                    {
                        isGameWon = true;
                        isGameOver = true;
                       GameObject.Find("UIManager").GetComponent<UIManager>().Characterout();
                        SoundManager.soundManagerObject.StopSound(true);
                        g.transform.GetComponent<MeshCollider>().enabled = false;
                        StartCoroutine("GameWinSinglePlayer");
                    }
           return;
        }
        else if (MainMenu.sc == MainMenu.SceneMode.LevelBrowser) {

            if (MiniGameUI1.MiniGameDone) {

                GameObject.Find("UIManager").GetComponent<UIManager>().Characterout();
                SoundManager.soundManagerObject.StopSound(true);
                StartCoroutine("GameWinSinglePlayer");
            } else {
                GameObject.Find("LevelLoadUI").GetComponent<LevelLoadUI>().MiniGameStatusPopupOpen();
            }
            return;
        }
    }

    /// <summary>
    /// After a 1.2 second pause the mode-specific UI opens; on Level35, or while loading into it,
    /// the win popup waits until the level's movie coroutine has finished.
    /// </summary>
    IEnumerator GameWinSinglePlayer()
    {
        yield return new WaitForSeconds(1.2f);
        if (MainMenu.sc == MainMenu.SceneMode.LevelEditor)
        {
            GameObject.Find("LevelEditorManager").GetComponent<LevelEditorUI>().LevelUploadPopupOpen();
            SoundManager.soundManagerObject.LevelEndWin();
        }
        else if (MainMenu.sc == MainMenu.SceneMode.LevelBrowser)
        { 
            GameObject.Find("LevelLoadUI").GetComponent<LevelLoadUI>().ActiveRatingObject();
        }

        yield return new WaitForSeconds(0.1f);

        if (Application.loadedLevelName == "Level35" || (Application.loadedLevelName == "Loading" && SceneLoading.LoadLevelName == "Level35"))
        {
            yield return StartCoroutine(GameObject.Find("Level3_5").GetComponent<Level3_5>().Movieplay());
            GameObject.Find("UIManager").GetComponent<UIManager>().GameWinPopup(true);
        }
        else
        {
            GameObject.Find("UIManager").GetComponent<UIManager>().GameWinPopup(true);
        }
        SoundManager.soundManagerObject.LevelEndWin();
    }

	/// <summary>
	/// Used on death and at the end point so the run animation stops together with the input.
	/// </summary>
	void stopPlayer()
	{
		inputHorizontal = 0;
		animator.SetFloat ("speed",0);
	}
	
	/// <summary>
	/// Leaving a moving platform removes the parent so the player stops being carried; the root
	/// rotation is reset to zero on every collision exit.
	/// </summary>
	void OnCollisionExit (Collision col)
    {
        if (col.transform.tag == "movingPlatform")
        {
            if (transform.parent != null)
            {
                playerTransform.localScale = new Vector3(playerTransform.localScale.x, playerTransform.localScale.y, playerTransform.localScale.z);
                transform.parent = null;
                
            }
        }
        transform.eulerAngles = Vector3.zero;
    }

	/// <summary>
	/// Returns false when the name is already in CheckPointName, true otherwise, including when the
	/// list is empty.
	/// </summary>
	bool isValidCheckPoint(string chkname)
	{
		for (int i = 0; i < CheckPointName.Count; i++) {

			if(chkname==CheckPointName[i]){
				return false;
			}
		}
		return true;
	}
	void OnTriggerEnter(Collider col)
    {
		// The same fall handling as in OnCollisionEnter, for fall planes set up as triggers.
		if (col.collider.tag == "fallPlane")
        {
			SoundManager.soundManagerObject.PauseBackgroundSound();
			SoundManager.soundManagerObject.FallDown();
			isGameOver = true;
			isSpawn = true;
			rigidbody.velocity = Vector3.zero;
			stopPlayer ();
			GameObject.Find ("UIManager").GetComponent<UIManager> ().GameOverPopup (true);
			StartCoroutine (WaitForGameStart());
		}


		// Collectibles and terminals react only to the human form.
		if (currPlayer == playerType.character)
        {
            if (col.name.Contains("CodeMonsters"))
            {
                ParticalManager.ParticalManagerObject.CollectCMInstance(col.transform.position);

                ObjectManager CM = col.GetComponent<ObjectManager>();
                if (CM)
                {
                    // The collected type is added to a static list, and the UI count is refreshed
                    // from it.
                    CodeMonsterManager.CodeMonsterTypeList.Add(CM.currcodemonster);
                }

				GameObject.Find("UIManager").GetComponent<UIManager>().CodeMonsterCount();

                // Every renderer below the collectible is hidden rather than the object destroyed,
                // so the root stays in place while the handler runs.
                foreach (Transform t in col.GetComponentsInChildren<Transform>())
                {
                    if (t != col.transform)
                    {
                        if (t.transform.GetComponent<MeshRenderer>() != null)
                        {
                            t.transform.GetComponent<MeshRenderer>().enabled = false;
                        }
                        if (t.transform.GetComponent<SpriteRenderer>() != null)
                        {
                            t.transform.GetComponent<SpriteRenderer>().enabled = false;
                        }
                    }
                }

                if (CM.CodeMonsterCollecteHandler != null)
                    CM.CodeMonsterCollecteHandler();


                // Disabling the BoxCollider stops further enter and stay events, so each
                // collectible is counted once.
                col.GetComponent<BoxCollider>().enabled = false;
                SoundManager.soundManagerObject.CodeMonsterCollection();
            }
            if (col.name.Contains("Terminal"))
                {
                    currCol = col;
                    TerminalEntered = true;

                    foreach (Transform t in col.GetComponentsInChildren<Transform>())
                    {
                        if ((t != col.transform) && (t.transform.GetComponent<SpriteRenderer>() != null))
                        {
                            t.transform.GetComponent<SpriteRenderer>().enabled = false;
                        }
                    }

                    // After all child sprites of the terminal are hidden, only the one named
                    // "BHighlight" is shown again, marking the terminal as usable.
                    foreach (Transform t in col.GetComponentsInChildren<Transform>())
                    {
                        if (t.gameObject.name == "BHighlight" && t.transform.GetComponent<SpriteRenderer>() != null)
                        {
                            t.transform.GetComponent<SpriteRenderer>().enabled = true;
                        }
                    }
                }
            }
        if (col.tag == "CheckPoint")
        {
			// Checkpoint names are "CheckPoint_0" followed by the number, so characters from index
			// 12 onward are parsed, e.g. "CheckPoint_03" gives 3.
			int CHkid = int.Parse (col.name.Substring (12));
			if(isChekPointFollowSequence)
				{
					// In sequence mode, the same or a higher number is accepted and becomes the
					// respawn point; a lower number is ignored.
					if(lastCheckPoint<=CHkid)
					{
						lastCheckPoint = CHkid;
                        Debug.Log("Last checkpoint==>" + lastCheckPoint);
                        col.gameObject.GetComponent<CheckPoint>().CheckPointEnter(col.gameObject);
					}
					else
							print ("old check point");
				}
				else
				{
				// Both branches add the name and increment the counter, so the latest touched
				// checkpoint becomes the respawn target, but only a name not seen before calls
				// CheckPointEnter.
				if (isValidCheckPoint(col.name))
                    {
						Debug.Log ("New Checkpoint==> "+CheckPointCounter + " "+ col.name);
                        col.gameObject.GetComponent<CheckPoint>().CheckPointEnter(col.gameObject);
						CheckPointName.Add(col.name);
						CheckPointCounter+=1;
				}
				else
				{
					Debug.Log ("Already check point Added" );
					CheckPointName.Add(col.name);
					CheckPointCounter+=1;
				}	
			}
		}
        else if (col.tag == "Switch_Terminal")
        {
            switchEnteredTerminal = true;
            currCol = col;
        }
        else if (col.tag == "switch_MovingPlatform")
        {
            switchEnteredMP = true;
            currCol = col;
        }
        else if (col.tag == "switch_jumpPad")
        {
            switchEnteredJP = true;
            currCol = col;
        }
        else if (col.tag == "Switch_LightArea")
        {
            switchEnteredLA = true;
            currCol = col;
		}
		else if (col.tag == "switch_RotatingPlatform")
        {
			switchEnteredRP = true;
			currCol = col;
        }
        else if (col.transform.tag == "jumpPad")
        {
            // The vertical speed is zeroed before the push, so the pad gives the same height
            // whatever the fall speed.
            rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z);
			// Uses the default force mode, so the push of 18.8 * jumpPadForce is applied over one
			// physics step.
			rigidbody.AddForce (Vector3.up * 18.8f * jumpPadForce);
            col.transform.GetComponent<jumpPad>().startAnimation();
            animator.SetTrigger("isLongJump");
            SoundManager.soundManagerObject.playJumpPad();
        }
        else if (col.tag.Contains("Obstacle"))
        {
			isCollidingObstacle = true;
		}
        else if (col.transform.tag == "LevelExitPortal")
        {
			// The portal reacts only after the mini game is done.
			if(MiniGameUI1.MiniGameDone)
				{
					col.gameObject.GetComponent<CheckPoint>().LevelPortal(col.gameObject);
				}
		}
		else if (col.transform.tag == "LightArea")
		{
			// CurrLightarea is cleared right after; OnTriggerStay sets it again while the player
			// remains inside, so CharaterChangeWait can toggle the area on a form change.
			CurrLightarea = col.transform.GetComponent<LightArea> ();
			if (currPlayer == playerType.Lumen)
			{
				CurrLightarea.LightareaSwitchSet(true);
			}
			CurrLightarea = null;

		}

		if (col.transform.tag != string.Empty && col.transform.CompareTag("Dialogue"))
        {
			GameObject.Find("UIManager").GetComponent<UIManager>().DefaultDialogset(col.transform.gameObject.name);

			// Disabling the collider shows each dialogue trigger only once.
			col.transform.GetComponent<MeshCollider>().enabled = false;
		}
    }

	/// <summary>
	/// Repeats the collectible and terminal handling while inside a trigger, so an item touched in
	/// bot form is collected once the human form is active while still overlapping it.
	/// </summary>
	void OnTriggerStay(Collider col) {
		if (currPlayer == playerType.character) {
			if (col.name.Contains ("CodeMonsters")) {

				ObjectManager CM = col.GetComponent<ObjectManager> ();
				if (CM) {
					CodeMonsterManager.CodeMonsterTypeList.Add (CM.currcodemonster);
				}

				GameObject.Find("UIManager").GetComponent<UIManager>().CodeMonsterCount();

				foreach (Transform t in col.GetComponentsInChildren<Transform>()) {
					if (t != col.transform) {
						if (t.transform.GetComponent<MeshRenderer> () != null) {
							t.transform.GetComponent<MeshRenderer> ().enabled = false;
						}
						if (t.transform.GetComponent<SpriteRenderer> () != null) {
							t.transform.GetComponent<SpriteRenderer> ().enabled = false;
						}
					}
				}
				if (CM.CodeMonsterCollecteHandler != null)
					CM.CodeMonsterCollecteHandler ();

				col.GetComponent<BoxCollider> ().enabled = false;
				SoundManager.soundManagerObject.CodeMonsterCollection ();
				ParticalManager.ParticalManagerObject.CollectCMInstance (col.transform.position);
			}
			if (col.name.Contains ("Terminal")) {
				currCol = col;
				TerminalEntered = true;
			}
		}

		// Keeps CurrLightarea set on every physics step while inside a light area, for use by
		// CharaterChangeWait.
		if (col.transform.tag == "LightArea") {
			CurrLightarea = col.transform.GetComponent<LightArea> ();

		}
	}
	void OnTriggerExit(Collider col)
    {
		if (col.tag == "switch_MovingPlatform") {
						switchEnteredMP = false;
						currCol = null;
				} else if (col.tag == "switch_jumpPad") {
						switchEnteredJP = false;
						currCol = null;
				} else if (col.tag == "switch_RotatingPlatform") {
						switchEnteredRP = false;
						currCol = null;
				} else if (col.tag == "Switch_Terminal") {
						switchEnteredTerminal = false;
						currCol = null;
				} else if (col.tag.Contains ("Obstacle")) {
			isCollidingObstacle = false;
		} else if (col.tag == "Switch_LightArea") {
			switchEnteredLA = false;
			currCol = null;
		} else if (col.transform.tag == "LightArea") {
			// On leaving, Lumen turns the area off and the reference is cleared, so later form
			// changes no longer affect it.
			CurrLightarea = col.transform.GetComponent<LightArea> ();
			if (currPlayer == playerType.Lumen && CurrLightarea) {
				CurrLightarea.LightareaSwitchSet (false);
			} 
			CurrLightarea = null;
		} else if (col.name.Contains ("Terminal")) {
			currCol = null;
			TerminalEntered = false;			
		}
    }

    private bool IsGrounded()
    {

		// Anything within 0.3 units above the player counts as not grounded, which keeps a jump
		// from starting under a low ceiling.
		if (Physics.Raycast(transform.position,Vector3.up,0.3f))
        {
			return false;
		}
         RaycastHit hit;
        // Two downward rays of 0.3 units, from the left and right edges of the collider, find
        // ground; the right ray is cast only if the left one hits nothing, and a fall plane never
        // counts as ground.
        if (Physics.Raycast(transform.position - new Vector3(collider.bounds.extents.x, 0, 0), -Vector3.up, out hit, 0.3f))
        {
            return hit.collider.tag != "fallPlane";
        }
        else if (Physics.Raycast(transform.position + new Vector3(collider.bounds.extents.x, 0, 0), -Vector3.up, out hit, 0.3f))
        {
            return hit.collider.tag != "fallPlane";
        }
		
		return false;        
    }
}
