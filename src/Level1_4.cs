/*
 * Sets up and runs a single-player level scene with two callbacks and a position trigger. Awake
 * writes the act and level statics and enables the UIManager. Start prepares the platform objects,
 * caches the Player-tagged object, and attaches dialog handlers to the wood obstacle's destroy
 * callback and the code-monster pickup. Update starts the platform once the mini game is done and
 * raises the saved progress once on a win. It also shows a single dialog the first time the Kelvin
 * character stands inside a narrow x band. OnDisable clears both handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Level1_4 : MonoBehaviour {

    /// <summary>
    /// Once-only latch for the mini-game reaction.
    /// </summary>
    bool onceminigame;
    /// <summary>
    /// Once-only latch for the win reaction.
    /// </summary>
    bool oncelevelComplete;
    public GameObject Horizontal1x;
    public GameObject WoodObstacleObj;
    public GameObject CodeMonsterObj;
    /// <summary>
    /// True after the position-triggered dialog has been shown, which stops the band check.
    /// </summary>
    bool botenter;
    /// <summary>
    /// Cached in Start; Update dereferences it every frame, so the scene needs an object tagged
    /// Player.
    /// </summary>
    GameObject PlayerObj;

    public Text Leveltxt1;
    public Text Leveltxt2;

    /// <summary>
    /// Runs before every Start in the scene, so the act and level statics are set before other
    /// scripts read them.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 60;

        // for Single Player always use SinglePlayer
        MainMenu.sc = MainMenu.SceneMode.SinglePlayer;

        // this is only for Single Period
        LevelEditorManager.levelact = LevelEditorManager.LevelAct.Act1;
        LevelManager.levels = LevelManager.Level.Level14;
        GameObject.Find("UIManager").GetComponent<UIManager>().enabled = true;
    }

    void Start()
    {
        botenter = false;
        onceminigame = false;
        oncelevelComplete = false;
        
        AllObjectSet();

        // for Single Player always use SinglePlayer
        MainMenu.sc = MainMenu.SceneMode.SinglePlayer;
        // Looked up once here rather than every frame.
        PlayerObj = GameObject.FindGameObjectWithTag("Player");
        playerMovement.isGameWon = false;
        // Each handler only shows a dialog and stays attached until OnDisable sets it back to
        // null.
        WoodObstacleObj.GetComponent<obstacle>().DestroyCallBackHandler = () =>
        {
            GameObject.Find("UIManager").GetComponent<UIManager>().DefaultDialogset("Dialogue_Ele_Wood_003");
        };
        CodeMonsterObj.GetComponent<ObjectManager>().CodeMonsterCollecteHandler = () =>
        {
            GameObject.Find("UIManager").GetComponent<UIManager>().DefaultDialogset("Dialogue_Code_004");

        };
        // Started by name, so StartingDialog must keep this exact method name.
        StartCoroutine("StartingDialog");

        LanguageSet();
        GameObject.Find("MiniGameUI").GetComponent<MiniGameUI1>().LanguageSetText("Level_Editor_Correct_Lvl_14_DigSerRead");
    }
     IEnumerator StartingDialog()
    {
        yield return new WaitForSeconds(1.4f);
        GameObject.Find("UIManager").GetComponent<UIManager>().DefaultDialogset("Dialogue_Act1_Level4_001");
    }

    void OnDisable()
    {
        // Unity's null check is also true for destroyed objects, which skips the clear when the
        // obstacle is already gone.
        if (WoodObstacleObj != null)
        {
            WoodObstacleObj.GetComponent<obstacle>().DestroyCallBackHandler = null;
        }
        if (CodeMonsterObj != null)
        {
            CodeMonsterObj.GetComponent<ObjectManager>().CodeMonsterCollecteHandler = null;
        }

    }

    void AllObjectSet()
    {
        // Covers Platforms itself plus its active descendants; only those with an ObjectManager
        // get SetObj.
        foreach(Transform tmp in GameObject.Find("Platforms").GetComponentsInChildren<Transform>())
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
            Horizontal1x.GetComponent<movingPlatform>().swithOn();
            onceminigame = true;
            
        }
        if (playerMovement.isGameWon == true && oncelevelComplete == false)
        {
            Debug.Log("come once");
            // A missing key reads as 0, so the stored value becomes 5 unless it is already 5 or
            // higher.
            if (PlayerPrefs.GetInt("LevelSet") < 5)
            {
                PlayerPrefs.SetInt("LevelSet", 5);
                PlayerPrefs.Save();
            }
            oncelevelComplete = true;
        }

        if (botenter == false)
        {
            // The band check uses the local x position, inclusive on both ends. For example, x =
            // -4.5 passes, while x = -4.1 fails at the upper bound.
            if (PlayerObj.transform.localPosition.x >= -4.98f)
            {
                if (PlayerObj.transform.localPosition.x <= -4.2f)
                {
                    // Another character in the band shows nothing and leaves botenter false, so
                    // the check keeps running each frame until Kelvin enters.
                    if (playerMovement.currPlayer == playerMovement.playerType.Kelvin)
                    {
                        Debug.Log("come here");
                        GameObject.Find("UIManager").GetComponent<UIManager>().DefaultDialogset("Dialogue_Ele_Wood_002");
                        botenter = true;
                    }
                }
            }
        }
    }

    void LanguageSet()
    {
        Leveltxt1.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_1_4_1");
        Leveltxt2.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_1_4_2");
    }
}
