/*
 * Runs the first single-player level: Awake sets the shared static mode, act and level values,
 * enables the UI manager and, when a player is already stored in PlayerPrefs, starts the opening
 * dialogue. The intro runs as a coroutine chain, Movieplay then ShowIntroController then
 * ShowIntro, started by name so SkipIntroController can stop one step and jump ahead. Update polls
 * the static flags MiniGameUI1.MiniGameDone and playerMovement.isGameWon and reacts to each once
 * through private latches, switching on the jump pad and raising the stored unlocked level. All
 * on-screen text comes from LanguageController keys.
 */
using UnityEngine;
using System.Collections;

public class Level1_1 : MonoBehaviour {
	private bool onceminigame;
	private bool oncelevelComplete;
	public static bool setterminalarrow;
	public static bool setcodemonsterarrow;
	public GameObject Jumppad;
	private Dialogue DialogM;

	public GameObject movieobj;
	public GameObject IntroObj;
	public GameObject Intro2Obj;
	public GameObject IntroController;

	private UIManager UImangerobj;
	public GameObject MiniGameStartBtn;
	public GameObject MiniText;

	public UnityEngine.UI.Text Leveltxt1;
	public UnityEngine.UI.Text Leveltxt2;
	public UnityEngine.UI.Text IntroText;
	void Awake(){
		Application.targetFrameRate = 60;
		MainMenu.sc = MainMenu.SceneMode.SinglePlayer;
		LevelEditorManager.levelact = LevelEditorManager.LevelAct.Act1;
		LevelManager.levels = LevelManager.Level.Level11;
		UImangerobj = GameObject.Find("UIManager").GetComponent<UIManager>();
		UImangerobj.enabled = true;
	
		setterminalarrow = false;
		setcodemonsterarrow = false;

		Input.multiTouchEnabled = true;
		Debug.Log (PlayerPrefs.HasKey ("SelectedPlayer"));
		if (PlayerPrefs.HasKey ("SelectedPlayer")) {
			// When no player is stored yet, the opening dialogue waits for Firstdialog, which
			// starts the same coroutine.
			StartCoroutine ("StartingDialog");
		}
	}
	public IEnumerator Movieplay(){
	
		Intro2Obj.SetActive (true);

		if(playerMovement.currMainChracter == playerMovement.MainCharacter.Max)
			Handheld.PlayFullScreenMovie("00_Prolog_M.mp4",Color.black,FullScreenMovieControlMode.CancelOnInput);
		else if(playerMovement.currMainChracter == playerMovement.MainCharacter.Lily)
			Handheld.PlayFullScreenMovie("00_Prolog_L.mp4",Color.black,FullScreenMovieControlMode.CancelOnInput);

		// If the character is neither Max nor Lily, no movie plays, but the controller screen
		// still follows.
		yield return new WaitForEndOfFrame();
		// Started by name so SkipIntroController's StopCoroutine by name can reach it.
		StartCoroutine ("ShowIntroController");

	
	}

	IEnumerator ShowIntroController(){
		IntroController.SetActive(true);
		Intro2Obj.SetActive (false);
		IntroController.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().text = LanguageController.LanguageControllerObj.GetString ("Single_Player_Gamestart_Controller");
		// Stopping this coroutine before the 11-second wait ends keeps it from also starting
		// ShowIntro.
		yield return new WaitForSeconds (11.0f);
		StartCoroutine ("ShowIntro");
	}
	public void SkipIntroController(){
		StopCoroutine ("ShowIntroController");
		StartCoroutine ("ShowIntro");
	}

	IEnumerator ShowIntro(){

		IntroObj.SetActive(true);
		Intro2Obj.SetActive(false);
		IntroController.SetActive(false);
		IntroObj.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().text = LanguageController.LanguageControllerObj.GetString ("Single_Player_Gamestart_Tut");
		yield return new WaitForSeconds(3.0f);
		IntroObj.SetActive (false);
		// After the 3-second tutorial text, the movie camera is turned off so the level view takes
		// over.
		GameObject.Find ("MovieCamera").camera.enabled = false;
	}

	void Start ()
	{
		onceminigame = false;
		oncelevelComplete =false;
		// GetComponentsInChildren searches the whole hierarchy under "Platforms", root included,
		// so nested ObjectManagers get SetObj too.
		AllObjectSet ();
		MainMenu.sc = MainMenu.SceneMode.SinglePlayer;
		playerMovement.isGameWon = false;
		DialogM = GameObject.Find ("DialogManager").GetComponent<Dialogue>();
		Debug.Log ("Come here");
		LanguageSet ();
		GameObject.Find("MiniGameUI").GetComponent<MiniGameUI1>().LanguageSetText("Level_Editor_Correct_Lvl_11_Blink");

		
	}

	IEnumerator StartingDialog(){
		// Gives the scene 1.5 seconds before the first dialogue appears.
		yield return new WaitForSeconds (1.5f);
		UImangerobj.DefaultDialogset ("Dialogue_Act1_Level1_001");
		SetLanguage ();
		// Keeps pulsing until StartButton stops it by name.
		StartCoroutine("BlinkstartButton");

	}

	public void Firstdialog(){
		Debug.Log ("come once");
		StartCoroutine("StartingDialog");
	}
	private void AllObjectSet(){
		foreach(Transform child in GameObject.Find("Platforms").GetComponentsInChildren<Transform>()){
			if(child.GetComponent<ObjectManager>()){
				child.GetComponent<ObjectManager>().SetObj();
			}
		}
	}
	void Update ()
	{
		// MiniGameDone stays true, so the onceminigame latch keeps the jump pad switch and
		// dialogue 007 to one run per scene load.
		if(MiniGameUI1.MiniGameDone && !onceminigame){
			Jumppad.GetComponent<jumpPad>().swithOn();
			onceminigame = true;
			UImangerobj.DefaultDialogset("Dialogue_Act1_Level1_007");
		}
		if (playerMovement.isGameWon && !oncelevelComplete) {
			Debug.Log("come once");
			// Only raises the stored progress: a stored 5 stays 5, while 0 or a missing key
			// (GetInt returns 0) becomes 2.
			if(PlayerPrefs.GetInt("LevelSet")<2){
				PlayerPrefs.SetInt("LevelSet",2);
				PlayerPrefs.Save();
			}
			oncelevelComplete = true;
		}
	}

	public void StartButton(){
		StopCoroutine ("BlinkstartButton");
	}

	/// <summary>
	/// Endless loop with a 0.8-second cycle: 0.4 s fully opaque at scale 1.1, then 0.4 s half
	/// transparent at scale 1.0.
	/// </summary>
	IEnumerator BlinkstartButton(){
		Debug.Log ("come");
		while (true) {
			MiniGameStartBtn.GetComponent<UnityEngine.UI.Image> ().color = new Color (1, 1, 1, 1);
			MiniGameStartBtn.GetComponent<RectTransform> ().localScale = new Vector3(1.1f,1.1f,1.1f);
			yield return new WaitForSeconds(0.4f);
			MiniGameStartBtn.GetComponent<UnityEngine.UI.Image> ().color = new Color (1, 1, 1, 0.5f);
			MiniGameStartBtn.GetComponent<RectTransform> ().localScale = new Vector3(1.0f,1.0f,1.0f);
			yield return new WaitForSeconds(0.4f);
		}
	}

	/// <summary>
	/// Runs after the opening dialogue is set, not at Start like LanguageSet.
	/// </summary>
	private void SetLanguage(){
		MiniText.GetComponent<UnityEngine.UI.Text>().text = LanguageController.LanguageControllerObj.GetString("Single_Player_Terminal_First");
	}
	private void LanguageSet(){

		Leveltxt1.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_1_1_1");
		Leveltxt2.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_1_1_2");
		IntroText.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Gamestart_Tut");
	}
}
