/*
 * Loading screen that shows localized "Loading_Screen" text with animated dots. After a
 * five-second pause it loads the scene named in the static LoadLevelName additively, then hides
 * itself. LoadLevelName must be set before this object's Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ParseX;

public class SceneLoading : MonoBehaviour {

    public GameObject LoadingText;
    public Text Loading_t;
    public static string LoadLevelName;

	private void Start () {
        StartCoroutine(Levelloa());
        StartCoroutine(textchnage());
        LanguageSet();
	}

    void LanguageSet() {
        Loading_t.text = LanguageController.LanguageControllerObj.GetString("Loading_Screen");

    }

   
    /// <summary>
    /// One cycle shows no dots at 0.1 s, then one at 0.5 s, two at 1.3 s and three at 2.5 s. At 4.1
    /// s a new copy of the coroutine starts the next cycle.
    /// </summary>
    IEnumerator textchnage() {
        yield return new WaitForSeconds(0.1f);
        LoadingText.GetComponent<Text>().text = LanguageController.LanguageControllerObj.GetString("Loading_Screen") +  string.Empty;
        yield return new WaitForSeconds(0.4f);
        LoadingText.GetComponent<Text>().text = LanguageController.LanguageControllerObj.GetString("Loading_Screen") + ".";
        yield return new WaitForSeconds(0.8f);
        LoadingText.GetComponent<Text>().text = LanguageController.LanguageControllerObj.GetString("Loading_Screen") + "..";
        yield return new WaitForSeconds(1.2f);
        LoadingText.GetComponent<Text>().text = LanguageController.LanguageControllerObj.GetString("Loading_Screen") + "...";
        yield return new WaitForSeconds(1.6f);
        StartCoroutine(textchnage());
    }


    IEnumerator Levelloa() {
        Debug.Log("enter check");
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(5);

        // With an empty name the loader stops, but the loading screen stays up.
        if (SceneLoading.LoadLevelName == string.Empty) {
            yield break;
        }
        AsyncOperation async = Application.LoadLevelAdditiveAsync(SceneLoading.LoadLevelName);
        yield return async;
        if (async != null && async.isDone) {
            // Deactivating this GameObject also ends every coroutine running on it, including the
            // dot animation.
            gameObject.SetActive(false);
            StopCoroutine(textchnage());
            Debug.Log("Loading complete");
        }
    }

  
}
