/*
 * Sets up and runs one single-player level scene. Awake records the act and level in shared static
 * state and enables the UIManager. Start prepares the platform objects, attaches a dialog to the
 * code-monster pickup, schedules the opening dialog and fills in the localized texts. Update polls
 * two static flags every frame, and each has its own latch so its work runs at most once: a
 * finished mini game starts the platform and shows a dialog, and a win raises the saved "LevelSet"
 * progress. OnDisable removes the pickup handler that Start attached.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Level1_3 : MonoBehaviour {

    /// <summary>
    /// Set after the mini-game reaction so that reaction fires only once per scene load.
    /// </summary>
    bool onceminigame;
    /// <summary>
    /// The matching once-only latch for the win branch in Update.
    /// </summary>
    bool oncelevelComplete;
    public GameObject Vertical1x;
    public GameObject CodeMonsterObj;


    public Text Leveltxt1;
    public Text Leveltxt2;

    /// <summary>
    /// Runs before any Start in the scene, so scripts reading these statics in their own Start see
    /// this level's values.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 60;

        // for Single Player always use SinglePlayer
        MainMenu.sc = MainMenu.SceneMode.SinglePlayer;
        
        // this is only for Single Period (not planning to change)
        LevelEditorManager.levelact = LevelEditorManager.LevelAct.Act1;
        LevelManager.levels = LevelManager.Level.Level13;
        GameObject.Find("UIManager").GetComponent<UIManager>().enabled = true;
    }
    
    void Start()
    {
        onceminigame = false;
        oncelevelComplete = false;

        AllObjectSet();

        // for Single Player always use SinglePlayer
        MainMenu.sc = MainMenu.SceneMode.SinglePlayer;
        playerMovement.isGameWon = false;
        // Replaces any handler already on the pickup; it stays attached until OnDisable clears it.
        CodeMonsterObj.GetComponent<ObjectManager>().CodeMonsterCollecteHandler = () =>
        {
            GameObject.Find("UIManager").GetComponent<UIManager>().DefaultDialogset("Dialogue_Code_003");
        };

        // Started by method name, so renaming StartingDialog breaks this without a compile error.
        StartCoroutine("StartingDialog");

        LanguageSet();

        GameObject.Find("MiniGameUI").GetComponent<MiniGameUI1>().LanguageSetText("Level_Editor_Correct_Lvl_13_Blink");

    }

    IEnumerator StartingDialog()
    {
        yield return new WaitForSeconds(1.4f);
        GameObject.Find("UIManager").GetComponent<UIManager>().DefaultDialogset("Dialogue_Act1_Level3_001");
    }

    void OnDisable()
    {
        // Unity reports a destroyed object as null, so clearing is skipped once the pickup is
        // already gone.
        if (CodeMonsterObj != null)
        {
            CodeMonsterObj.GetComponent<ObjectManager>().CodeMonsterCollecteHandler = null;
        }
    }

    void AllObjectSet()
    {
        // GetComponentsInChildren also returns Platforms itself and, by default, only active
        // objects; each one with an ObjectManager gets SetObj.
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
            Vertical1x.GetComponent<movingPlatform>().swithOn();
            onceminigame = true;
            GameObject.Find("UIManager").GetComponent<UIManager>().DefaultDialogset("Dialogue_Act1_Level3_003");
        }
        if (playerMovement.isGameWon == true && oncelevelComplete == false)
        {
            Debug.Log("come once");
            // GetInt returns 0 for a missing key, so a first win stores 4, while a stored 6 stays
            // 6; progress only ever rises.
            if (PlayerPrefs.GetInt("LevelSet") < 4)
            {
                PlayerPrefs.SetInt("LevelSet", 4);
                PlayerPrefs.Save();
            }
            oncelevelComplete = true;
        }
    }

    void LanguageSet()
    {
        // Requires LanguageController.LanguageControllerObj to be ready by the time Start runs.
        Leveltxt1.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_1_3_1");
        Leveltxt2.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_1_3_2");
    }

}
