/*
 * Sets up and runs a single-player level scene. Awake writes the act and level statics and enables
 * the UIManager. Start prepares the platform objects, caches the Player-tagged object and
 * schedules an opening dialog. That dialog is shown only if the Dialogue component on
 * DialogManager is enabled when the delay ends. Update starts the platform when the mini game is
 * done and raises the saved progress once on a win. It also shows one dialog the first time the
 * Lumen character's local x lies between 109.7 and 120.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Level2_1 : MonoBehaviour {

    /// <summary>
    /// Once-only latch for the mini-game reaction.
    /// </summary>
    bool onceminigame;
    /// <summary>
    /// True once the position dialog has fired, which stops the band check.
    /// </summary>
    bool botenter;
    /// <summary>
    /// Once-only latch for the win reaction.
    /// </summary>
    bool oncelevelComplete;
    public GameObject Horizontal1x;
    /// <summary>
    /// Read every frame in Update, so a Player-tagged object must exist when Start runs.
    /// </summary>
    GameObject PlayerObj;

    public Text Leveltxt1;
    public Text Leveltxt2;

    void Awake()
    {
        Application.targetFrameRate = 60;

        // for Single Player always use SinglePlayer
        MainMenu.sc = MainMenu.SceneMode.SinglePlayer;

        // this is only for Single Period (not planning to change)
        LevelEditorManager.levelact = LevelEditorManager.LevelAct.Act2;
        LevelManager.levels = LevelManager.Level.Level21;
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
        PlayerObj = GameObject.FindGameObjectWithTag("Player");
        playerMovement.isGameWon = false;

        StartCoroutine("StartingDialog");

        LanguageSet();
        GameObject.Find("MiniGameUI").GetComponent<MiniGameUI1>().LanguageSetText("Level_Editor_Correct_Lvl_21_Fade");
    }

    IEnumerator StartingDialog()
    {
        yield return new WaitForSeconds(1.4f);
        // The check happens after the wait, so a Dialogue component disabled during those 1.4
        // seconds suppresses the opening dialog.
        if(GameObject.Find("DialogManager").GetComponent<Dialogue>().enabled == true)
        {
            GameObject.Find("UIManager").GetComponent<UIManager>().DefaultDialogset("Dialogue_Act2_Level1_001");

        }
    }

    void AllObjectSet()
    {
        // Platforms itself is included; each active object with an ObjectManager gets SetObj.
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
            Horizontal1x.GetComponent<movingPlatform>().swithOn();
            onceminigame = true;
        }
        if (playerMovement.isGameWon == true && oncelevelComplete == false)
        {
            Debug.Log("come once");
            // A missing key reads as 0. A stored 4 becomes 7, and a stored 9 stays 9.
            if (PlayerPrefs.GetInt("LevelSet") < 7)
            {
                PlayerPrefs.SetInt("LevelSet", 7);
                PlayerPrefs.Save();
            }
            oncelevelComplete = true;
        }

        if (botenter == false)
        {
            // The range is inclusive. For example, x = 115 passes, while x = 121 fails the upper
            // bound and the check runs again next frame.
            if (PlayerObj.transform.localPosition.x >= 109.7f)
            {
                if (PlayerObj.transform.localPosition.x <= 120)
                {
                    // Other characters in the band leave botenter false, so the dialog can still
                    // fire later for Lumen.
                    if (playerMovement.currPlayer == playerMovement.playerType.Lumen)
                    {
                        GameObject.Find("UIManager").GetComponent<UIManager>().DefaultDialogset("Dialogue_Ele_Dark_002");
                        botenter = true;
                    }
                }
            }
        }

    }
    void LanguageSet()
    {
        Leveltxt1.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_2_1_1");
        Leveltxt2.text = LanguageController.LanguageControllerObj.GetString("Single_Player_Win_2_1_2");
    }
}
