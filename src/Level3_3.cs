/*
 * Runs one single-player level scene. Awake writes the scene mode, act and level into shared
 * static fields and enables the UIManager. Start resets the per-run flags, prepares each active
 * platform object and queues the opening dialogue. Update then polls two static flags every frame:
 * the mini game finishing switches on one moving platform, and a win raises the saved unlock
 * progress. Each reaction is guarded by its own bool, so it happens once per scene load.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class Level3_3 : MonoBehaviour {

    bool onceminigame = false;

    public GameObject Horizontal1x;
    bool botenter = false;
    bool oncelevelComplete;


    public Text Leveltxt1;
    public Text Leveltxt2;


    void Awake() {
        Application.targetFrameRate = 60;
        MainMenu.sc = MainMenu.SceneMode.SinglePlayer;
        LevelEditorManager.levelact = LevelEditorManager.LevelAct.Act3;

        LevelManager.levels = LevelManager.Level.Level33;

        GameObject.Find("UIManager").GetComponent<UIManager>().enabled = true;
    }

    void Start() {
        onceminigame = false;
        oncelevelComplete = false;
        botenter = false;
        AllObjectSet();

        MainMenu.sc = MainMenu.SceneMode.SinglePlayer;

        // isGameWon is static and can still be true from an earlier win, so it is cleared here;
        // otherwise the completion branch in Update would fire on the first frame.
        playerMovement.isGameWon = false;


        StartCoroutine("StartingDialog");
        LanguageSet();
        GameObject.Find("MiniGameUI").GetComponent<MiniGameUI1>().LanguageSetText("Level_Editor_Correct_Lvl_33_Analog2Serial");

    }

    IEnumerator StartingDialog() {
        yield return new WaitForSeconds(1.4f);
       GameObject.Find("UIManager").GetComponent<UIManager>().DefaultDialogset("Dialogue_Act3_Level3_001");
    }


    void AllObjectSet() {
        // Passing false means only active objects are visited, and the Platforms root itself is
        // included. Only objects carrying an ObjectManager get SetObj.
        foreach (Transform child in GameObject.Find("Platforms").GetComponentsInChildren<Transform>(false)) {
            if (child.GetComponent<ObjectManager>()) {
                child.GetComponent<ObjectManager>().SetObj();
            }
        }
    }

    void Update() {

        if (MiniGameUI1.MiniGameDone && !onceminigame) {
            Horizontal1x.GetComponent<movingPlatform>().swithOn();
            onceminigame = true;
        }
        if (playerMovement.isGameWon && !oncelevelComplete) {
            Debug.Log("come once");
            // Progress only ever rises: a stored 10 becomes 14, while a stored 16 stays 16. A
            // missing key reads as 0, so it becomes 14.
            if (PlayerPrefs.GetInt("LevelSet") < 14) {
                PlayerPrefs.SetInt("LevelSet", 14);
                PlayerPrefs.Save();
            }
            oncelevelComplete = true;
        }

    }

    void LanguageSet() {
        Leveltxt1.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_3_3_1");
        Leveltxt2.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_3_3_2");
    }
}
