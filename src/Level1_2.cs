/*
 * Runs the second single-player level with the same static scene setup as the first, plus two
 * ice-related dialogue triggers. Start hooks a lambda onto the ice obstacle's
 * DestroyCallBackHandler that shows dialogue Ice_003, and OnDisable removes it again. Update
 * reacts once each to the mini game finishing (dialogue plus switching on a moving platform), to
 * winning (raising stored progress to at least 3), and to the Newton player first reaching x 3.0
 * (dialogue Ice_002).
 */
using UnityEngine;
using System.Collections;

public class Level1_2 : MonoBehaviour {
	private bool onceminigame;
	private bool oncelevelComplete;
	private bool botenter;
	public GameObject Vertical1x;
	public GameObject IceObstacleObj;
	public UnityEngine.UI.Text Leveltxt1;
	public UnityEngine.UI.Text Leveltxt2;
	private GameObject PlayerObj;
	static obstacle.DestroyCallBack gr;


	void Awake(){
		print ("Level1_2 Awake");
		Application.targetFrameRate = 60;
		MainMenu.sc = MainMenu.SceneMode.SinglePlayer;
		LevelEditorManager.levelact = LevelEditorManager.LevelAct.Act1;
		LevelManager.levels = LevelManager.Level.Level12;
		GameObject.Find ("UIManager").GetComponent<UIManager> ().enabled = true;
		
	}
	void Start ()
	{
	

		onceminigame = false;
		oncelevelComplete =false;
		botenter = false;
		AllObjectSet ();
		MainMenu.sc = MainMenu.SceneMode.SinglePlayer;
		playerMovement.isGameWon = false;
		PlayerObj = GameObject.FindGameObjectWithTag ("Player");
	
		// The lambda looks up UIManager when it fires, not when it is assigned.
		IceObstacleObj.GetComponent<obstacle> ().DestroyCallBackHandler = () => {
			GameObject.Find("UIManager").GetComponent<UIManager>().DefaultDialogset("Dialogue_Ele_Ice_003");
		};

		StartCoroutine("StartingDialog");


		LanguageSet ();
		GameObject.Find("MiniGameUI").GetComponent<MiniGameUI1>().LanguageSetText("Level_Editor_Correct_Lvl_12_Blink");
		
	}

	IEnumerator StartingDialog(){

		yield return new WaitForSeconds(1.4f);

	}

	void OnDisable(){

		// Unity's overloaded null check also treats an obstacle that was already destroyed as
		// null.
		if (IceObstacleObj != null) {
			IceObstacleObj.GetComponent<obstacle> ().DestroyCallBackHandler = null;
		}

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
		// The onceminigame latch limits the dialogue and platform switch to one run while
		// MiniGameDone stays true.
		if(MiniGameUI1.MiniGameDone && !onceminigame){
			GameObject.Find("UIManager").GetComponent<UIManager>().DefaultDialogset("Dialogue_Act1_Level2_005");
			Vertical1x.GetComponent<movingPlatform>().swithOn();
			onceminigame = true;
		}
		if (playerMovement.isGameWon && !oncelevelComplete) {
		
			// Only raises progress: a missing key reads as 0 and becomes 3, higher values stay.
			if(PlayerPrefs.GetInt("LevelSet")<3){
				PlayerPrefs.SetInt("LevelSet",3);
				PlayerPrefs.Save();
			}
			oncelevelComplete = true;
		}
		if (!botenter) {
			// Position is local to the parent; other player types crossing the line don't count,
			// so the trigger stays armed until Newton does.
			if(PlayerObj.transform.localPosition.x >= 3.0f && playerMovement.currPlayer == playerMovement.playerType.Newton){
				GameObject.Find("UIManager").GetComponent<UIManager>().DefaultDialogset("Dialogue_Ele_Ice_002");
				botenter = true;
			}
		}
	}

	void LanguageSet(){
		Leveltxt1.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_1_2_1");
		Leveltxt2.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_1_2_2");
	}
}
