/*
 * Runs a code-puzzle mini game in which code monsters from a side bar are placed into
 * CodeMonsterFill boxes, then checked one by one. A compile run starts with CheckCorrect, which
 * starts CheckCode; that first runs CompileCode over the boxes, then CheckCodeComment shows the
 * result and sets the static MiniGameDone flag. The static IsCompile flag blocks overlapping runs
 * and is cleared by CheckCode, StopCompile or TempYes. Clicks on side-bar buttons are told apart
 * as single or double, giving a short popup or a big detail popup that can be paged. Entering and
 * leaving the game slides the background and side bar with iTween and swaps sound and canvas
 * input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameUI1 : MonoBehaviour
{
    /// <summary>
    /// Indexed by code monster type value: CodeMonsterButtonSet and SmallPopupOpen use the type's
    /// int as the array index.
    /// </summary>
    public GameObject[] CodeMonsterButton;
    public GameObject SmallPopup, BigPopup;
    public GameObject SmallText, BigText;
    public GameObject CodemonsterName,CodemonsterIconPopup,Correct_Popup;
    public GameObject Compilebtn;
    public GameObject BlackBg;

    /// <summary>
    /// Click counter for double-click detection; ButtonClick raises it and checkMouseDoubleClick
    /// reads and resets it after mouseTimerLimit seconds.
    /// </summary>
    private int mouseClicks = 0;
    private bool mouseClicksStarted;
    private float mouseTimerLimit = 0.25f;

    //CodeMonster detail open
    private int Codemonster_Id;
    private Vector3 StartPos;
    private GameObject ClickObj;

    // Codemonster Gameobject
    public GameObject CurrentGame;

  
    /// <summary>
    /// Compile status texts: index 0 is shown while compiling, 1 on success, 2 on failure.
    /// </summary>
    private string[] Compiledata = new string[3];

    // codemonster public value
    
    private Sprite[] CodeMonsterIcon;
    /// <summary>
    /// popupId is the type shown in the big popup; BigPopupNext and BigPopupPrivous wrap it over 0
    /// to 16.
    /// </summary>
    private int popupId, privous;
    private bool ClickSet;

    // popup image
    public GameObject TempExit,CompileText;

    //scroll count
    private int ScrollCount;
    private UnityEngine.UI.ScrollRect ScrollRectObj;
    /// <summary>
    /// Static, so every instance and other classes share the same enabled and solved state.
    /// </summary>
    public static bool MiniGameEnble,MiniGameDone;
    public Text Nametxt;
    public GameObject[] MiniGametype;
    void Start()
    {
        ClickSet = false;
        MiniGameEnble = false;
        MiniGameDone = false;
        IsCompile = false;
        CodemonsterInitial();
        CodeMonsterIcon = Resources.LoadAll<Sprite>("CodeMonsterIcon");
       
        Compiledata[0] = "..............";
        Compiledata[1] = "...............................................CORRECT!";
        Compiledata[2] = "...............................ERROR. TRY AGAIN.";

        CurrentMiniGame();

        // Outside single player the mini game variant comes from the level editor difficulty, cast
        // to an index into MiniGametype.
        if (MainMenu.sc != MainMenu.SceneMode.SinglePlayer)
        {
            setMiniGame((int)LevelEditorManager.miniGameDifficulty);
        }
        StopCoroutine("CheckCode");
    }

    /// <summary>
    /// Shows only variant id and assumes child id of the "MiniGame" object is the matching board,
    /// whose RectTransform becomes the ScrollRect content. The board is then fully reset.
    /// </summary>
    public void setMiniGame(int id)
    {
        for (int i = 0; i < MiniGametype.Length; i++)
        {
            MiniGametype[i].SetActive(false);
        }
        MiniGametype[id].SetActive(true);
        CurrentGame = GameObject.Find("MiniGame").transform.GetChild(id).gameObject;

        GameObject.Find("MiniGame").GetComponent<UnityEngine.UI.ScrollRect>().content = CurrentGame.GetComponent<RectTransform>();

        MiniGameEditorRestart();



    }

    public void CurrentMiniGame()
    {
        if (GameObject.Find("MiniGame") != null)
        {
            CurrentGame = GameObject.Find("MiniGame").transform.GetChild(0).gameObject;
        }
    }
    /// <summary>
    /// Hides every side-bar button; CodeMonsterDetails turns the needed ones back on.
    /// </summary>
    void CodemonsterInitial()
    {
        for (int i = 0; i < CodeMonsterButton.Length; i++)
        {
            CodeMonsterButton[i].SetActive(false);
        }
    }
    /// <summary>
    /// Shows one button per entry in CodeMonsterManager.CodeMonsterTypeList; with an empty list all
    /// buttons stay hidden.
    /// </summary>
    void CodeMonsterDetails()
    {
        

        for (int i = 0; i < CodeMonsterManager.CodeMonsterTypeList.Count; i++)
        {

            CodeMonsterButtonSet((int)CodeMonsterManager.CodeMonsterTypeList[i]);

        }



    }
    public static bool IsCompile;

    
    /// <summary>
    /// Ignored while a run is in progress; any stale compile coroutines are stopped before
    /// CheckCode starts, so only one run exists at a time.
    /// </summary>
    public void CheckCorrect()
    {
       
        SmallpopupCancel();
        if (!IsCompile)
        {
            StopCoroutine("CompileCode");
            StopCoroutine("CheckCode");
            StartCoroutine("CheckCode");
            IsCompile = true;
            Debug.Log("come check");
        }
    }

    IEnumerator CheckCode()
    {
        // Scrolling is off during the run so the board cannot move while boxes are checked.
        GameObject.Find("MiniGame").GetComponent<UnityEngine.UI.ScrollRect>().enabled = false;
        yield return StartCoroutine("CompileCode");
        CheckCodeComment();

        // A short pause before input is given back; IsCompile stays true until then, so
        // CheckCorrect stays blocked.
        yield return new WaitForSeconds(0.2f);
        GameObject.Find("MiniGame").GetComponent<UnityEngine.UI.ScrollRect>().enabled = true;
        IsCompile = false;
    }
    /// <summary>
    /// The first box whose CodeMonsterStatus is false shows the error, cancels a pending success
    /// popup and returns. Success is only kept when every box passes; with no boxes at all nothing
    /// changes.
    /// </summary>
    void CheckCodeComment()
    {
        foreach (CodeMonsterFill CF in CurrentGame.GetComponentsInChildren<CodeMonsterFill>())
        {
            if (!CF.CodeMonsterStatus())
            {
                CompileText.GetComponent<Text>().text = Compiledata[2];

                // Red status colour; success uses green with the same blue part.
                CompileTextSet(Compiledata[2], new Color(1f, 0f, 65 / 255f, 1f));
                StopCoroutine("CorrectPopupOpen");
                Correct_Popup.SetActive(false);
                MiniGameDone = false;
                return;

            }

            else
            {
                CompileText.GetComponent<Text>().text = Compiledata[1];
                CompileTextSet(Compiledata[1], new Color(0, 1, 65 / 255f, 1f));
                StopCoroutine("CorrectPopupOpen");
                StartCoroutine("CorrectPopupOpen");
                MiniGameDone = true;
            }
            


        }
       

    }

    void CompileTextSet(string Compiletxt, Color colorset)
    {
        CompileText.GetComponent<Text>().text =Compiletxt;
        CompileText.GetComponent<Text>().color = colorset;
    }
    /// <summary>
    /// Delays the success popup by half a second; a failing check or a reset stops it before it
    /// shows.
    /// </summary>
    IEnumerator CorrectPopupOpen()
    {
        yield return new WaitForSeconds(0.5f);
        Correct_Popup.SetActive(true);

        
        



    }
    /// <summary>
    /// Checks boxes in child order: each box holding a monster that is not yet correct runs its own
    /// CheckForCorrection to the end, then waits 0.5 s; other boxes cost one frame.
    /// </summary>
    IEnumerator CompileCode()
    {

        CompileTextSet(Compiledata[0],new Color(0, 1, 65 / 255f, 1f));
        foreach (CodeMonsterFill CF in CurrentGame.GetComponentsInChildren<CodeMonsterFill>())
        {
            if (CF.MonsterObj != null && CF.CorrectStatus == false)
            {



                yield return StartCoroutine(CF.CheckForCorrection());

                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                yield return null;
            }

        }

    }


    /// <summary>
    /// The compile button is shown as soon as any box holds a monster. If no box does, it is
    /// hidden; if the board has no boxes it keeps its last state.
    /// </summary>
    void FixedUpdate()
    {
        foreach (CodeMonsterFill CF in CurrentGame.GetComponentsInChildren<CodeMonsterFill>())
        {
            if (CF.MonsterObj != null)
            {
                Compilebtn.SetActive(true);
                return;
            }
            else
            {
                Compilebtn.SetActive(false);
            }

        }

    }
    void CodeMonsterButtonSet(int id)
    {
        CodeMonsterButton[id].SetActive(true);

    }
    /// <summary>
    /// The clicked object's CodeMonstervalue and the object are stored for checkMouseDoubleClick;
    /// only the first click of a burst schedules that check.
    /// </summary>
    public void ButtonClick(GameObject g)
    {




        Codemonster_Id = (int)g.GetComponent<CodeMonsterProperty>().CodeMonstervalue;
        ClickObj = g;


        mouseClicks += 1;
        if (mouseClicksStarted == false)
        {
            mouseClicksStarted = true;
            Invoke("checkMouseDoubleClick", mouseTimerLimit);
        }


    }
    /// <summary>
    /// Example: two clicks within 0.25 s give mouseClicks 2 and open the big popup for the last
    /// clicked type; one click opens the small popup. The counter and flag are then reset for the
    /// next burst.
    /// </summary>
    void checkMouseDoubleClick()
    {
        if (mouseClicks > 1)
        {
            Debug.Log("Double Clickedd");
            BigPopupOpen(Codemonster_Id);


        }
        else
        {
            Debug.Log("Single Clicked");
            SmallPopupOpen();
        }

        mouseClicksStarted = false;
        mouseClicks = 0;
    }


    public void BigPopupOpen(int id)
    {

        SmallPopup.SetActive(false);
        BigPopup.SetActive(true);
        PopUpData(id);
        popupId = id;

    }

    public void SmallPopupOpen()
    {

        // Uses the Codemonster_Id stored by the last ButtonClick.
        string data = GameObject.Find("CodeMonsterManager").GetComponent<CodeMonsterManager>().CodeMonsterShortText(Codemonster_Id);
        SmallPopup.SetActive(true);

        Vector2 bgScreenPos = new Vector2(CodeMonsterButton[Codemonster_Id].GetComponent<RectTransform>().anchoredPosition.x, CodeMonsterButton[Codemonster_Id].GetComponent<RectTransform>().anchoredPosition.y);

        // Placed 460 units right of the clicked button's anchored position, at the same height.
        SmallPopup.GetComponent<RectTransform>().anchoredPosition = new Vector2(bgScreenPos.x+460, bgScreenPos.y);
        BigPopup.SetActive(false);
        SmallText.GetComponent<Text>().text = data;
        ClickObj = null;


        // Restarting the close coroutine resets the 5 second auto-close timer on every open.
        StopCoroutine("SmallPopUpClose");
        StartCoroutine("SmallPopUpClose");

    }

    IEnumerator SmallPopUpClose()
    {
        yield return new WaitForSeconds(5);
        SmallPopup.SetActive(false);

    }

    /// <summary>
    /// Pages forward over 17 entries: from 16 it wraps to 0.
    /// </summary>
    public void BigPopupNext()
    {
        if (popupId >= 16)
        {
            popupId = 0;
        }
        else
        {
            popupId = popupId + 1;
        }


        PopUpData(popupId);

    }

    /// <summary>
    /// Pages back: from 0 it wraps to 16.
    /// </summary>
    public void BigPopupPrivous()
    {
        if (popupId <= 0)
        {
            popupId = 16;
        }
        else
        {
            popupId = popupId - 1;
        }

        PopUpData(popupId);

    }

    /// <summary>
    /// Fills the big popup's name, long text, information line and icon for type id; the icon is
    /// the sprite at position id in the array loaded in Start.
    /// </summary>
    void PopUpData(int id)
    {
        CodeMonsterManager CMM = GameObject.Find("CodeMonsterManager").GetComponent<CodeMonsterManager>();
        string data = CMM.CodeMonsterLongText(id);

        BigText.GetComponent<Text>().text = data;

        string Codename = CMM.CodeMonsterName(id);

        Nametxt.text = Codename;

        CodemonsterName.GetComponent<Text>().text = CMM.Informations() + "\n" + CMM.CodeMonsterSubline(id);

        CodemonsterIconPopup.GetComponent<Image>().sprite = CodeMonsterIcon[id];

    }
    public void BigpopupCancel()
    {

        BigPopup.SetActive(false);

    }
    public void SmallpopupCancel()
    {
        StopCoroutine("SmallPopUpClose");
        SmallPopup.SetActive(false);
    }

    /// <summary>
    /// Opens the big popup for the type placed in the box, and only if the box holds a monster.
    /// </summary>
    public void SmallPopupOpenOnBox(GameObject Box)
    {
        CodeMonsterFill CM = Box.GetComponent<CodeMonsterFill>();
        if (CM.MonsterObj != null)
        {
            BigPopupOpen(CM.userctype);
        }
    }

    /// <summary>
    /// Confirmed restart: stops any compile run, resets every side-bar CodeMonsterProperty and
    /// every board box, clears the status text, closes all popups and the confirmation panel and
    /// marks the game unsolved.
    /// </summary>
    public void TempYes()
    {
        StopCompile();
        IsCompile = false;
        Transform Side_Bar = GameObject.Find("SideBar").GetComponent<Transform>();
        foreach (Transform child in Side_Bar.GetComponentsInChildren<Transform>())
        {
            if (child.GetComponent<CodeMonsterProperty>() != null)
            {
                child.GetComponent<CodeMonsterProperty>().Reset();
            }
        }

        if (GameObject.Find("MiniGame") != null)
        {
            Transform MiniGame = GameObject.Find("MiniGame").GetComponent<Transform>();
            foreach (Transform child in MiniGame.GetComponentsInChildren<Transform>())
            {
                if (child.GetComponent<CodeMonsterFill>() != null)
                {
                    child.GetComponent<CodeMonsterFill>().Reset();

                }
            }
        }

        CompileText.GetComponent<Text>().text = string.Empty;
        BigpopupCancel();
        SmallpopupCancel();
        StopCoroutine("CorrectPopupOpen");
        Correct_Popup.SetActive(false);
        MiniGameDone = false;
        TempExit.SetActive(false);
    }

    public void TempNo()
    {
        TempExit.SetActive(false);
    }

    /// <summary>
    /// Only shows the confirmation panel; TempYes does the reset and TempNo closes it.
    /// </summary>
    public void Restart()
    {
        TempExit.SetActive(true);


    }

    /// <summary>
    /// Opening slides the background to x -150 and the side bar to 788; closing slides them to
    /// -1766 and 1178, both over 0.2 s.
    /// </summary>
    public void MiniGamePlay(bool MiniGameStatus)
    {
        BlackBg.SetActive(MiniGameStatus);

        GameObject BackgroundObj = GameObject.Find("MiniGameBg");
        RectTransform rect = BackgroundObj.GetComponent<RectTransform>();
        // While an iTween from an earlier call still runs on the background, the whole call is
        // skipped, including EasyTouch and button setup.
        if (!BackgroundObj.GetComponent<iTween>())
        {
            iTween.ValueTo(BackgroundObj, iTween.Hash(
                    "from", rect.anchoredPosition.x,
                    "to", (MiniGameStatus ? -150f :-1766),
                    "time", 0.2f,
                   "onupdate", (System.Action<object>)((val) =>
                   { rect.anchoredPosition = new Vector2((float)val, rect.anchoredPosition.y); }),
                 "oncomplete", "AnimationComplete",
                 "oncompletetarget", gameObject));

            GameObject SlidebarObj = GameObject.Find("SideBar");
            RectTransform rectSlidebar = SlidebarObj.GetComponent<RectTransform>();
            iTween.ValueTo(SlidebarObj, iTween.Hash(
                    "from", rectSlidebar.anchoredPosition.x,
                    "to", (MiniGameStatus ? 788f : 1178),
                    "time", 0.2f,
                   "onupdate", (System.Action<object>)((val) =>
                   { rectSlidebar.anchoredPosition = new Vector2((float)val, rectSlidebar.anchoredPosition.y); }),
                 "oncomplete", "AnimationCompleteSlidebar",
                 "oncompletetarget", gameObject));

            // Scene touch input is off while the mini game is open.
            GameObject.Find("EasyTouch").GetComponent<EasyTouch>().enable = !MiniGameStatus;

            if (MiniGameStatus)
            {
                CodeMonsterDetails();
            }
        }
        
    }
    /// <summary>
    /// After the side-bar slide ends, every CodeMonsterProperty under the side bar is enabled.
    /// </summary>
    void AnimationCompleteSlidebar()
    {
        Transform Side_Bar = GameObject.Find("SideBar").GetComponent<Transform>();
        foreach (Transform child in Side_Bar.GetComponentsInChildren<Transform>())
        {
            if (child.GetComponent<CodeMonsterProperty>() != null)
            {
                child.GetComponent<CodeMonsterProperty>().enabled = true;
            }
        }

    }

    /// <summary>
    /// Leaves the mini game: swaps music back, slides the panels out, closes popups, gives input
    /// back to "UICanvas" and stops any compile run.
    /// </summary>
    public void MiniGameDisable()
    {
        SoundManager.soundManagerObject.MiniGameBackGroundStop();
        SoundManager.soundManagerObject.PlayBackgroundSound();
        MiniGameEnble = false;
        MiniGamePlay(false);
        BigpopupCancel();
        SmallpopupCancel();
        if (GameObject.Find("UICanvas") != null)
        {
            GameObject.Find("UICanvas").GetComponent<CanvasGroup>().interactable = true;
        }

        Correct_Popup.SetActive(false);
        StopCompile();

    }
    /// <summary>
    /// CheckCode and CompileCode are stopped here and IsCompile cleared. Scrolling is turned back on
    /// because CheckCode turns it off.
    /// </summary>
    void StopCompile()
    {
        StopCoroutine("CheckCode");
        StopCoroutine("CompileCode");
        IsCompile = false;
        if (GameObject.Find("MiniGame"))
        {
            GameObject.Find("MiniGame").GetComponent<UnityEngine.UI.ScrollRect>().enabled = true;
        }
    }
    /// <summary>
    /// Opposite of MiniGameDisable; the panel slide also shows the buttons for the listed code
    /// monster types.
    /// </summary>
    public void MiniGameEnable()
    {
        MiniGameEnble = true;
        if (GameObject.Find("UICanvas") != null)
        {
            GameObject.Find("UICanvas").GetComponent<CanvasGroup>().interactable = false;
        }
        SoundManager.soundManagerObject.PauseBackgroundSound();
        SoundManager.soundManagerObject.MiniGameBackGround();
        MiniGamePlay(true);
    }

    /// <summary>
    /// Resets the board as TempYes does, hides all buttons, empties every box and clears the shared
    /// type list, so no button shows until the list is refilled.
    /// </summary>
    public void MiniGameEditorRestart()
    {
        TempYes();
        CodemonsterInitial();
        MiniGameEditornew();

        CodeMonsterManager.CodeMonsterTypeList.Clear();

        MiniGameDone = false;

    }

    /// <summary>
    /// Only removes the monster reference from each box; CodeMonsterFill.Reset is not called here.
    /// </summary>
    public void MiniGameEditornew()
    {
        if (GameObject.Find("MiniGame") != null)
        {
            Transform MiniGame = GameObject.Find("MiniGame").GetComponent<Transform>();
            foreach (Transform child in MiniGame.GetComponentsInChildren<Transform>())
            {
                if (child.GetComponent<CodeMonsterFill>() != null)
                {
                    child.GetComponent<CodeMonsterFill>().MonsterObj = null;

                }
            }
        }
    }

    public Text Level_Editor_Correct_Text;
    /// <summary>
    /// Sets the level editor result text to the LanguageController string for id.
    /// </summary>
    public void LanguageSetText(string id)
    {
        Level_Editor_Correct_Text.text = LanguageController.LanguageControllerObj.GetString(id);
    }
}

/// <summary>
/// Plain pair of integer coordinates, X and Y.
/// </summary>
public struct arrayindex
{
    public int X;
    public int Y;
    public arrayindex(int _X,int _Y)
    {
        X = _X;
        Y = _Y;
    }
}
