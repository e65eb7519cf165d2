/*
 * Sets up and watches a single-player level that is built like its neighbours but rewards the mini
 * game with a jump pad rather than a platform. Awake publishes the act and level to static fields
 * and enables the UIManager. Start prepares the platforms, resets the static win flag and
 * localizes the texts. Update polls MiniGameUI1.MiniGameDone and playerMovement.isGameWon, and a
 * bool latch makes each response run only once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class Level3_4 : MonoBehaviour {

    bool onceminigame = false;

    public GameObject Jumppad;
    bool botenter = false;
    bool oncelevelComplete;


    public Text Leveltxt1;
    public Text Leveltxt2;

    void Awake() {
        Application.targetFrameRate = 60;
        MainMenu.sc = MainMenu.SceneMode.SinglePlayer;
        LevelEditorManager.levelact = LevelEditorManager.LevelAct.Act3;

        LevelManager.levels = LevelManager.Level.Level34;

        GameObject.Find("UIManager").GetComponent<UIManager>().enabled = true;
    }

    void Start() {
        onceminigame = false;
        oncelevelComplete = false;
        botenter = false;
        AllObjectSet();

        MainMenu.sc = MainMenu.SceneMode.SinglePlayer;

        playerMovement.isGameWon = false;


        // The coroutine is started by name and opens the level's first dialogue 1.4 seconds after
        // Start.
        StartCoroutine("StartingDialog");
        LanguageSet();
        GameObject.Find("MiniGameUI").GetComponent<MiniGameUI1>().LanguageSetText("Level_Editor_Correct_Lvl_34_Custom");

    }

    IEnumerator StartingDialog() {
        yield return new WaitForSeconds(1.4f);
        GameObject.Find("UIManager").GetComponent<UIManager>().DefaultDialogset("Dialogue_Act3_Level4_001");
    }


    void AllObjectSet() {
        foreach (Transform child in GameObject.Find("Platforms").GetComponentsInChildren<Transform>(false)) {
            if (child.GetComponent<ObjectManager>()) {
                child.GetComponent<ObjectManager>().SetObj();
            }
        }
    }

    void Update() {

        // MiniGameDone is static and stays true after it is set, so onceminigame keeps swithOn
        // from being called again on every later frame.
        if (MiniGameUI1.MiniGameDone && !onceminigame) {
            Jumppad.GetComponent<jumpPad>().swithOn();
            onceminigame = true;
        }
        if (playerMovement.isGameWon && !oncelevelComplete) {
            Debug.Log("come once");
            // The saved level counter moves up to 15 and never down, so replaying an earlier level
            // cannot lower unlocked progress. Save writes it out straight away.
            if (PlayerPrefs.GetInt("LevelSet") < 15) {
                PlayerPrefs.SetInt("LevelSet", 15);
                PlayerPrefs.Save();
            }
            oncelevelComplete = true;
        }

    }

    void LanguageSet() {
        Leveltxt1.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_3_4_1");
        Leveltxt2.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_3_4_2");
    }
}
