/*
 * Drives the post-level rating screen. StarSet lights stars, and GiveRating sends the chosen count
 * to the backend, waits for its reply and then returns to the level browser. ActiveRatingObject
 * decides whether the rating popup appears at all.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ParseX;
 
public class LevelLoadUI : MonoBehaviour {
	
	public Button[] StarBtn;
	public Sprite ActiveStar;
	public Sprite DeactiveStar;
	private int RatingCount;
	public GameObject RatingObj;
	public GameObject InternetConnectionObj;
	public GameObject MiniGameStatusPopup;

	public Text Loadingtxt;
	public Text InternetConnectiontxt;

	// Use this for initialization
	private void Start () {
		DeactiveStarSet();
		RatingCount = 0;
		LanguageSet();
	}

	public void StarSet(int no){
		// Resets all five stars, then lights the first no of them; StarSet(3) lights stars 0 to 2
		// and records a rating of 3.
		DeactiveStarSet();
		for (int i = 0; i < no; i++) {
			StarBtn[i].image.sprite = ActiveStar;
		}
		RatingCount = no;
	}

	private void DeactiveStarSet(){
		for (int i = 0; i < 5; i++) {
			StarBtn[i].image.sprite = DeactiveStar;
		}
	}

	public void GiveRating()
	{
		StartCoroutine(RatingLevel());
	}

	private IEnumerator RatingLevel() {
        yield return StartCoroutine(RatingSave());
		Debug.Log("Saved");
        NewLevelSelection();
	}
	
	private IEnumerator RatingSave() {
        string ratingsave = null;
		Debug.Log("Rating==>"+RatingCount+" Level ID==>"+LevelBrowserUI.LevelId);
        Backend.RateLevel(LevelBrowserUI.LevelId, RatingCount, data =>
        {
			ratingsave = data;
        });
		// Polls once per frame until the backend callback supplies a non-null reply; the reply's
		// content is not inspected.
		while (ratingsave == null) {
			Debug.Log("Saving");
			yield return null;
        }
	}

	public bool IsInternetConnection(){
		bool value = false;
		// Only local network or carrier data counts as connected.
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
			value = true;
		} else {
			value = false;
		}
		return value;
	}

	public void NewLevelSelection(){
		// Restores normal time before switching to the "LevelBrowser" scene.
		Time.timeScale = 1f;
		Application.LoadLevel ("LevelBrowser");
	}

	public void ActiveRatingObject()
	{
		// Levels made on this device, and levels already marked in PlayerPrefs, skip rating and
		// return straight to the browser.
		if (LevelBrowserUI.levelMetaData.ContainsKey("device") && LevelBrowserUI.levelMetaData["device"] == SystemInfo.deviceUniqueIdentifier)
		{
			print("Own level -> no rating");
			NewLevelSelection();
			return;
		}

		string lvlId = LevelBrowserUI.levelMetaData["_id"];
		print("Level Id " + lvlId);

		if (PlayerPrefs.HasKey("LEVEL_RATED_" + lvlId))
		{
			print("Level already rated -> no rating");
			NewLevelSelection();
			return;
		}

		// The level is marked as rated before the popup opens, so it is not offered again even
		// when there is no connection.
		PlayerPrefs.SetInt("LEVEL_RATED_" + lvlId, 1);
		PlayerPrefs.Save();

		if (IsInternetConnection()) {
			RatingObj.SetActive (true);
		} else {
			InternetConnectionObj.SetActive(true);
		}
	}

	public void InternetconnectionPopupClose() {
		InternetConnectionObj.SetActive (false);
	}

	//----------MiniGame Popup-------
	public void MiniGameStatusPopupClose()
	{
		MiniGameStatusPopup.SetActive(false);
	}
	public void MiniGameStatusPopupOpen()
	{
		MiniGameStatusPopup.SetActive(true);
	}
	//----------End-------

	private void LanguageSet(){
		Loadingtxt.text = LanguageController.LanguageControllerObj.GetString ("Loading_Screen");
		InternetConnectiontxt.text = LanguageController.LanguageControllerObj.GetString ("Warning_Internet_Connection");
    }

}
