/*
 * Controls the last level of this act. Setup matches the other levels, but there is no timed
 * opening dialogue, and finishing the mini game switches on a vertical moving platform. A win
 * raises the saved progress to 16 once. The class also offers a public coroutine that plays a
 * full-screen epilogue clip chosen by the current main character. The scene or other code has to
 * start that coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class Level3_5 : MonoBehaviour {

    bool onceminigame = false;

    public GameObject Vertical1x;
    public GameObject movieobj;

    bool botenter = false;
    bool oncelevelComplete;


    public Text Leveltxt1;
    public Text Leveltxt2;


    void Awake() {
        Application.targetFrameRate = 60;
        MainMenu.sc = MainMenu.SceneMode.SinglePlayer;
        LevelEditorManager.levelact = LevelEditorManager.LevelAct.Act3;

        LevelManager.levels = LevelManager.Level.Level35;

        GameObject.Find("UIManager").GetComponent<UIManager>().enabled = true;
    }

    void Start() {
        onceminigame = false;
        oncelevelComplete = false;
        botenter = false;
        AllObjectSet();

        MainMenu.sc = MainMenu.SceneMode.SinglePlayer;

        // The static win flag is reset on each load so that a value left over from an earlier run
        // cannot mark this level complete at once.
        playerMovement.isGameWon = false;


        LanguageSet();
        GameObject.Find("MiniGameUI").GetComponent<MiniGameUI1>().LanguageSetText("Level_Editor_Correct_Lvl_35_Analog2Serial");

    }

    /// <summary>
    /// Plays the clip for the current main character: Max gets the _M file, Lily gets the _L file,
    /// and any other character plays nothing. The coroutine then waits one end-of-frame and
    /// finishes. CancelOnInput lets player input end the movie early.
    /// </summary>
    public IEnumerator Movieplay() {
        if (playerMovement.currMainChracter == playerMovement.MainCharacter.Max) {
            Handheld.PlayFullScreenMovie("01_Epilog_M.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
        else if (playerMovement.currMainChracter == playerMovement.MainCharacter.Lily) {
            Handheld.PlayFullScreenMovie("01_Epilog_L.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
        yield return new WaitForEndOfFrame();

    }


    void AllObjectSet() {
        foreach (Transform child in GameObject.Find("Platforms").GetComponentsInChildren<Transform>(false)) {
            if (child.GetComponent<ObjectManager>()) {
                child.GetComponent<ObjectManager>().SetObj();
            }
        }
    }

    void Update() {
        if (MiniGameUI1.MiniGameDone && !onceminigame) {
            Vertical1x.GetComponent<movingPlatform>().swithOn();
            onceminigame = true;
        }
        if (playerMovement.isGameWon && !oncelevelComplete) {
            Debug.Log("come once");
            // The raise is one-way: a stored 12 becomes 16, and a stored 16 or more is left alone.
            if (PlayerPrefs.GetInt("LevelSet") < 16) {
                PlayerPrefs.SetInt("LevelSet", 16);
                PlayerPrefs.Save();
            }
            oncelevelComplete = true;
        }

    }

    void LanguageSet() {
        Leveltxt1.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_3_5_1");
        Leveltxt2.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_3_5_2");
    }
}
