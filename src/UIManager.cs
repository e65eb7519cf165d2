/*
 * Runs a level's in-game UI. OnEnable either shows the character selection menu or applies the
 * saved choice, then runs CharacterSelectionMenu. That coroutine places the player, turns on its
 * movement and physics, counts the CodeMonsters and shows the gameplay HUD. Each frame, Update
 * turns hover state on the arrow buttons into playerMovement.inputHorizontal. It also watches the
 * Bluetooth controller and locks the touch buttons while one is connected. The rest of the class
 * runs a paged dialogue board, the pause and exit popup and scene loads, sharing state through
 * static fields on MainMenu, playerMovement and SceneLoading and through the PlayerPrefs keys
 * SelectedPlayer, LevelSet and Controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
public class UIManager : MonoBehaviour
{
	public Toggle playerMax,PlayerLily;
	public ToggleGroup players;
	public Text helpTextComponent,CodeMonsterText;
	private GameObject player;
	private bool leftArrowEntered = false;
	private bool rightArrowEntered = false;
	private bool leftArrowClicked = false;
	private bool rightArrowClicked = false;
	/// <summary>
	/// Set to 1.5 in OnEnable; Update adds it whole each frame while an arrow is hovered and uses
	/// speed*2 per second as the decay rate.
	/// </summary>
	private float speed;

	//Part of help text
	private int helpTextCurr=0;
	/// <summary>
	/// Lines of the current dialogue; helpTextCurr indexes into it and is kept within 0..Count-1 by
	/// the next and previous handlers.
	/// </summary>
	private List<Dialogue.Dialoginfo> helpdata;
	
	public GameObject pausemenu,gameplay,blackbg,ChracterSelection,ChracterAndSelection,ExitPopup,GameOver,GameWin ,InstructionBoard,StorymodeNextbtn;
	public GameObject CodeMonsterAllOrng;
	public GameObject[] PlayerLily_UI,PlayerMax_UI,PlayButtons;
	public Text NewtonRankText,KelvinRankText,LumanRankText,DezibleRankText;
	/// <summary>
	/// Double-click detection for character selection: clicks are counted during one timed window
	/// of mouseTimerLimit seconds that the first click opens.
	/// </summary>
	private int mouseClicks = 0;
    private bool mouseClicksStarted = false;
    private float mouseTimerLimit = 0.25f;
	private int CMCount =0,TotalCM=0;
	private bool ArduinoControllerStatus = false;
	private GameObject ArduinoControllerObj;
	public Image CharacterInimg;
	public Text PauseText,GameoverText,CharacterSelectiontxt;
	/// <summary>
	/// Set only by the Next button, so the Level11 intro movie plays when a choice is confirmed
	/// there and not when the coroutine starts from OnEnable.
	/// </summary>
	private bool ismovieplay = false;
	public GameObject LevelEndScreenUI;
	/// <summary>
	/// Root of the current act, set by SoundLoad from whichever Level tag it finds.
	/// </summary>
	private GameObject actobjdis;

	void Awake()
	{
		
	}

	void Start(){
	}
	/// <summary>
	/// Runs every time the component is enabled, so all arrow flags, speed and CodeMonster counters
	/// are reset here rather than in Start.
	/// </summary>
	void OnEnable(){
		UnityEngine.Input.multiTouchEnabled = true;
		ismovieplay = false;
		gameplay.SetActive(false);
		player = GameObject.FindGameObjectWithTag("Player");
		// Character selection is shown for the level editor, the level browser, a single-player run with
		// no saved choice, and Level11 whether loaded directly or through the Loading scene;
		// otherwise the saved choice is applied without showing the menu.
		if( MainMenu.sc == MainMenu.SceneMode.LevelEditor || MainMenu.sc == MainMenu.SceneMode.LevelBrowser || (MainMenu.sc == MainMenu.SceneMode.SinglePlayer && !PlayerPrefs.HasKey("SelectedPlayer")) || (Application.loadedLevelName=="Level11") || (Application.loadedLevelName == "Loading" && SceneLoading.LoadLevelName=="Level11"))
		{
			CharacterSelectiontxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_SelectCharacter");
			ChracterSelection.SetActive(true);
		}
		else if(PlayerPrefs.GetInt("LevelSet") == 16)
		{
			Debug.Log("LevelSet = 16");
			CharacterInimg.gameObject.SetActive(false);
			CharacterSelectiontxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_SelectCharacter");
			ChracterSelection.SetActive(true);
		}
		else
		{
			// Otherwise the saved SelectedPlayer is applied and gameplay starts without waiting
			// for a click.
			StartCoroutine("CharacterSelectionMenu");
		}

		leftArrowEntered = false;
		rightArrowEntered = false;
		speed = 1.5f;

		CMCount = 0 ;TotalCM = 0;
		// Applies whichever character toggle in the players group is already on, so currPlayer
		// matches the HUD.
		GetActive(players);

		// The controller object is optional; its status is cached so that Update can react only
		// when it changes.
		if(GameObject.Find("ArduinoController") != null){
			ArduinoControllerObj = GameObject.Find("ArduinoController");
			ArduinoControllerStatus = ArduinoControllerObj.GetComponent<ArduinoAdapterBluetoothLE>().ConnectedAndReceiving();
			CheckArduinoController(ArduinoControllerStatus);
		}

		// Each rank is read for the current level index, taken as an int from LevelManager.levels.
		NewtonRankText.text = LevelManager.LevelManagerObject.NewtonRank((int)LevelManager.levels).ToString();
		KelvinRankText.text = LevelManager.LevelManagerObject.KelvinRank((int)LevelManager.levels).ToString();
		LumanRankText.text = LevelManager.LevelManagerObject.LumanRank((int)LevelManager.levels).ToString();
		DezibleRankText.text = LevelManager.LevelManagerObject.DezibleRank((int)LevelManager.levels).ToString();
	}

	
	/// <summary>
	/// Fades the black overlay from its current alpha to 0 over 2 s, rebuilding the colour as black
	/// with the tweened alpha on each update, and deactivates it when done.
	/// </summary>
	void  CharacterIn()
	{
		CharacterInimg.gameObject.SetActive(true); 
		iTween.ValueTo(CharacterInimg.gameObject,iTween.Hash("from" , CharacterInimg.color.a, "to" , 0f,"delay" , 0,"time" , 2f, "EaseType",iTween.EaseType.easeInSine,"oncomplete","CharacterInComplete","oncompletetarget",this.gameObject,"onupdate",(System.Action<object>)((newVal)=>{CharacterInimg.color = new Color(0,0,0,(float)newVal);})));
	}
	void CharacterInComplete()
	{
		CharacterInimg.gameObject.SetActive(false);
	}
	/// <summary>
	/// Shows the board with the first line of the dialogue, in English when LANGUAGEID is 0 and
	/// German otherwise. It expects at least one line. With more than one line the Next button
	/// blinks; with a single line it is shown steady.
	/// </summary>
	public void DefaultDialogset(string Dialogid)
	{
		InstructionBoard.SetActive(true);
		helpdata = Dialogue.DialogDataDisplay(Dialogid);
		helpTextCurr = 0;
		helpTextComponent.text = (LanguageController.LANGUAGEID == 0)? helpdata[helpTextCurr].EN: helpdata[helpTextCurr].DE;
		RoleSet(helpdata[helpTextCurr].role);
		// Stopping by name first keeps repeated calls from stacking several blink loops.
		StopCoroutine("BlinkStoryButton");
		if(helpTextCurr!=helpdata.Count-1)
		{
			StartCoroutine("BlinkStoryButton");
		}
		else
		{
			StorymodeNextbtn.GetComponent<Image>().enabled = true;
		}
	}
	/// <summary>
	/// Example with 3 lines and helpTextCurr at 2: the index becomes 3, the board is hidden, and
	/// the clamp puts it back to 2 so the text lookup stays in range.
	/// </summary>
	public void helpTextNextClicked() {
		helpTextCurr ++;
		if(	helpTextCurr == helpdata.Count-1)
		{
			StopCoroutine("BlinkStoryButton");
			StorymodeNextbtn.GetComponent<Image>().enabled = true;
		}
		if(helpTextCurr >= helpdata.Count){
			InstructionBoard.SetActive(false);
		}
		helpTextCurr = Mathf.Clamp (helpTextCurr, 0,helpdata.Count-1);
		helpTextComponent.text = (LanguageController.LANGUAGEID == 0)? helpdata[helpTextCurr].EN: helpdata[helpTextCurr].DE;
		RoleSet(helpdata[helpTextCurr].role);
		SoundManager.soundManagerObject.Buttonclick();
    }
	/// <summary>
	/// Stepping back from the last line to Count-2 restarts the blinking that helpTextNextClicked
	/// stopped; a press on the first line returns before any text or sound update.
	/// </summary>
	public void helpTextPreviousClicked() {
		helpTextCurr --;
		if(helpTextCurr < 0){
			return;
		}
		if(	helpTextCurr == helpdata.Count-2)
		{
			StartCoroutine("BlinkStoryButton");
		}
		helpTextCurr = Mathf.Clamp (helpTextCurr, 0,helpdata.Count);
		helpTextComponent.text = (LanguageController.LANGUAGEID == 0)? helpdata[helpTextCurr].EN: helpdata[helpTextCurr].DE;
		RoleSet(helpdata[helpTextCurr].role);
		SoundManager.soundManagerObject.Buttonclick();
	}
	/// <summary>
	/// A connection writes Controller=1, which LevelSelect reads for level 21; a disconnect does
	/// not clear it. Buttons without a CanvasGroup are hidden while connected. Buttons with one
	/// stay visible at alpha 1 but ignore input, and their toggles get a white disabled colour so
	/// they do not look greyed out.
	/// </summary>
	public void CheckArduinoController(bool controllerstatus){
		if(controllerstatus){
			PlayerPrefs.SetInt("Controller",1);
			PlayerPrefs.Save();
		}
		for (int i = 0; i < PlayButtons.Length; i++)
		{
			if(!PlayButtons[i].GetComponent<CanvasGroup>())
			{
				PlayButtons[i].SetActive(!controllerstatus);
			}
			else
			{
				PlayButtons[i].GetComponent<CanvasGroup>().alpha = 1;
				PlayButtons[i].GetComponent<CanvasGroup>().blocksRaycasts = !controllerstatus;
				PlayButtons[i].GetComponent<CanvasGroup>().interactable = !controllerstatus;

				Toggle[]	Toggles=PlayButtons[i].GetComponentsInChildren<Toggle>();
				foreach (Toggle item in Toggles)
				{
					ColorBlock block = item.colors;
					block.disabledColor = Color.white; 
					item.colors = block;
				}
			}
		}
	}
   #region Private Functions
		/// <summary>
		/// Only index 1 of each UI array is switched, by a case-sensitive substring of the role;
		/// "lily" is checked before "max", and a role with neither leaves both unchanged.
		/// </summary>
		private void RoleSet(string Role){
			if(Role.Contains("lily"))
			{
				PlayerLily_UI[1].SetActive(true);
				PlayerMax_UI[1].SetActive(false);
			}
			else if(Role.Contains("max"))
			{
				PlayerLily_UI[1].SetActive(false);
				PlayerMax_UI[1].SetActive(true);
			}
		}
		/// <summary>
		/// After the frame ends, picks the background sounds from the first tag present, in the
		/// order Level1, Level2, Level3. It then enables layerManager on every ActDisable-tagged
		/// object under that act and the MeshRenderers of that object's descendants.
		/// </summary>
		IEnumerator SoundLoad(){
			yield return new WaitForEndOfFrame();
			if(GameObject.FindGameObjectWithTag("Level1") != null){
				SoundManager.soundManagerObject.playAct1BackGround();
				SoundManager.soundManagerObject.playForestBackGround();
				actobjdis = GameObject.FindGameObjectWithTag("Level1");
			}
			else if(GameObject.FindGameObjectWithTag("Level2") != null){
				SoundManager.soundManagerObject.playAct2BackGround();
				SoundManager.soundManagerObject.playSubrubBackGround();
				actobjdis = GameObject.FindGameObjectWithTag("Level2");
			}
			else if(GameObject.FindGameObjectWithTag("Level3") != null){
				SoundManager.soundManagerObject.playAct2BackGround();
				SoundManager.soundManagerObject.playCityBackGround();
				actobjdis = GameObject.FindGameObjectWithTag("Level3");
			}

			foreach (Transform child in actobjdis.transform.GetComponentsInChildren<Transform>())
			{
				if(child.tag == "ActDisable")
				{
					Debug.Log("disable");
					child.GetComponent<layerManager>().enabled = true;
					foreach (Transform child1 in child.transform.GetComponentsInChildren<Transform>())
					{
						// GetComponentsInChildren includes the object itself, so this check keeps
						// the ActDisable object's own renderer out of the loop.
						if(child1!=child.transform && child1.GetComponent<MeshRenderer>()!=null)
						child1.GetComponent<MeshRenderer>().enabled = true;
					}
				}
			}
		}
		

			#endregion
	#region Button Functionality

	/// <summary>
	/// Hovering over an arrow, not pressing it, is what moves the player: enter and exit set the
	/// flags that Update reads.
	/// </summary>
	public void leftArrowOnEnter() {
		leftArrowEntered = true;
	}

	public void leftArrowOnExit() {
		leftArrowEntered = false;
	}

	public void rightArrowOnEnter() {
		rightArrowEntered = true;
	}

	public void rightArrowOnExit() {
		rightArrowEntered = false;
	}

	public void leftArrowOnDown(){
		leftArrowClicked = true;
	}

	public void leftArrowOnUp(){
		leftArrowClicked = false;
	}

	public void rightArrowOnDown(){
		rightArrowClicked = true;
	}

	public void rightArrowOnUp(){
		rightArrowClicked = false;
	}

	/// <summary>
	/// Only the on-foot character type can jump; every other currPlayer value just logs.
	/// </summary>
	public void jumpButton() {
		Debug.Log("playerMovement.currPlayer = "+playerMovement.currPlayer);
		if(playerMovement.currPlayer == playerMovement.playerType.character){
			player.GetComponent<playerMovement>().jump();
		}
		else{
			Debug.Log("Boat Can Not Jump");
		}
	}

	public void actionButton() {
		player.GetComponent<playerMovement>().actionButton();
	}
	/// <summary>
	/// Keeps input in [-1,0] while left is hovered, [0,1] while right is hovered and [-1,1]
	/// otherwise. Example: right hovered from 0 gives 0+1.5 = 1.5, clamped to 1.
	/// </summary>
	private void autoClamp(){
		if(leftArrowEntered){
			playerMovement.inputHorizontal = Mathf.Clamp(playerMovement.inputHorizontal,-1f,0f);
		}
		else if(rightArrowEntered){
			playerMovement.inputHorizontal = Mathf.Clamp(playerMovement.inputHorizontal,0f,1f);
		}
		else{
			playerMovement.inputHorizontal = Mathf.Clamp(playerMovement.inputHorizontal,-1f,1f);
		}
	}
    #endregion

	/// <summary>
	/// While the game is over, won or a mini game is on, nothing runs, so inputHorizontal keeps its
	/// last value.
	/// </summary>
	void Update () {
		if(playerMovement.isGameOver || playerMovement.isGameWon || MiniGameUI1.MiniGameEnble)
			return;
		
		if(leftArrowEntered){
			// The step is not scaled by deltaTime. Example: from +1 with left hovered, 1-1.5 =
			// -0.5 is clamped to [-1,0] as -0.5; on the next frame -2 becomes -1.
			playerMovement.inputHorizontal -= speed;
		}
		else if(rightArrowEntered){
			playerMovement.inputHorizontal += speed;
		}
		else{
			// With no arrow hovered, input moves toward 0 at 3 units per second. At 60 fps
			// decValue is 0.05, so 1 reaches 0 in 20 frames. A value smaller than decValue snaps
			// to 0 instead of crossing zero.
			float decValue = Time.deltaTime*speed*2;
			if(playerMovement.inputHorizontal >0f){
				if(playerMovement.inputHorizontal > decValue){
					playerMovement.inputHorizontal -= decValue;
				}
				else{
					playerMovement.inputHorizontal = 0f;
				}
			}
			else if(playerMovement.inputHorizontal < 0f){
				if(playerMovement.inputHorizontal < -decValue){
					playerMovement.inputHorizontal += decValue;
				}
				else{
					playerMovement.inputHorizontal = 0f;
				}
			}
		}

		autoClamp();

		// Polls the controller every frame but reapplies the button state only when the connection
		// status changes.
		if(ArduinoControllerObj!=null && ArduinoControllerStatus != ArduinoControllerObj.GetComponent<ArduinoAdapterBluetoothLE>().ConnectedAndReceiving()){
			ArduinoControllerStatus = ArduinoControllerObj.GetComponent<ArduinoAdapterBluetoothLE>().ConnectedAndReceiving();
			CheckArduinoController(ArduinoControllerStatus);
		}
		
	}

	public void navigationoff(){
		EventSystem.current.SetSelectedGameObject(null,null);
	}

	/// <summary>
	/// Max or Lily maps to the generic character type; the other names map to their own types.
	/// </summary>
	public void GetActive(ToggleGroup t){
		IEnumerable<Toggle> activeToggles = t.ActiveToggles();
			foreach(Toggle obj in activeToggles){
				if(obj.name.Contains("Max") || obj.name.Contains("Lily")){
					PlayerMaxClicked();
				}else if(obj.name.Contains("Newton")){
					PlayerNewtonClicked();
				}else if(obj.name.Contains("Kelvin")){
					PlayerKelvinClicked();
				}else if(obj.name.Contains("Dezibel")){
					PlayerDezibelClicked();
				}else if(obj.name.Contains("Lumen")){
					PlayerLumenClicked();
				}
			}
	}

	public void GameOverPopup(bool Status)
	{
		GameOver.SetActive(Status);
	}
	public void GameWinPopup(bool Status)
	{
		// The win screen is optional; with no LevelEndScreenUI assigned nothing is shown.
		if(LevelEndScreenUI!=null)
		{
			LevelEndScreenUI.SetActive(Status);
		}
	}
	
	public void resetPlayers(){ 
		players.SetAllTogglesOff();
		playerMax.isOn = true;
		PlayerLily.isOn = true;
	}

	/// <summary>
	/// Each Player*Clicked handler changes type and calls ChnageCharacter only when the type
	/// differs, so picking the current one does nothing; the player is looked up by tag on each
	/// call.
	/// </summary>
	public void PlayerMaxClicked(){
		if(playerMovement.currPlayer!=playerMovement.playerType.character){
			playerMovement.currPlayer = playerMovement.playerType.character;
			GameObject.FindGameObjectWithTag("Player").GetComponent<playerMovement> ().ChnageCharacter ();
		}
	}
	public void PlayerKelvinClicked(){
		if(playerMovement.currPlayer!=playerMovement.playerType.Kelvin){
			playerMovement.currPlayer = playerMovement.playerType.Kelvin;
			GameObject.FindGameObjectWithTag("Player").GetComponent<playerMovement> ().ChnageCharacter ();
		}
	}
	public void PlayerDezibelClicked(){
		if(playerMovement.currPlayer!=playerMovement.playerType.Dezibel){
			playerMovement.currPlayer = playerMovement.playerType.Dezibel;
			GameObject.FindGameObjectWithTag("Player").GetComponent<playerMovement> ().ChnageCharacter ();
		}
	}
	public void PlayerLumenClicked(){
		if(playerMovement.currPlayer!=playerMovement.playerType.Lumen){
			playerMovement.currPlayer = playerMovement.playerType.Lumen;
			GameObject.FindGameObjectWithTag("Player").GetComponent<playerMovement> ().ChnageCharacter ();
		}
	}
	public void PlayerNewtonClicked(){
		if(playerMovement.currPlayer!=playerMovement.playerType.Newton){
			playerMovement.currPlayer = playerMovement.playerType.Newton;
			GameObject.FindGameObjectWithTag("Player").GetComponent<playerMovement> ().ChnageCharacter ();
		}
	}
	/// <summary>
	/// Hides the HUD, pauses sound and fades the overlay to alpha 0.5 over 0.25 s;
	/// AnimationComplete1 then shows the exit popup and sets timeScale to 0 only after the fade has
	/// finished.
	/// </summary>
	public void PauseButton()
	{
		gameplay.SetActive(false);
		SoundManager.soundManagerObject.Pause();
		iTween.ValueTo(blackbg,iTween.Hash("from", blackbg.GetComponent<Image>().color.a, "to" , 0.5f,"time" , 0.25f,"onupdate" ,(System.Action<object>)((val)=>{ blackbg.GetComponent<Image>().color =new Color(0,0,0,(float)val);}),"oncomplete","AnimationComplete1","oncompletetarget" , this.gameObject));
	}
	void AnimationComplete1()
	{
		ExitPopup.SetActive(true);
		Time.timeScale =0;
	}
	public void ExitPopupYes()
	{
		// timeScale is global and survives scene loads, so it is restored before loading;
		// otherwise the menu would start frozen.
		Time.timeScale = 1f;
		SoundManager.soundManagerObject.Buttonclick();
		Application.LoadLevel("LoadMainMenu");
	}
	/// <summary>
	/// Undoes PauseButton: restores time, clears the overlay, unpauses sound and brings the HUD
	/// back.
	/// </summary>
	public void ExitPopupNo()
	{
		Time.timeScale = 1f;
		blackbg.GetComponent<Image>().color =new Color(0,0,0,0);
		SoundManager.soundManagerObject.PauseUn();
		gameplay.SetActive(true);
		ExitPopup.SetActive(false);
	}
	public void Mainmenu()
	{
		SoundManager.soundManagerObject.Buttonclick();
		ExitPopup.SetActive(true);
	}
    public void TempButton()
    {
        SoundManager.soundManagerObject.Buttonclick();
    }
	public void CharacterSelectionNextButton() {
		ismovieplay = true;
		Debug.Log("CharacterSelectionNextButton = ismovieplay ="+ismovieplay);
		StartCoroutine(CharacterSelectionMenu());
	}
	
	public void LevelSelectionBackButton() {
	}
	/// <summary>
	/// In the level editor it returns to the editor and tears down gameplay through BacktoScene,
	/// and does nothing if LevelEditorManager is absent; in any other mode it loads the main menu.
	/// </summary>
	public void BackButton()
	{
		if(MainMenu.sc == MainMenu.SceneMode.LevelEditor)
		{
			if(GameObject.Find("LevelEditorManager")!=null)
			{
				GameObject.Find("LevelEditorManager").GetComponent<LevelEditorUI>().LevelEditorBack();
				BacktoScene();
			}
		}
		else
		{
			Application.LoadLevel("LoadMainMenu");
		}
	}

	/// <summary>
	/// Example: clicks at 0 s and 0.1 s leave mouseClicks at 2 when the 0.25 s timer fires, so
	/// selection proceeds; one click just resets the counters.
	/// </summary>
	public void ButtonClickForCharacterSelection(){
		mouseClicks ++;
        if(mouseClicksStarted)return;
        mouseClicksStarted = true;
        Invoke("checkMouseDoubleClickForCharacterSelection",mouseTimerLimit);
	}
	void checkMouseDoubleClickForCharacterSelection(){
		if(mouseClicks > 1){
            CharacterSelectionNextButton();
        }
        else{

        }
        mouseClicksStarted = false;
        mouseClicks = 0;
	}
	/// <summary>
	/// Unlike OnEnable, this branch also reads the menu for a missing saved choice in any mode. The
	/// else branch maps a saved "Max" to Max and any other value to Lily, then enables dialogue.
	/// The rest brings the player into play in order: movement and gravity first, then the collider
	/// one frame later, then MainCharacterSet and the HUD.
	/// </summary>
	IEnumerator CharacterSelectionMenu() {
		if( MainMenu.sc == MainMenu.SceneMode.LevelEditor || MainMenu.sc == MainMenu.SceneMode.LevelBrowser || !PlayerPrefs.HasKey("SelectedPlayer") || PlayerPrefs.GetInt("LevelSet") == 16 || Application.loadedLevelName=="Level11" || ((Application.loadedLevelName == "Loading" && SceneLoading.LoadLevelName=="Level11"))) 
		{
			CharacterSelecteion();
			print("Set Character to " + PlayerPrefs.GetString("SelectedPlayer"));
		}
		else
		{
			if(PlayerPrefs.GetString("SelectedPlayer") == "Max")
			{
				 playerMovement.currMainChracter = playerMovement.MainCharacter.Max;
			}
			else
			{
				playerMovement.currMainChracter = playerMovement.MainCharacter.Lily;
			}
			GameObject.Find("DialogManager").GetComponent<Dialogue>().enabled = true;
		}

		ChracterSelection.SetActive(false);
		if(Application.loadedLevelName=="Level11" || ((Application.loadedLevelName == "Loading" && SceneLoading.LoadLevelName=="Level11"))) 
		{
			if(ismovieplay)
			{
				// On Level11 this waits for the movie to finish before showing the first dialogue
				// and starting the level.
				yield return StartCoroutine(GameObject.Find("Level1_1").GetComponent<Level1_1>().Movieplay());
				GameObject.Find("Level1_1").GetComponent<Level1_1>().Firstdialog();
			}
		}

		StartCoroutine(SoundLoad());
		CharacterIn();
		Camera.main.transform.position =  new Vector3(-0.92f,0f,Camera.main.transform.position.z);
		player.transform.position =new Vector3(-5f, -4f, 5f);
		yield return new WaitForEndOfFrame();
		player.GetComponent<playerMovement>().enabled =true;
		player.rigidbody.useGravity =true;
		yield return new WaitForEndOfFrame();
		
		player.GetComponent<CapsuleCollider>().enabled = true; 
		player.GetComponent<playerMovement>().MainCharacterSet();
		
		gameplay.SetActive(true);
		// CMCount is not reset here, so after OnEnable the counter reads, for example, "0/7".
		TotalCodeMonster();
		CodeMonsterText.text = CMCount.ToString()+"/"+TotalCM;
		// Hides the other main character's slot 0 and this character's slot 1, and turns on the
		// chosen toggle.
		if(playerMovement.currMainChracter ==playerMovement.MainCharacter.Max){
			PlayerLily_UI[0].SetActive(false);PlayerMax_UI[1].SetActive(false);
			playerMax.isOn =true;
		}else if(playerMovement.currMainChracter ==playerMovement.MainCharacter.Lily){
			PlayerMax_UI[0].SetActive(false);PlayerLily_UI[1].SetActive(false);
			PlayerLily.isOn =true;
		}
		InstructionBoard.SetActive(false);
		LanguageSet();
	 }
	/// <summary>
	/// Reverses the setup in CharacterSelectionMenu: restores the partner UI, resets toggles and
	/// disables the player's gravity, collider and movement, and hides the HUD and menu.
	/// </summary>
	public void BacktoScene()
	{
		if(playerMovement.currMainChracter ==playerMovement.MainCharacter.Max)
		{
			PlayerLily_UI[0].SetActive(true);
			playerMax.isOn = false;
		}
		else if(playerMovement.currMainChracter ==playerMovement.MainCharacter.Lily)
		{
			PlayerMax_UI[0].SetActive(true);
			PlayerLily.isOn = false;
		}
		player.GetComponent<playerMovement>().MainChracterReset();
		resetPlayers();
		player.rigidbody.useGravity = false;
		ChracterSelection.SetActive(false);
		player.GetComponent<CapsuleCollider>().enabled = false;
		gameplay.SetActive(false);
		player.GetComponent<playerMovement>().enabled =false;
	}
	/// <summary>
	/// Reads the menu's own ToggleGroup. A toggle name containing Max or Lily sets
	/// currMainChracter, and only SinglePlayer mode saves the choice and enables the Dialogue
	/// component.
	/// </summary>
	private void CharacterSelecteion()
	{
		IEnumerable<Toggle> activeToggles = ChracterSelection.GetComponent<ToggleGroup>().ActiveToggles();
		foreach(Toggle obj in activeToggles){
			if(obj.isOn){
                if(obj.name.ToString().Contains("Max")){
					playerMovement.currMainChracter = playerMovement.MainCharacter.Max;
					if( MainMenu.sc == MainMenu.SceneMode.SinglePlayer){
						PlayerPrefs.SetString("SelectedPlayer", "Max");
						GameObject.Find("DialogManager").GetComponent<Dialogue>().enabled = true;
					}
				}
                else if(obj.name.ToString().Contains("Lily")){
					playerMovement.currMainChracter = playerMovement.MainCharacter.Lily;
				if( MainMenu.sc == MainMenu.SceneMode.SinglePlayer){
						PlayerPrefs.SetString("SelectedPlayer", "Lily");
						GameObject.Find("DialogManager").GetComponent<Dialogue>().enabled = true;
					}
				}
			}
		}
	}
	/// <summary>
	/// Called once for each CodeMonster collected; the text shows collected over the total counted
	/// at level start.
	/// </summary>
	public void CodeMonsterCount()
	{
		CMCount++;
		CodeMonsterText.text = CMCount.ToString()+"/"+TotalCM;
	}
	/// <summary>
	/// Counts every object tagged CodeMonsters under the Platforms object, itself included, so a
	/// Platforms object must exist in the scene.
	/// </summary>
	void TotalCodeMonster()
	{
		TotalCM = 0;
		foreach (Transform child in GameObject.Find("Platforms").GetComponentsInChildren<Transform>())
		{
			if(child.CompareTag("CodeMonsters"))
			{
				TotalCM++;
			}
		}
	}
	public void DialogUpdate()
	{
	}
	/// <summary>
	/// Toggles the button image every 0.4 s until stopped; it is started and stopped by string
	/// name, which is what lets StopCoroutine("BlinkStoryButton") end it.
	/// </summary>
	IEnumerator BlinkStoryButton()
	{
		while(true){
		StorymodeNextbtn.GetComponent<Image>().enabled = true;
		yield return new WaitForSeconds(0.4f);
		StorymodeNextbtn.GetComponent<Image>().enabled = false;
		yield return new WaitForSeconds(0.4f);
		}
	}
	/// <summary>
	/// Fades the black overlay from transparent to opaque over 1.4 s.
	/// </summary>
	public void Characterout()
	{
		CharacterInimg.gameObject.SetActive(true); 
		iTween.ValueTo(CharacterInimg.gameObject,iTween.Hash("from" , 0, "to" , 1f,"delay" , 0,"time" , 1.4f, "EaseType",iTween.EaseType.easeInSine,"oncomplete","CharacterInComplete","oncompletetarget",this.gameObject,"onupdate",(System.Action<object>)((newVal)=>{CharacterInimg.color = new Color(0,0,0,(float)newVal);})));
	}

	void CharacterOutComplete()
	{
		CharacterInimg.gameObject.SetActive(false);
	}
	public void LevelSelect(string LevelName)
	{
		Debug.Log("Levename==>"+LevelName);
		// Example: "21" with Controller still 0 loads the SinglePlayer scene instead; any other
		// name loads "Level" plus the name.
		if(LevelName == "21")
		{
			if(PlayerPrefs.GetInt("Controller")==0){
				HomeButton();
			}else{
				Application.LoadLevel("Level" + LevelName);
			}
		}
		else
		{
			Application.LoadLevel("Level" + LevelName);
		}
	}
	public void RestartLevel()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
	public void HomeButton()
	{
		Application.LoadLevel("SinglePlayer");
	}
	public void MainMenuButton()
	{
		Application.LoadLevel("LoadMainMenu");
	}
	/// <summary>
	/// The pause label reads "back to editor" in level editor mode and the single-player pause text
	/// otherwise.
	/// </summary>
	private void LanguageSet()
	{
		if( MainMenu.sc == MainMenu.SceneMode.LevelEditor )
		{
			PauseText.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_BacktoEditor");
		}
		else
		{
			PauseText.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Pause");
		}
		GameoverText.text = LanguageController.LanguageControllerObj.GetString("Single_Player_GameOver");
	}
}
