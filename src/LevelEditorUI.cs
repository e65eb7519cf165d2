/*
 * Runs the level editor's interface in a Unity scene. It covers the start panel where a size and
 * an act are picked, toggle-driven submenus that slide with iTween, dragging new pieces into the
 * level, switching between edit and play mode, and saving the level. Choices on the start panel
 * are written into static fields of LevelEditor and LevelEditorManager, which LevelStart,
 * MiniGameDifficultySet and LevelDataSave read later. New pieces are cloned under the "Platforms"
 * object and handed to the camera's MoveObj for dragging. Most methods find scene objects by name,
 * so those objects must exist whenever the methods run.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using JsonFx.Json;
using ParseX;

public class LevelEditorUI : MonoBehaviour {
	public GameObject EditorUI;
	public GameObject StartUI;
	public GameObject EditorUICanvas;
	public GameObject Grid;
	public GameObject Movermenu;
	public GameObject ObstacleMenu;
	public GameObject Objectsmenu;
	public GameObject ExitPopup;
	public GameObject HomeMenu;
	public GameObject BackMenu;
	public GameObject Loading;
	public GameObject LevelSaveUI;
	public GameObject InternetConnectionPopup;
	public GameObject MiniGameStatusUI;
	public GameObject LevelTestPopup;
	public GameObject LevelUploadPopup;
	public ToggleGroup Levelslect;
	public ToggleGroup ActSlect;
	public GameObject Act2tgl;
	public GameObject Act3tgl;
	/// <summary>
	/// Holds the piece currently being placed. InstanceObjects sets it and DragEndObj clears it.
	/// </summary>
	[HideInInspector]
	public GameObject DragObj;
	public GameObject Play_UI;
	public GameObject OpenInventory;
	public GameObject EasyInventoryMinigame;
	public GameObject MediumInventoryMinigame;
	public GameObject HardInventoryMinigame;

	/// <summary>
	/// Set by ActDisable to the first object found tagged Level1, Level2 or Level3, checked in that
	/// order.
	/// </summary>
	private GameObject actobjdis;
	/// <summary>
	/// Click counter for double-click detection. The first click opens a window of mouseTimerLimit
	/// seconds, and clicks inside that window only raise the count. The size selector and the act
	/// selector share the counter.
	/// </summary>
	private int mouseClicks = 0;
	private bool mouseClicksStarted = false;
	private float mouseTimerLimit = 0.25f;

	/// <summary>
	/// StartPos is where a new piece was spawned. DragEndObj compares it with EndPos to tell a real
	/// drag from a plain click.
	/// </summary>
	private Vector3 StartPos;
	private Vector3 EndPos;
	/// <summary>
	/// Whether the mini-game inventory panel is meant to be open. MiniGameInventorySet flips it and
	/// RestMiniGameInventory clears it.
	/// </summary>
	private bool openInvenotry = false;

	/// <summary>
	/// Cleared on every Start and set when a code monster drag begins in StartCMDrag.
	/// </summary>
	public static bool FirstTimeCodeMonster;
	/// <summary>
	/// codemonsterUIbtn is the inventory button last reported by CodeMonsterSetIndex.
	/// codemonsterDragged is the prefab from CodeMonsterObj, which StartCMDrag uses once and then
	/// clears.
	/// </summary>
	private GameObject codemonsterUIbtn;
	private GameObject codemonsterDragged;

    /// <summary>
    /// The text fields below are filled from localization keys by LanguageSet.
    /// </summary>
    public Text Hometxt;
    public Text SelectSizetxt;
    public Text SelectActtxt;

    public Text Act1txt;
    public Text Act2txt;
    public Text Act3txt;

    public Text Movertxt;
    public Text MoverHorizontaltxt;
    public Text MoverVerticaltxt;
    public Text MoverRotatetxt;
    public Text JumpPadtxt;

    public Text Obstacletxt;
    public Text ObstacleIcetxt;
    public Text ObstacleWoodtxt;
    public Text ObstacleStonetxt;
    public Text ObstacleGlasstxt;
    public Text ObstacleSteeltxt;
    public Text ObstacleCoaltxt;

    public Text LightAreatxt;
    public Text Floortxt;

    public Text Oktxt;

    public Text Uploadtxt;

    public Text Saveleveltxt;
    public Text SavelevelEnternametxt;
    public Text ValidateLevelname;
    public Text InternetConnectiontxt;
    public Text MiniGameStatustxt;

    public Text MiniGameDifficultytxt;

    public Text TerminalTitletxt;

    /// <summary>
    /// These difficulty labels are the source text that MiniGameDifficultySet copies into
    /// TerminalTitletxt.
    /// </summary>
    public Text TerminalEasytxt;
    public Text TerminalMediumtxt;
    public Text TerminalHardtxt;

    // Start
    void Start()
	{
        // Marks the editor as the active scene mode before anything else runs.
        MainMenu.sc = MainMenu.SceneMode.LevelEditor;

        FirstTimeCodeMonster=false;
        LanguageSet();
        // A stored LevelSet of 6 or more hides the Act2 toggle, and 11 or more also hides Act3. A
        // missing key reads as 0, so both toggles stay visible.
        if (PlayerPrefs.GetInt("LevelSet") >= 6)
        {
            Act2tgl.SetActive(false);
        }
        if (PlayerPrefs.GetInt("LevelSet") >= 11)
        {
            Act3tgl.SetActive(false);
        }

        TerminalTitletxt.text = TerminalEasytxt.text;
    }

	#region LevelStart UI
	/// <summary>
	/// Slides the start panel one page (1507 units) to the left. BackButton slides it back by the
	/// same amount.
	/// </summary>
	public void NextButton()
	{
		LevelStartManuAnim(false);
	}
	
	public void BackButton()
	{
		LevelStartManuAnim(true);
	}
	#endregion

	#region ExitPopup
	public void Home()
	{
		// The camera's movement and drag scripts are switched off while the popup is open, so
		// input behind it neither pans the view nor moves pieces.
		ExitPopup.SetActive(true);
		Camera.main.GetComponent<CameraMovement>().enabled=false;
        Camera.main.GetComponent<MoveObj>().enabled=false;
	}

	public void ExitPopupYes()
	{
		// Turns the camera scripts back on before loading the main menu.
		Camera.main.GetComponent<CameraMovement>().enabled=true;
        Camera.main.GetComponent<MoveObj>().enabled=true;
        Application.LoadLevel("MainMenu");
	}

	public void ExitPopupNo()
	{
		Camera.main.GetComponent<CameraMovement>().enabled=true;
        Camera.main.GetComponent<MoveObj>().enabled=true;
        ExitPopup.SetActive(false);
	}
	#endregion

	#region LevelSize Selection
	/// <summary>
	/// The first click schedules the check with Invoke. Later clicks within 0.25 s only raise the
	/// count. Example: two clicks 0.1 s apart give mouseClicks == 2 when the check runs, so it
	/// counts as a double click.
	/// </summary>
	public void ButtonClickForLevelSize()
	{
		mouseClicks++;
		if (mouseClicksStarted)
		{
			return;
		}
		mouseClicksStarted = true;
		Invoke("checkMouseDoubleClickForLevelSize", mouseTimerLimit);
	}

	void checkMouseDoubleClickForLevelSize()
	{
		// Two or more clicks commit the selected size and slide to the next page. Either way, both
		// counters are cleared so the next click starts a new window.
		if (mouseClicks > 1)
		{
			Debug.Log("Double Clickedd");
			LevelSelectToggle();
			NextButton();
		}
		else
		{
			Debug.Log("Single Clicked");
		}
		mouseClicksStarted = false;
		mouseClicks = 0;
	}

	/// <summary>
	/// Uses the name of the last active toggle in the group. With no active toggle, leveltype keeps
	/// its value and LevelEditor.levelsize is set to an empty string.
	/// </summary>
	public void LevelSelectToggle()
	{
		string name = string.Empty;
		IEnumerable<Toggle> activeToggles = Levelslect.ActiveToggles();
		foreach (Toggle t in activeToggles)
		{
			name = t.name;
		}
		if (name == "Small") {
			gameObject.GetComponent<LevelEditorManager>().leveltype=LevelEditorManager.LevelType.Small;
		}
		else if (name == "Medium") {
			gameObject.GetComponent<LevelEditorManager>().leveltype=LevelEditorManager.LevelType.Medium;
		}
		else if (name == "Large") {
			gameObject.GetComponent<LevelEditorManager>().leveltype=LevelEditorManager.LevelType.Large;
		}
		LevelEditor.levelsize = name;
	}

	public void BackToMenu() {
        Application.LoadLevel("MainMenu");
    }

	public void SmallLevelSelect(Toggle LevelSelect)
	{
		// When the toggle turns on, it also slides the start panel forward as NextButton does.
		if (LevelSelect.isOn) {
			gameObject.GetComponent<LevelEditorManager>().leveltype=LevelEditorManager.LevelType.Small;
            LevelStartManuAnim(false);
        }
		else {
			gameObject.GetComponent<LevelEditorManager>().leveltype=LevelEditorManager.LevelType.Small;
		}
	}
	#endregion
	
	#region LevelAct Selection
	/// <summary>
	/// Same double-click scheme as the size selector. A double click here commits the act and
	/// starts the editor directly.
	/// </summary>
	public void ButtonClickForLevelAct()
	{
		mouseClicks++;
		if (mouseClicksStarted)
		{
			return;
		}
		mouseClicksStarted = true;
		Invoke("checkMouseDoubleClickForLevelAct", mouseTimerLimit);
	}
	void checkMouseDoubleClickForLevelAct()
	{
		if (mouseClicks > 1)
		{
			Debug.Log("Double Clickedd");
			ActSelectToggle();
			LevelStart();
		}
		else
		{
			Debug.Log("Single Clicked");
		}
		mouseClicksStarted = false;
		mouseClicks = 0;
	}

	/// <summary>
	/// Writes the act to both static stores: the enum on LevelEditorManager and the toggle name on
	/// LevelEditor, which the save reads.
	/// </summary>
	public void ActSelectToggle()
	{
		string name = string.Empty;
		IEnumerable<Toggle> activeToggles = ActSlect.ActiveToggles();
		foreach (Toggle t in activeToggles)
		{
			Debug.Log("Act==>"+t.name);
			name = t.name;
		}
		if (name == "Act1") {
			LevelEditorManager.levelact=LevelEditorManager.LevelAct.Act1;
		}
		else if (name == "Act2") {
			LevelEditorManager.levelact=LevelEditorManager.LevelAct.Act2;
		}
		else if (name == "Act3") {
			LevelEditorManager.levelact=LevelEditorManager.LevelAct.Act3;
		}
		LevelEditor.levelact = name;
	}
	#endregion

	#region LevelTest
	/// <summary>
	/// Like Home, it freezes camera movement and dragging while the test popup is shown.
	/// LevelTestClose undoes this.
	/// </summary>
	public void LevelTestOpen()
	{
		Camera.main.GetComponent<CameraMovement>().enabled=false;
        Camera.main.GetComponent<MoveObj>().enabled=false;
		LevelTestPopup.SetActive(true);
	}

	public void LevelTestClose()
	{
		Camera.main.GetComponent<CameraMovement>().enabled=true;
        Camera.main.GetComponent<MoveObj>().enabled=true;
		LevelTestPopup.SetActive(false);
	}
	#endregion

	#region StartPanel
	public void LevelStart()
	{
        // Snaps the start panel to x = 1507 without animating, so the panel ends at a fixed spot
        // however far it had slid.
        GameObject menus = GameObject.Find("StartPanel");
        RectTransform rect = menus.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(1507, rect.anchoredPosition.y);

        StartUI.SetActive(false);
		EditorUI.SetActive(true);
		// Builds the base level first. Then Easy is applied, which resets the menus and inventory
		// and leaves openInvenotry false. MiniGameInventorySet then flips it to true and slides
		// the Easy panel open.
		gameObject.GetComponent<LevelEditorManager>().BasicLevelCreation();
        MiniGameDifficultySet("Easy");
        MiniGameInventorySet();
    }
	#endregion

	#region MiniGameStatus
	public void MiniGameStatusUIOpen()
	{
		MiniGameStatusUI.SetActive(true);
	}
	
	public void MiniGameStatusUIClose()
	{
		MiniGameStatusUI.SetActive(false);
	}
	#endregion

	#region Animation For EditorUi
	//moving the panels left and right
	void LevelStartManuAnim(bool back)
	{
		GameObject menus=GameObject.Find("StartPanel");
		RectTransform rect=menus.GetComponent<RectTransform>();
		iTween.ValueTo(menus,iTween.Hash("from",rect.anchoredPosition.x,"to",back?rect.anchoredPosition.x+1507:rect.anchoredPosition.x-1507,"time",0.5f,"onupdate",(Action<object>)((val)=>{rect.anchoredPosition=new Vector2((float)val,rect.anchoredPosition.y);}),"oncomplete","AnimationComplete","oncompletetarget",gameObject));
	}
	public void MoverMenu(Toggle t)
	{
		// Captures the toggle state first. Reset then clears the active toggles in the three
		// submenus, and HideSubMenu moves the Mover menu to sibling index 5. Open slides
		// MoverSubmenu to y = -477, and closed slides it to 170.
		bool open=t.isOn;
        Reset();
        HideSubMenu("Mover");
        GameObject Mtemp = GameObject.Find("MoverSubmenu");
		SubMenuOpen(open,Mtemp, 170f, -477f);
		if (open)
		SoundManager.soundManagerObject.EditorDropdownopen();
    }

	public void ObjectsMenu(Toggle t)
	{
		// Same flow as MoverMenu, but with the Objects submenu positions and no sound.
		bool open = t.isOn;
        Reset();
        HideSubMenu("Objects");
        GameObject Mtemp = GameObject.Find("ObjectsSubmenu");
		SubMenuOpen(open,Mtemp,433f,-461f);
    }

	public void ObjstaclesMenu(Toggle t)
	{
		bool open = t.isOn;
        Reset();
        HideSubMenu("Obstacles");
        GameObject Mtemp = GameObject.Find("ObstaclesSubmenu");
		SubMenuOpen(open,Mtemp,433f,-461f);
		if (open) {
			SoundManager.soundManagerObject.EditorDropdownopen();
		}
    }

    public void MiniGameMenu(Toggle t)
    {
        // Unlike the other main menus, this one does not reorder siblings before sliding.
        bool open = t.isOn;
        Reset();
        GameObject Mtemp = GameObject.Find("MiniGameSubmenu");
        SubMenuOpen(open, Mtemp, 176f,-135f);
        if (open)
            SoundManager.soundManagerObject.EditorDropdownopen();
    }

    public void MiniGameDifficultySet(string Difficulty)
    {
        string TerminalText = string.Empty;

        // An unrecognized string leaves the difficulty unchanged and TerminalText empty, so the
        // title ends up blank.
        if (Difficulty == "Easy")
        {
            LevelEditorManager.miniGameDifficulty = LevelEditorManager.MiniGameDifficulty.Easy;
            TerminalText = TerminalEasytxt.text;
        }
        else if (Difficulty == "Medium")
        {
            TerminalText = TerminalMediumtxt.text;
            LevelEditorManager.miniGameDifficulty = LevelEditorManager.MiniGameDifficulty.Medium;
        }
        else if (Difficulty == "Hard")
        {
            TerminalText = TerminalHardtxt.text;
            LevelEditorManager.miniGameDifficulty = LevelEditorManager.MiniGameDifficulty.Hard;
        }
        // Closes all menus and returns every inventory panel to its closed state. The headline is
        // written and then replaced by the difficulty label.
        RestMain();
        Reset();
        RestMiniGameInventory();
        TerminalLanguageSet();
        TerminalTitletxt.text = TerminalText;
        // Code monsters already placed are removed, because the inventory was just reset and shows
        // all of them as available again.
        DestroyCodeMonsterObj();
        // The enum is stored as an int for the save data and also passed to the mini-game UI.
        LevelEditor.miniGameDifficultyeditor = ((int)LevelEditorManager.miniGameDifficulty);
        GameObject.Find("MiniGameUI").GetComponent<MiniGameUI1>().setMiniGame((int)LevelEditorManager.miniGameDifficulty);
    }
    
	public void Floor(GameObject g)
	{
		// Spawns the floor piece, then turns off the active toggles of the main EditorUI group,
		// the same step RestMain performs.
		Reset();
		InstanceObjects(g,"Floor");
		IEnumerable<Toggle> Stemp = GameObject.Find("EditorUI").GetComponent<ToggleGroup>().ActiveToggles();
		foreach(Toggle Stemp1 in Stemp)
		{
			Stemp1.isOn=false;
		}
	}

    /// <summary>
    /// Each placement handler below closes the submenus and main toggles, then spawns a clone of
    /// the given prefab to drag.
    /// </summary>
    public void Obstacles(GameObject g)
    {
        Reset();
        RestMain();
        InstanceObjects(g,"Obstacles");
    }

	
	public void Terminal(GameObject g)
	{
		Reset();
		RestMain();
		InstanceObjects(g,"Terminal");
	}

    public void Portal(GameObject g)
    {
        Reset();
        RestMain();
        InstanceObjects(g,"Portal");
    }

	public void CheckPoint(GameObject g)
	{
		Reset();
		RestMain();
		InstanceObjects(g,"CheckPoint");
	}

    public void LightSwitch(GameObject g)
    {
        Reset();
        RestMain();
        InstanceObjects(g,"LightSwitch");
    }

    public void CodeMonsters(GameObject g)
    {
        Reset();
        RestMain();
        InstanceObjects(g, "CodeMonsters");
    }

    public void JumpPad(GameObject g)
    {
        Reset();
        RestMain();
        InstanceObjects(g,"JumpPad");
    }

    public void Rotate(GameObject g)
    {
        Reset();
        RestMain();
        InstanceObjects(g,"Rotate");
    }

    public void Vertical(GameObject g)
    {
        Reset();
        RestMain();
        InstanceObjects(g,"Vertical");
    }

    public void Horizontal(GameObject g)
    {
        Reset();
        RestMain();
        InstanceObjects(g,"Horizontal");
    }

	public void LightArea(GameObject g)
	{
		Reset();
		RestMain();
		InstanceObjects(g,"LightArea");
	}

    public void HorizontalMenu(Toggle t)
    {
        // The second-level submenus slide along x over 0.15 s. Open moves to x = 677, and closed
        // moves to the last argument.
        bool open = t.isOn;
        GameObject Mtemp = GameObject.Find("HorizontalSubmenu");
        SubMenuHorizontalMoverOpen(open, Mtemp, 677f, 116f);
		if (open)
			SoundManager.soundManagerObject.EditorDropdownopen();
    }

    public void VerticalMenu(Toggle t)
    {
        bool open = t.isOn;
        GameObject Mtemp = GameObject.Find("VerticalSubmenu");
        SubMenuHorizontalMoverOpen(open, Mtemp, 677f, 116f);
		if (open)
			SoundManager.soundManagerObject.EditorDropdownopen();
    }


    public void RotateMenu(Toggle t)
    {
        bool open = t.isOn;
        GameObject Mtemp = GameObject.Find("RotateSubmenu");
        SubMenuHorizontalMoverOpen(open, Mtemp, 677f, 116f);
		if (open)
			SoundManager.soundManagerObject.EditorDropdownopen();
    }

    public void PortalMenu(Toggle t)
    {
        bool open = t.isOn;
        GameObject Mtemp = GameObject.Find("PortalSubmenu");
        // The Portal, code monster, Terminal and Misc panels below use the same open x of 677 and
        // differ only in their closed x.
        SubMenuHorizontalMoverOpen(open, Mtemp, 677f, -56f);
    }

    public void Monster1to5(Toggle t)
    {
        bool open = t.isOn;
        GameObject Mtemp = GameObject.Find("Codemonster5Submenu");
        SubMenuHorizontalMoverOpen(open, Mtemp, 677f,-205f);
    }

    public void Monster6to11(Toggle t)
    {
        bool open = t.isOn;
        GameObject Mtemp = GameObject.Find("Codemonster11Submenu");
        SubMenuHorizontalMoverOpen(open, Mtemp, 677f,-380f);
    }

    public void Monster12to17(Toggle t)
    {
        bool open = t.isOn;
        GameObject Mtemp = GameObject.Find("Codemonster17Submenu");
        SubMenuHorizontalMoverOpen(open, Mtemp, 677f, -380f);
    }

    public void TerminalMenu(Toggle t)
    {
        bool open = t.isOn;
        GameObject Mtemp = GameObject.Find("TerminalSubmenu");
        SubMenuHorizontalMoverOpen(open, Mtemp, 677f, 300f);
    }

    public void MiscMenu(Toggle t)
    {
        bool open = t.isOn;
        GameObject Mtemp = GameObject.Find("MiscSubmenu");
        SubMenuHorizontalMoverOpen(open,Mtemp,677f,90f);
    }

    /// <summary>
    /// Vertical slide over 0.3 s. Open moves to Min and closed to Max. Example: MoverMenu opening
    /// tweens y to -477.
    /// </summary>
    void SubMenuOpen(bool open,GameObject GTemp,float Max,float Min)
	{
		RectTransform rect=GTemp.GetComponent<RectTransform>();
		iTween.ValueTo(GTemp,iTween.Hash("from",rect.anchoredPosition.y,"to",open?Min:Max,"time",0.3f,"onupdate",(Action<object>)((val)=>{rect.anchoredPosition=new Vector2(rect.anchoredPosition.x,(float)val);}),"oncomplete","AnimationComplete","oncompletetarget",gameObject));
    }


    /// <summary>
    /// Horizontal slide. Here open moves to Max, the reverse of SubMenuOpen.
    /// </summary>
    void SubMenuHorizontalMoverOpen(bool open, GameObject GTemp, float Max,float Min)
    {
        RectTransform rect = GTemp.GetComponent<RectTransform>();
        iTween.ValueTo(GTemp, iTween.Hash("from", rect.anchoredPosition.x, "to", open ? Max : Min, "time", 0.15f, "onupdate", (Action<object>)((val) => { rect.anchoredPosition = new Vector2((float)val, rect.anchoredPosition.y); }), "oncomplete", "AnimationComplete", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Moving the named menu to sibling index 5 changes its draw order on the canvas. Later
    /// siblings draw over earlier ones. Unknown names change nothing.
    /// </summary>
    void HideSubMenu(string name)
	{
		if (name=="Objects") {
			Objectsmenu.GetComponent<RectTransform>().SetSiblingIndex(5);
		}
		if (name=="Obstacles") {
			ObstacleMenu.GetComponent<RectTransform>().SetSiblingIndex(5);
		}
		if (name=="Mover") {
			Movermenu.GetComponent<RectTransform>().SetSiblingIndex(5);
		}
	}

	void RestMain()
	{
		// Clears every active toggle in the main EditorUI toggle group.
		IEnumerable<Toggle> Stemp = GameObject.Find("EditorUI").GetComponent<ToggleGroup>().ActiveToggles();
		foreach(Toggle Stemp1 in Stemp)
		{
			Stemp1.isOn=false;
		}
	}

	public void Reset()
	{
		// Each of the three submenus must exist and carry a ToggleGroup when this runs, since each
		// is found by name and used at once.
		IEnumerable<Toggle> Stemp = GameObject.Find("MoverSubmenu").GetComponent<ToggleGroup>().ActiveToggles();
		foreach(Toggle Stemp1 in Stemp)
		{
			Stemp1.isOn=false;
		}
		IEnumerable<Toggle> Stemp1obs = GameObject.Find("ObstaclesSubmenu").GetComponent<ToggleGroup>().ActiveToggles();
		foreach(Toggle Stemp1obs1 in Stemp1obs)
		{
			Stemp1obs1.isOn=false;
		}
        IEnumerable<Toggle> Stempminigame = GameObject.Find("MiniGameSubmenu").GetComponent<ToggleGroup>().ActiveToggles();
        foreach (Toggle istemp in Stempminigame)
        {
            istemp.isOn = false;
        }
    }
	#endregion

	#region PlayButton
	public void PlayGame()
	{
        // false means play mode. PlayStaus(true) restores edit mode.
        PlayStaus (false);
	}
	
	void PlayStaus (bool Status){

        // Every play session from the editor sets the level id to Level35, whatever was built.
        LevelManager.levels = LevelManager.Level.Level35;
        Camera.main.GetComponent<CameraMovement>().enabled=Status;
        Camera.main.GetComponent<MoveObj>().enabled=Status;
		Grid.SetActive(Status);
		EditorUI.SetActive(Status);
		// UIManager is enabled only in play mode, the opposite of the grid, editor UI and camera
		// scripts.
		GameObject.Find("UIManager").GetComponent<UIManager>().enabled=!Status;
		HomeMenu.SetActive(Status);
        // Runs SetObj on every ObjectManager under Platforms, whichever mode is being entered.
        AllObjectSet();
	}

	public void LevelEditorBack()
	{
        // Restores time in case play mode left it paused, then closes the gameplay popups before
        // returning to edit mode.
        Time.timeScale = 1;
        GameObject.Find("UIManager").GetComponent<UIManager>().GameWinPopup(false);
        GameObject.Find("UIManager").GetComponent<UIManager>().GameOverPopup(false);
        GameObject.Find("UIManager").GetComponent<UIManager>().ExitPopupNo();
        GameObject.Find("UIManager").GetComponent<UIManager>().BacktoScene();
        SoundManager.soundManagerObject.PauseBackgroundSound();
        LevelLevelSaveUIClose();
        PlayStaus(true);
        // Objects are reset after edit mode is restored. The act-specific hiding runs one frame
        // later in ActDisable.
        AllObjectReset();
		StartCoroutine("ActDisable");
	}

	IEnumerator ActDisable()
	{
		// Waits until the end of the frame, so the changes made by LevelEditorBack have taken
		// effect before the scene is searched.
		yield return new WaitForEndOfFrame();
        if (GameObject.FindGameObjectWithTag("Level1")!=null)
        {
			Debug.Log("disabl232e");
            actobjdis = GameObject.FindGameObjectWithTag("Level1");
        }
        else if(GameObject.FindGameObjectWithTag("Level2")!=null)
        {
            actobjdis = GameObject.FindGameObjectWithTag("Level2");
        }
        else if(GameObject.FindGameObjectWithTag("Level3")!=null)
        {
            actobjdis = GameObject.FindGameObjectWithTag("Level3");
        }
        // Looks through the act root and its descendants. For each descendant tagged ActDisable,
        // it disables layerManager and hides the mesh renderers of that object's descendants.
        foreach (Transform obj in actobjdis.transform.GetComponentsInChildren<Transform>())
        {
			if(obj.tag=="ActDisable")
		    {
				obj.GetComponent<layerManager>().enabled = false;
					foreach (Transform obj1 in obj.transform.GetComponentsInChildren<Transform>())
			        {
						// GetComponentsInChildren includes the object itself, so this check skips
						// the ActDisable object's own renderer.
						if (obj1 != obj.transform)
				        {
					        if (obj1.GetComponent<MeshRenderer>() != null)
					        {
						        obj1.GetComponent<MeshRenderer>().enabled = false;
					        }
				        }
			        }
				Debug.Log("disable");
		    }
        }
    }

    void AllObjectSet()
    {
        // Only objects carrying an ObjectManager are affected. Platforms itself and plain child
        // transforms are skipped.
        foreach (Transform obj in GameObject.Find("Platforms").GetComponentsInChildren<Transform>())
        {
            if (obj.GetComponent<ObjectManager>())
            {
                obj.GetComponent<ObjectManager>().SetObj();
            }
        }
    }

    void AllObjectReset()
    {
        foreach (Transform obj in GameObject.Find("Platforms").GetComponentsInChildren<Transform>())
        {
            if (obj.GetComponent<ObjectManager>())
            {
                obj.GetComponent<ObjectManager>().Reset();
            }
        }
    }

    /// <summary>
    /// Named as the oncomplete target of the submenu tweens. It does nothing.
    /// </summary>
    void AnimationComplete()
	{
	}

	void InstanceObjects(GameObject gnew,string type)
	{
	
		print("InstanceObjects");
		DragObj = null;
		StartPos=Vector3.zero;
		// ScreenToWorldPoint takes z as distance from the camera. Example: a prefab at z = 0 is
		// placed on the plane 10 units in front of the camera, under the cursor.
		Vector3 Temppos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,(gnew.transform.position.z+10)));
        GameObject newgame = Instantiate(gnew) as GameObject;
        // Takes x and y from the cursor and keeps the clone's own z.
        newgame.transform.position = new Vector3(Temppos.x, Temppos.y,newgame.transform.position.z);
		StartPos=newgame.transform.position;
		DragObj=newgame;
        // Hands the clone to the camera's MoveObj as the dragged object and turns off camera
        // panning while it drags.
        Camera.main.GetComponent<MoveObj>().GTemp = DragObj;
        Camera.main.GetComponent<MoveObj>().dragstart=true;
		Camera.main.GetComponent<CameraMovement>().enabled=false;
		// Parenting under Platforms makes the piece visible to the save, reset and code-monster
		// loops, which all scan that object.
		newgame.transform.SetParent(GameObject.Find("Platforms").transform);
		SoundManager.soundManagerObject.EditorMoveObject ();
	}

	public void DragEndObj()
	{
		print("DragEndObj");
		EndPos=Vector3.zero;
		if(DragObj!=null)
		{
		EndPos=DragObj.transform.position;
			// Vector2.Distance ignores z. A piece that ends under 1.6 units from its spawn point
			// counts as a click without a drag and is destroyed. Example: a spawn at (0,0) and a
			// drop at (1,1) gives about 1.41, so the piece is destroyed.
			if (Vector2.Distance(StartPos,EndPos) <1.6f) {
				print("NoMoventment: Destroy!");
				Destroy(DragObj);
			}
			print("-< NULL");
			// Cleared in both cases, so a second call without a new spawn does nothing.
			DragObj = null;
		}
	}

	public void LevelUploadPopupOpen()
	{
		LevelUploadPopup.SetActive(true);
		// The game-over flag is raised while the popup is open and lowered when it closes. The
		// save dialog does the same.
		playerMovement.isGameOver = true;
	}

	public void LevelUploadPopupClose()
	{
		playerMovement.isGameOver = false;
		LevelUploadPopup.SetActive(false);
	}

	public void LevelSaveUIOpen()
	{
		playerMovement.isGameOver = true;
		LevelSaveUI.SetActive(true);
	}
		
	public void GetLevelName(InputField Name)
	{
		// The name is stored before the checks. The save starts only when the filter's
		// CheckwordAvailable returns false and the name is not empty. Otherwise nothing happens.
		LevelEditor.levelname=Name.text;
        if (!gameObject.GetComponent<Filtertxt>().CheckwordAvailable(Name.text) && !string.IsNullOrEmpty(Name.text))
        {
            StartCoroutine("LevelSave");
        }
        else
        {
        }
	}

	IEnumerator LevelSave()
	{
		// With a connection, it shows the loading view, hides the editor and gameplay UI, and
		// waits for the LevelEditor component's save coroutine. After that it returns to the main
		// menu. Without a connection, only the warning popup opens.
		if (LevelEditor.IsInternetConnection()) {

			Loading.SetActive (true);
			EditorUICanvas.SetActive (false);
            GameObject.Find("UIManager").GetComponent<UIManager>().gameplay.SetActive(false);
            yield return StartCoroutine (GetComponent<LevelEditor> ().LevelDataSave ());
			BackToMenu();
		}
		else
		{
			InternetConnectionPopup.SetActive(true);
		}
	}

	IEnumerator LevelDataSave()
    {
		// Builds the save record from the static selections, with a fixed LevelId of 1 and today's
		// date.
		LevelEditor.LevelEditorObj LevelEditorSave = new LevelEditor.LevelEditorObj();
		string datasave=null;
		LevelEditorSave.LevelId=1;
        LevelEditorSave.LevelName=LevelEditor.levelname; 
		LevelEditorSave.LevelSize=LevelEditor.levelsize;
        LevelEditorSave.LevelAct = LevelEditor.levelact;
        LevelEditorSave.MiniGameDifficulty= LevelEditor.miniGameDifficultyeditor;
		LevelEditorSave.Date= DateTime.Today;
		LevelEditorSave.ObjectDetails = new List<LevelEditor.ObjectDetailsClone>();
		// Records each ObjectManager under Platforms by type name, tag and grid indices from
		// MoveObj.Getarrayindex. Code monsters are stored by their specific monster type instead
		// of the generic type.
		foreach (Transform obj in GameObject.Find("Platforms").GetComponentsInChildren<Transform>())
        {
			if (obj.GetComponent<ObjectManager>()) {
				string nameobj;
				if(obj.GetComponent<ObjectManager>().ObjType.ToString()=="CodeMonsters")
				{
					nameobj=obj.GetComponent<ObjectManager>().currcodemonster.ToString();
				}
				else
				{
					nameobj=obj.GetComponent<ObjectManager>().ObjType.ToString();
				}
			LevelEditorSave.ObjectDetails.Add(new LevelEditor.ObjectDetailsClone(nameobj,obj.tag,MoveObj.Getarrayindex(obj.gameObject).X,MoveObj.Getarrayindex(obj.gameObject).Y));
			}
		}
		string leveldata=JsonWriter.Serialize (LevelEditorSave);
		print ("Saved.");
		// Metadata sent with the save includes a creator entry and this device's unique
		// identifier.
		var metaData = new Dictionary<string, string>();
        metaData["creator"] = "Jane Sample";
        metaData["device"] = SystemInfo.deviceUniqueIdentifier;
		Backend.SaveLevel (LevelEditor.levelname ,LevelEditor.levelact,LevelEditor.levelsize, leveldata, data=>datasave=data,metaData);
        // Polls once per frame. The coroutine ends only after the save callback has delivered a
        // non-null string.
        while (datasave == null)
		{
			yield return null;
		}
	}

	private void DestroyCodeMonsterObj()
    {
        // Destroy takes effect at the end of the frame, so removing objects while walking this
        // array does not disturb the loop.
        foreach (Transform obj in GameObject.Find("Platforms").GetComponentsInChildren<Transform>())
        {
            if (obj.GetComponent<ObjectManager>())
            {
                if (obj.GetComponent<ObjectManager>().ObjType.ToString() == "CodeMonsters")
                {
                    Destroy(obj.gameObject);
                }
            }
        }
    }

	public void InternetConnectionPopupClose()
	{
		InternetConnectionPopup.SetActive(false);
	}

	public void LevelLevelSaveUIClose()
	{
		LevelSaveUI.SetActive(false);
		playerMovement.isGameOver = false;
    }


    public void MiniGameInventorySet()
    {
        // Each call flips the panel between open and closed. When opening, the open button is
        // hidden at once. When closing, MiniGameInventoryStatus shows it again only after the
        // tween ends.
        openInvenotry = !openInvenotry;
        if (openInvenotry)
        {
            OpenInventory.SetActive(!openInvenotry);
        }
        // All three panels are hidden first, so only the panel for the current difficulty is
        // shown. Example: Easy slides x to 201 when opening and to -71 when closing.
        RestMiniGameInventoryObj();
        if (LevelEditorManager.miniGameDifficulty == LevelEditorManager.MiniGameDifficulty.Easy)
        {
            EasyInventoryMinigame.SetActive(true);
            MiniGameInventoryOpen(openInvenotry, EasyInventoryMinigame, 201f, -71f);
        }
        else if (LevelEditorManager.miniGameDifficulty == LevelEditorManager.MiniGameDifficulty.Medium)
        {
            MediumInventoryMinigame.SetActive(true);
            MiniGameInventoryOpen(openInvenotry, MediumInventoryMinigame, 343f, -245f);
        }
        else
        {
            HardInventoryMinigame.SetActive(true);
            MiniGameInventoryOpen(openInvenotry,HardInventoryMinigame, 487f,-384f);
        }
    }


    private void RestMiniGameInventoryObj()
    {
        EasyInventoryMinigame.SetActive(false);
        MediumInventoryMinigame.SetActive(false);
        HardInventoryMinigame.SetActive(false);
    }

    private void RestMiniGameInventory()
    {
        // Puts each panel back at its closed x (-71, -245, -384, each at y 93), which matches the
        // closed targets in MiniGameInventorySet. It then re-enables every slot and hides the
        // panels.
        openInvenotry = false;
        OpenInventory.SetActive(true);
        EasyInventoryMinigame.GetComponent<RectTransform>().anchoredPosition = new Vector2(-71, 93);
        ResetMiniGameInvenotryUI(EasyInventoryMinigame);
        EasyInventoryMinigame.SetActive(false);
        MediumInventoryMinigame.GetComponent<RectTransform>().anchoredPosition = new Vector2(-245,93);
        ResetMiniGameInvenotryUI(MediumInventoryMinigame);
        MediumInventoryMinigame.SetActive(false);
        HardInventoryMinigame.GetComponent<RectTransform>().anchoredPosition = new Vector2(-384, 93);
        ResetMiniGameInvenotryUI(HardInventoryMinigame);
        HardInventoryMinigame.SetActive(false);
    }



    private void ResetMiniGameInvenotryUI(GameObject Gtemp)
    {
        // Every descendant with a CanvasGroup counts as a slot. Its first child must hold the
        // Image that is turned back on.
        foreach(RectTransform Itemp in Gtemp.GetComponentsInChildren<RectTransform>())
        {
            if (Itemp.GetComponent<CanvasGroup>())
            {
                Itemp.GetComponent<CanvasGroup>().blocksRaycasts = true;
                Itemp.transform.GetChild(0).GetComponent<Image>().enabled = true;
            }
        }
    }


    void MiniGameInventoryOpen(bool open, GameObject GTemp, float Max, float Min)
    {
        RectTransform rect = GTemp.GetComponent<RectTransform>();
        // 0.2 s horizontal slide. Open moves to Max, and the tween then calls
        // MiniGameInventoryStatus.
        iTween.ValueTo(GTemp, iTween.Hash("from", rect.anchoredPosition.x, "to", open ? Max : Min, "time", 0.2f, "onupdate", (Action<object>)((val) => { rect.anchoredPosition = new Vector2((float)val, rect.anchoredPosition.y); }), "oncomplete", "MiniGameInventoryStatus", "oncompletetarget", gameObject));
    }

    public void CodeMonsterSetIndex(GameObject btn)
    {
        codemonsterUIbtn= btn;
    }

    public void CodeMonsterObj(GameObject g)
    {
        codemonsterDragged = g;
    }

    public void StartCMDrag()
    {
        // Does nothing unless CodeMonsterObj has supplied a prefab. codemonsterUIbtn must also
        // have been set through CodeMonsterSetIndex.
        if (codemonsterDragged == null)
            return;
        // The prefab's name is passed as the type label. The button's icon is hidden, and the
        // prefab is cleared so one selection spawns only once.
        InstanceObjects(codemonsterDragged,codemonsterDragged.name);
        FirstTimeCodeMonster = true;
        codemonsterUIbtn.transform.GetChild(0).GetComponent<Image>().enabled = false;      
        codemonsterDragged = null;
    }

    public void CodeMonsterDragEndObj(bool ObjStatus,string Codemonstername)
    {
        // Routes to the inventory panel for the current difficulty. Any value other than Easy or
        // Medium uses the Hard panel.
        if (LevelEditorManager.miniGameDifficulty == LevelEditorManager.MiniGameDifficulty.Easy)
        {
            SetInventoryMiniGame(EasyInventoryMinigame,Codemonstername,ObjStatus);
        }
        else if(LevelEditorManager.miniGameDifficulty== LevelEditorManager.MiniGameDifficulty.Medium)
        {
            SetInventoryMiniGame(MediumInventoryMinigame, Codemonstername, ObjStatus);
        }
        else
        {
            SetInventoryMiniGame(HardInventoryMinigame, Codemonstername, ObjStatus);
        }
    }

    private void SetInventoryMiniGame(GameObject Gnew,string Cname,bool Cstatus)
    {
        // GetComponentInChildren<Transform> returns Gnew's own transform. Looping over a Transform
        // visits its direct children, so only first-level slots are matched.
        foreach (Transform g in Gnew.GetComponentInChildren<Transform>())
        {
            if (g.GetComponent<MiniGameInventory>() != null)
            {
                // A slot matches when its cmtype text equals the given name. false hides its icon
                // and blocks clicks on it, and true restores both.
                if(Cname == g.GetComponent<MiniGameInventory>().cmtype.ToString())
                {
                    g.transform.GetChild(0).GetComponent<Image>().enabled = Cstatus;
                    g.GetComponent<CanvasGroup>().blocksRaycasts = Cstatus;
                }
            }
        }
    }

    void MiniGameInventoryStatus()
    {
        // Runs when an inventory tween ends and shows the open button again only if the panel was
        // closed.
        if (!openInvenotry)
        {
            OpenInventory.SetActive(!openInvenotry);
        }
    }

    private void LanguageSet()
    {
        Hometxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_Home");
        SelectSizetxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Select_Size");
        SelectActtxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Select_Act");

        Act1txt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Select_Act_Forest");
        Act2txt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Select_Act_Suburbs");
        Act3txt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Select_Act_City");

        Movertxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_Mover");
        MoverHorizontaltxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_Mover_Horizontal");
        MoverVerticaltxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_Mover_Vertical");
        MoverRotatetxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_Mover_Rotate");
        JumpPadtxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_Mover_Jump");

        Obstacletxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_Obstacles");
        ObstacleIcetxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_Obstacles_Ice");
        ObstacleWoodtxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_Obstacles_Wood");
        ObstacleStonetxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_Obstacles_Stone");
        ObstacleGlasstxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_Obstacles_Glass");
        ObstacleSteeltxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_Obstacles_Steel");
        ObstacleCoaltxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_Obstacles_Coal");

        LightAreatxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_LightArea");

        Floortxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_Floor");

        Oktxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_OK");

        Uploadtxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_Upload");

        Saveleveltxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_SaveLevel");
        SavelevelEnternametxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Interface_SaveLevel_Enter");
        InternetConnectiontxt.text = LanguageController.LanguageControllerObj.GetString("Warning_Internet_Connection");
        MiniGameStatustxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Warning");

        // The headline is written before the difficulty labels are filled. Start then replaces it
        // with the Easy label.
        TerminalLanguageSet();
        TerminalEasytxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Select_Terminal_Diff_Easy");
        TerminalMediumtxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Select_Terminal_Diff_Medium");
        TerminalHardtxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Select_Terminal_Diff_Hard");
    }


    private void TerminalLanguageSet()
    {
        TerminalTitletxt.text = LanguageController.LanguageControllerObj.GetString("Level_Editor_Select_Terminal_Diff_Headline");
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// Applies the same Easy setup as LevelStart, one frame late.
    /// </summary>
    IEnumerator DelayedStart() {
        yield return new WaitForEndOfFrame();
         MiniGameDifficultySet("Easy");
        MiniGameInventorySet();
    }
	#endregion
}
