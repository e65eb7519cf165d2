/*
 * Sets up and runs a single-player level scene. Awake writes the act and level statics and enables
 * the UIManager. Start prepares the platform objects, resets the shared win flag, schedules the
 * opening dialog after a delay and loads the localized texts. Update watches the static mini-game
 * and win flags, each behind its own once-only latch. A finished mini game shows a dialog and
 * switches on the jump pad, and a win raises the saved "LevelSet" value to at least 6.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Level1_5 : MonoBehaviour {

    /// <summary>
    /// Latch so the jump pad and dialog react only once per scene load.
    /// </summary>
    bool onceminigame;
    /// <summary>
    /// Latch so progress is written only once per scene load.
    /// </summary>
    bool oncelevelComplete;
    public GameObject jumppad;

    public Text Leveltxt1;
    public Text Leveltxt2;

    void Awake()
    {
        Application.targetFrameRate = 60;

        // for Single Player always use SinglePlayer
        MainMenu.sc = MainMenu.SceneMode.SinglePlayer;

        // this is only for Single Period (not planning to change)
        LevelEditorManager.levelact = LevelEditorManager.LevelAct.Act1;
        LevelManager.levels = LevelManager.Level.Level15;
        GameObject.Find("UIManager").GetComponent<UIManager>().enabled = true;
    }

    void Start()
    {
        onceminigame = false;
        oncelevelComplete = false;
        AllObjectSet();

        // for Single Player always use SinglePlayer
        MainMenu.sc = MainMenu.SceneMode.SinglePlayer;
        // Reset because the flag is static and may still be true from a previous level.
        playerMovement.isGameWon = false;

        // Started by name; the string must match the coroutine's method name.
        StartCoroutine("StartingDialog");

        LanguageSet();
        GameObject.Find("MiniGameUI").GetComponent<MiniGameUI1>().LanguageSetText("Level_Editor_Correct_Lvl_15_Blink");
        
    }
    /// <summary>
    /// Waits 1.4 seconds of scaled time before showing the opening dialog.
    /// </summary>
    IEnumerator StartingDialog()
    {
        yield return new WaitForSeconds(1.4f);
        GameObject.Find("UIManager").GetComponent<UIManager>().DefaultDialogset("Dialogue_Act1_Level5_001");
    }

    void AllObjectSet()
    {
        // Includes Platforms itself; inactive children are skipped by default.
        foreach (Transform tmp in GameObject.Find("Platforms").GetComponentsInChildren<Transform>())
        {
            if (tmp.GetComponent<ObjectManager>())
            {
                tmp.GetComponent<ObjectManager>().SetObj();
            }
        }
    }

    private void Update()
    {
        if (MiniGameUI1.MiniGameDone == true && onceminigame == false)
        {
            GameObject.Find("UIManager").GetComponent<UIManager>().DefaultDialogset("Dialogue_Act1_Level5_004");
            jumppad.GetComponent<jumpPad>().swithOn();
            onceminigame = true;
            
        }
        if (playerMovement.isGameWon == true && oncelevelComplete == false)
        {
            Debug.Log("come once");
            // A missing key reads as 0. A stored 3 becomes 6, and a stored 8 stays 8.
            if (PlayerPrefs.GetInt("LevelSet") < 6)
            {
                PlayerPrefs.SetInt("LevelSet", 6);
                PlayerPrefs.Save();
            }
            oncelevelComplete = true;
        }
    }

    void LanguageSet()
    {
        Leveltxt1.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_1_5_1");
        Leveltxt2.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_1_5_2");
    }
}
