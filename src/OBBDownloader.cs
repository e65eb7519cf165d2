/*
 * Boot screen that makes sure the Android main expansion OBB file is present before loading
 * nextScene. OnGUI draws the background on every pass. The first time it finds the main OBB, it
 * logs the paths and starts loadLevel. If the file is missing, it calls
 * GooglePlayDownloader.FetchOBB once and starts the same polling coroutine. loadLevel checks every
 * half second until the main OBB path is reported, then loads the scene.
 */
using UnityEngine;
using System.Collections;

public class OBBDownloader : MonoBehaviour {

	private string expPath;
	
	private string logtxt;
	
	private bool alreadyLogged = false;
	
	private bool levelLoadStarted = false;
	
	private bool fetchStarted = false;
	
	public string nextScene = "Main";
	
	// background image while downloading
	public Texture2D background;
	
	// skin
	public GUISkin mySkin ;
	
	/// <summary>
	/// Messages build up in logtxt and go to the console only in debug builds.
	/// </summary>
	void log(string t){
		logtxt += t + "\n";
		// on debug compile build, write log messages to console
		if(Debug.isDebugBuild)
			Debug.Log("MYLOG " + t);
	}
	
	// Load the next level
	protected IEnumerator loadLevel() {
        // wait download refresh Main OBB Path
        string mainPath;
		// The first check comes after the first half-second wait, and the loop reuses the expPath
		// that OnGUI last stored.
		do {
        	yield return new WaitForSeconds(0.5f);
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			log("waiting mainPath " + mainPath);
		} while(mainPath == null);
		
        // if not started already, start loading
		if(!levelLoadStarted){
			// This flag stops the scene from loading twice if more than one loadLevel coroutine is
			// running.
			levelLoadStarted = true;
        	Application.LoadLevel(nextScene);
		}
    }
	
	/// <summary>
	/// Fits the texture to the full screen width, keeps its aspect ratio and centres it vertically.
	/// For example, a 1024x512 image on a 1920x1080 screen is drawn at 1920x960 with X = 0 and Y =
	/// 60.
	/// </summary>
	void DrawBackGround(){	
		float textureHeight  = background.height;
		float textureWidth = background.width;
		float screenHeight = Screen.height;
		float screenWidth = Screen.width;
		float screenRatio = screenWidth/screenHeight;
		float ratio = textureWidth/textureHeight;
		float h;
		float w;
		w = screenWidth;
		h = screenWidth / ratio;
		float X = (screenWidth * 0.5f) - (w * 0.5f);
		float Y = (screenHeight * 0.5f) - (h * 0.5f);
		GUI.DrawTexture(new Rect(X, Y, w, h), background);
	}
	
	void OnGUI() {
		
		// draw background
		
		GUI.skin = mySkin;
		DrawBackGround();
		
		// Off Android only this label is drawn, and no download or scene load happens.
		if ( ! GooglePlayDownloader.RunningOnAndroid() ) {
			GUILayout.Label("Use GooglePlayDownloader only on Android device!");
			return;
		}
		
		expPath = GooglePlayDownloader.GetExpansionFilePath();
		
		if ( expPath == null ) {
			GUILayout.Label("External storage is not available!");
		} else {
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
			
			if(!alreadyLogged){
				alreadyLogged = true;
				
				log("expPath = " + expPath);
				log("Main = " + mainPath);
				if(mainPath != null){
					// Cuts the first expPath.Length characters from mainPath to log the remainder.
					log("Main = " + mainPath.Substring(expPath.Length) );
					
					StartCoroutine(loadLevel());
				}
			}
			
			// fetchStarted stops later GUI passes from calling FetchOBB or starting another
			// polling coroutine.
			if (mainPath == null && !fetchStarted) {
				fetchStarted = true;
				GooglePlayDownloader.FetchOBB();
				StartCoroutine(loadLevel());
			}
		}
	}
}
