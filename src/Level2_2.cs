/*
 * Sets up and runs a single-player level scene that has no opening dialog. Awake writes the act
 * and level statics and enables the UIManager. Start prepares the platform objects, resets the
 * shared win flag and loads the localized texts. Update switches on the platform once the static
 * mini-game flag is set and raises the saved "LevelSet" value once on a win, each behind its own
 * latch.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level2_2 : MonoBehaviour {

    /// <summary>
    /// Makes the platform switch happen only once per scene load.
    /// </summary>
    bool onceminigame;
    bool botenter;
    /// <summary>
    /// Makes the progress write happen only once per scene load.
    /// </summary>
    bool oncelevelComplete;
    public GameObject Vertical2x;

    public Text Leveltxt1;
    public Text Leveltxt2;

    /// <summary>
    /// Runs before every Start, so the act and level statics are already set when other scripts
    /// start.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 60;

        // for Single Player always use SinglePlayer
        MainMenu.sc = MainMenu.SceneMode.SinglePlayer;

        // this is only for Single Period (not planning to change)
        LevelEditorManager.levelact = LevelEditorManager.LevelAct.Act2;
        LevelManager.levels = LevelManager.Level.Level22;
        GameObject.Find("UIManager").GetComponent<UIManager>().enabled = true;
    }

    void Start()
    {
        onceminigame = false;
        oncelevelComplete = false;
        botenter = false;
        AllObjectSet();

        // for Single Player always use SinglePlayer
        MainMenu.sc = MainMenu.SceneMode.SinglePlayer;
        // The flag is static and may still be true from a previous level, so it is reset here.
        playerMovement.isGameWon = false;
        LanguageSet();
        GameObject.Find("MiniGameUI").GetComponent<MiniGameUI1>().LanguageSetText("Level_Editor_Correct_Lvl_22_Analog2Serial");
    }

    void AllObjectSet()
    {
        // The result includes Platforms itself and only its active children by default.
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
            Vertical2x.GetComponent<movingPlatform>().swithOn();
            onceminigame = true;
        }
        if (playerMovement.isGameWon == true && oncelevelComplete == false)
        {
            Debug.Log("come once");
            // A missing key reads as 0. A stored 7 becomes 8, and a stored 10 stays 10.
            if (PlayerPrefs.GetInt("LevelSet") < 8)
            {
                PlayerPrefs.SetInt("LevelSet", 8);
                PlayerPrefs.Save();
            }
            oncelevelComplete = true;
        }
    }

    void LanguageSet()
    {
        Leveltxt1.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_2_2_1");
        Leveltxt2.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_2_2_2");
    }
}
