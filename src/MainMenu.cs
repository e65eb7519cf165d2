/*
 * Drives the main menu: Awake starts menu music, restores the language index from PlayerPrefs
 * "LanguageId" into LanguageController.LANGUAGEID and its toggle, fills every label and
 * language-specific sprite, and loads the volume sliders. Button handlers play the click sound,
 * set the static SceneMode sc that level scripts also write, and load the next scene, with the
 * editor going through a loading scene named in SceneLoading.LoadLevelName. Credits scroll through
 * an iTween value tween named "credit", which BackToHome stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
	public enum SceneMode{
		LevelBrowser,
		LevelEditor,
		SinglePlayer,
	}

	public static SceneMode sc;

	public Text SinglePlayer;
	public Text LevelBrowser;
	public Text Editor;
	public Text HardWare;
	public Text Credits;
	public Text Coding;
	public Text Optiontxt;
	public Text Mastertxt;
	public Text Musictxt;
	public Text Sfxtxt;
	public Text Ambienttxt;
	public Text Credittitle;
	public Text Credittxt;
	public Slider GlobalVolSlider;
	public Slider MusicVolSlider;
	public Slider AmbientVolSlider;
	public Slider SfxVolSlider;

	public GameObject creditTextobj;
	public Toggle[] LanguageToggle;

	public Image baukastenImage;
	public Image baukasten2Image;
	public Image logoImage;

	public Sprite logoDe;
	public Sprite logoEn;
	public Sprite baukastenDe;
	public Sprite baukasterEn;
	public Sprite baukasten2De;
	public Sprite baukasten2En;

	void Start ()
	{

	}

	void Update(){

	}
	void Awake(){
		SoundManager.soundManagerObject.playMainMenuBackGround ();
		if(!PlayerPrefs.HasKey("LanguageId")){
			// On first run 0 is stored and used without changing any toggle.
			PlayerPrefs.SetInt("LanguageId",0);
			LanguageController.LANGUAGEID = 0;
		}else{
			// A stored value other than 0 or 1 leaves LANGUAGEID as it was.
			if(PlayerPrefs.GetInt("LanguageId")==0){
				LanguageController.LANGUAGEID = 0;
				LanguageToggle[0].isOn = true;
			}else if(PlayerPrefs.GetInt("LanguageId")==1){
				LanguageController.LANGUAGEID = 1;
				LanguageToggle[1].isOn = true;
			}
		}

		LanguageSet ();
		SetAllSlider ();
		// The listener is added after SetAllSlider assigns values, so loading stored volumes does
		// not call GlobalValueChange.
		GlobalVolSlider.onValueChanged.AddListener (GlobalValueChange);

	}

	public void SetAllSlider(){
		// Each slider falls back to 1.0 when its key has never been saved.
		GlobalVolSlider.value = PlayerPrefs.GetFloat ("GlobalVol",1.0f);
		MusicVolSlider.value = PlayerPrefs.GetFloat ("MusicVol",1.0f);
		AmbientVolSlider.value = PlayerPrefs.GetFloat ("AmbientVol",1.0f);
		SfxVolSlider.value = PlayerPrefs.GetFloat ("EffectsVol",1.0f);
	}
	public void GlobalValueChange(float vol){
		SoundManager.soundManagerObject.GlobalVolSet (vol);
	}

	public void singlePlayerClick(){
		/**********
		 * Button for Single Player Mode
		 * *******/
		SoundManager.soundManagerObject.Buttonclick();
		sc = SceneMode.SinglePlayer;
		// The name is set although this scene is loaded directly, not through "Loading".
		SceneLoading.LoadLevelName = "SinglePlayer";
		Application.LoadLevel("SinglePlayer");
	}

	public void hardwareClick(){
		SoundManager.soundManagerObject.Buttonclick();

		Debug.Log("Hardware Clicked");

	}

	public void levelBrowserClick(){
		Debug.Log ("Level Browser Clicked");
		SoundManager.soundManagerObject.Buttonclick();
		/**********
		 * Button for Level Browser
		 * *******/
		sc = SceneMode.LevelBrowser;
		Application.LoadLevel("LevelBrowser");

	}
	public void creditsClick(){
		SoundManager.soundManagerObject.Buttonclick();
		ScrollMove();
	}

	public void editorClick(){
		SoundManager.soundManagerObject.Buttonclick();
		Debug.Log ("Editor Clicked");

		/**********
		 * Button for Level Editor
		 * *******/
		sc = SceneMode.LevelEditor;
		SceneLoading.LoadLevelName = "LevelEditor";
		// Loads the loading scene; the target scene reaches it through SceneLoading.LoadLevelName.
		Application.LoadLevel("Loading");
	}

	public void codingClick(){
		SoundManager.soundManagerObject.Buttonclick();
		Debug.Log ("Coding Clicked");
	}

	public void Setting(){
		SoundManager.soundManagerObject.Buttonclick();
		Debug.Log ("Setting Clicked");
	}
	public void LanguageSelection(int Id){
		SoundManager.soundManagerObject.Buttonclick();
		// Saved so the next Awake restores it; Id should be 0 or 1 to match the toggles, the
		// dictionaries and the sprite choice.
		PlayerPrefs.SetInt("LanguageId",Id);
		LanguageController.LANGUAGEID = Id;
		LanguageSet();
	}
	public void BackToHome(){
		iTween.StopByName("credit");
	}

	void ScrollMove(){
		// Removing earlier iTween components keeps repeated credit clicks from stacking several
		// scrolls.
		iTween[] allTweens= creditTextobj.GetComponents<iTween>();
		foreach(iTween tween in allTweens){
			Destroy(tween);
		}
		RectTransform rect = creditTextobj.GetComponent<RectTransform>();
		// The name "credit" is what BackToHome passes to iTween.StopByName.
		iTween.ValueTo(creditTextobj,iTween.Hash 
		               (
				"name", "credit",
				"from",-700.0f,
				"to",3980.0f,
				"time",20.0f,
		               "loopType",iTween.LoopType.loop,
		               "onupdate",(System.Action<object>)((val)=>
		               {
			// Only y changes, keeping x: the text moves from -700 to 3980, 4680 units in 20 s,
			// about 234 units per second, then the loop restarts at -700.
			rect.anchoredPosition = 
				new Vector2(rect.anchoredPosition.x, (float)val); 
		}),
		"oncomplete","ScrollMove",
		"oncompletetarget",gameObject
		));
	}

	private void LanguageSet(){
		SinglePlayer.text = LanguageController.LanguageControllerObj.GetString("Main_Single_Player");
		LevelBrowser.text = LanguageController.LanguageControllerObj.GetString("Main_Level_Browser");
		Editor.text = LanguageController.LanguageControllerObj.GetString("Main_Level_Editor");
		HardWare.text = LanguageController.LanguageControllerObj.GetString("Main_Single_Hardware");
		Credits.text = LanguageController.LanguageControllerObj.GetString("Main_Single_Credits");
		Coding.text = LanguageController.LanguageControllerObj.GetString("Main_Single_Coding");
		Mastertxt.text = LanguageController.LanguageControllerObj.GetString("Main_Options_Global");
		Musictxt.text = LanguageController.LanguageControllerObj.GetString("Main_Options_Music");
		Sfxtxt.text = LanguageController.LanguageControllerObj.GetString("Main_Options_Sfx");
		Ambienttxt.text = LanguageController.LanguageControllerObj.GetString("Main_Options_Ambience");
		Credittitle.text = LanguageController.LanguageControllerObj.GetString("Credits_Headline");
		Credittxt.text = LanguageController.LanguageControllerObj.GetString("Credits_Text");
		// LANGUAGEID 0 picks the English sprites; any other value picks the German ones.
		logoImage.sprite = LanguageController.LANGUAGEID == 0 ? logoEn : logoDe;
		baukastenImage.sprite = LanguageController.LANGUAGEID == 0 ? baukasterEn : baukastenDe;
		baukasten2Image.sprite = LanguageController.LANGUAGEID == 0 ? baukasten2En : baukasten2De;
	}

}
