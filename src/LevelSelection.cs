/*
 * Drives the level-select screen. Start seeds the LevelSet and Controller PlayerPrefs keys, reads
 * the unlocked count into unlocklevelno and polls CheckLevelUnlock every 3 seconds to unlock
 * buttons and act images. Clicks go to LevelSelect, which turns a two-digit act-and-level name
 * into an index from 1 to 15. It then shows the unlock panel, ignores the click, or sets
 * SceneLoading.LoadLevelName and loads the Loading scene. While Controller is 0, only the first
 * five levels open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {

	public Button[] LevelSelectionBtn;
	public Sprite UnlockBtnNormal;
	public Sprite UnlockBtnHover;
	/// <summary>
	/// Holds the count of unlocked levels read from LevelSet and capped at 15 in Start; buttons 0
	/// to unlocklevelno-1 are the ones unlocked.
	/// </summary>
	int unlocklevelno;

	public Text LevelSelecttxt;
	public Text LevelSelectAct1txt;
	public Text LevelSelectAct2txt;
	public Text LevelSelectAct3txt;
	
	public Text LevelAct11txt;
	public Text LevelAct12txt;
	public Text LevelAct13txt;
	public Text LevelAct14txt;
	public Text LevelAct15txt;

	public Text LevelAct21txt;
	public Text LevelAct22txt;
	public Text LevelAct23txt;
	public Text LevelAct24txt;
	public Text LevelAct25txt;

	public Text LevelAct31txt;
	public Text LevelAct32txt;
	public Text LevelAct33txt;
	public Text LevelAct34txt;
	public Text LevelAct35txt;

	public Image Act2img;
	public Image Act3img;

	public GameObject loading;
	public Text LoadingText;

	public GameObject unlock;
	public Text unlockText;
	public Sprite enabledImage;

	// Use this for initialization
	void Start () {

		SoundManager.soundManagerObject.playMainMenuBackGround();

		if(!PlayerPrefs.HasKey("LevelSet"))
		{
			PlayerPrefs.SetInt("LevelSet",1);
		}

		if(!PlayerPrefs.HasKey("Controller"))
		{
			PlayerPrefs.SetInt("Controller",0);
		}

		unlocklevelno = PlayerPrefs.GetInt("LevelSet");

		// The cap keeps the unlock loop within the 15 buttons even if LevelSet grows past 15.
		if(unlocklevelno >15)
		{
			unlocklevelno =15;
		}

		Debug.Log("unlock level==>" + unlocklevelno);

		// Polling lets a Controller change made while this screen is open show up within 3
		// seconds.
		InvokeRepeating("CheckingContinuosly",0.0f,3.0f);

		LanguageSet();


	}
	 public void CheckLevelUnlock(){

		// Button i is level i+1, so LevelSelectionBtn needs at least unlocklevelno entries.
		for(int i =0; i< unlocklevelno ; i++)
		{
			// With Controller at 0, indices 5 and up, which are acts 2 and 3, stay locked.
			if(i>=5 && PlayerPrefs.GetInt("Controller")==0)
			{
				continue;
			}
			LevelSelectionBtn[i].image.sprite = UnlockBtnNormal;
			SpriteState spriteState = new SpriteState();
			spriteState.highlightedSprite = UnlockBtnHover;
			spriteState.pressedSprite = UnlockBtnHover;			
			LevelSelectionBtn[i].spriteState = spriteState;
			LevelSelectionBtn[i].interactable = true;

			// Indices 5 and 10 are the first levels of acts 2 and 3, so each act image changes
			// when its first level unlocks.
			if(i==5)
			{
				Act2img.color= new Color(255,255,255,255);
			}
			if(i==10)
			{
				Act3img.color= new Color(255,255,255,255);
			}

			// With Controller at 1 nothing is skipped, so one pass sets every unlocked button and
			// polling stops.
			if(PlayerPrefs.GetInt("Controller")==1)
			{
				CancelInvoke("CheckingContinuosly");
			}
		}
		 	
	}


	public void BackToMenu(){
		Application.LoadLevel("MainMenu");
	}

	public void LevelSelect(string LevelName){
	
		int val = int.Parse(LevelName);

		// Maps act and level digits to a linear index: 11-15 give 1-5, 21-25 give 6-10 and 31-35
		// give 11-15; for 23, 23 - 20 + 5 = 8. int.Parse throws on a name that is not a number.
		if(val>30)
		{
			val = val -30 + 10;
		}
		else if(val>20)
		{
			val = val -20 + 5;
		}
		else if(val>10)
		{
			val = val -10;
		}

		print("level "+val+" unl "+unlocklevelno);
		// This check comes first, so with Controller at 0 any act 2 or 3 level shows the unlock
		// panel whether or not it is unlocked.
		if(val>5 && PlayerPrefs.GetInt("Controller")==0)
		{
			unlock.SetActive(true);
			return;
		}

		if(val>unlocklevelno)
		{
			return;
		}

		// The scene name uses the raw button string, such as Level23, not the linear index.
		SceneLoading.LoadLevelName="Level"+LevelName;
		Application.LoadLevel("Loading");
	}

	void CheckingContinuosly(){
		CheckLevelUnlock();
	}

	void OnDisable()
	{
		CancelInvoke("CheckingContinuosly");
	}

	void LanguageSet()
	{
		LevelSelecttxt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Headline");
		LevelSelectAct1txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Act1");
		LevelSelectAct2txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Act2");
		LevelSelectAct3txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Act3");

		LevelAct11txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Level_1_1");
		LevelAct12txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Level_1_2");
		LevelAct13txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Level_1_3");
		LevelAct14txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Level_1_4");
		LevelAct15txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Level_1_5");
									
		LevelAct21txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Level_2_1");
		LevelAct22txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Level_2_2");
		LevelAct23txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Level_2_3");
		LevelAct24txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Level_2_4");
		LevelAct25txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Level_2_5");
									
		LevelAct31txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Level_3_1");
		LevelAct32txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Level_3_2");
		LevelAct33txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Level_3_3");
		LevelAct34txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Level_3_4");
		LevelAct35txt.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Level_3_5");

		unlockText.text=LanguageController.LanguageControllerObj.GetString("Single_Player_Overview_Unlock");
	}

	IEnumerator textchnage()
	{
		Debug.Log("Come once");
		// One cycle shows zero to three dots over 0.1 + 0.4 + 0.8 + 1.2 + 1.6 = 4.1 seconds, then
		// starts a fresh copy of itself, so the animation repeats indefinitely.
		yield return new WaitForSeconds(0.1f);
		LoadingText.GetComponent<Text>().text = LanguageController.LanguageControllerObj.GetString("Loading_Screen")+"";
		yield return new WaitForSeconds(0.4f);
		LoadingText.GetComponent<Text>().text = LanguageController.LanguageControllerObj.GetString("Loading_Screen")+".";
		yield return new WaitForSeconds(0.8f);
		LoadingText.GetComponent<Text>().text = LanguageController.LanguageControllerObj.GetString("Loading_Screen")+"..";
		yield return new WaitForSeconds(1.2f);
		LoadingText.GetComponent<Text>().text = LanguageController.LanguageControllerObj.GetString("Loading_Screen")+"...";
		yield return new WaitForSeconds(1.6f);
		StartCoroutine(textchnage());
	}

	public void CloseUnlock()
	{
		unlock.SetActive(false);
	}
}
