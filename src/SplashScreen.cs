/*
 * Plays a timed splash sequence: three UI images fade in and then out, one after another, by
 * animating their alpha with iTween, and then the MainMenu scene loads. Start schedules all six
 * fades at once with staggered delays, then waits in step with them. Update lets a mouse click
 * jump to the menu once canSkip is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SplashScreen : MonoBehaviour {

    public GameObject splash_01;
    public GameObject splash_02;
    public GameObject splash_03;
    /// <summary>
    /// Length of each fade and the unit for every delay. With the default of 3, splash_01 fades in
    /// over 0 to 3 s and out over 3 to 6 s, splash_02 over 6 to 12 s, and splash_03 over 12 to 18
    /// s.
    /// </summary>
    public float timeDuration = 3f;
    /// <summary>
    /// Stays false until the first image has faded out, so an early click cannot skip the opening
    /// splash.
    /// </summary>
    private bool canSkip;

	
	IEnumerator Start () {
        canSkip = false;

        // Starts from the image's current alpha, so an image left opaque in the editor shows
        // without fading in.
        iTween.ValueTo(
                splash_01,
                iTween.Hash(
                    "from", splash_01.GetComponent<Image>().color.a,
                    "to", 1.0f,
                    "delay",0,
                    "time", timeDuration,
			        "EaseType", iTween.EaseType.easeInOutQuad,
                    "onupdate", (System.Action<object>)((newVal) =>
                    {
                        // Rebuilds the colour with white RGB, so any tint set on the Image is
                        // replaced and only the alpha animates.
                        splash_01.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, (float)newVal);
                    })
                )
            );
        // Gives no EaseType, so this fade uses iTween's default easing rather than easeInOutQuad.
        iTween.ValueTo(
            splash_01,
            iTween.Hash(
                "from", 1.0f,
                "to", 0.0f,
                "delay", timeDuration,
                "time", timeDuration,
                "onupdate", (System.Action<object>)((newVal) =>
                {
                splash_01.GetComponent<Image>().color = new Color(1f, 1f, 1f, (float)newVal);
                })
            )
        );
        //STEP 2
        iTween.ValueTo(
            splash_02,
            iTween.Hash(
                "from", 0.0f,
                "to", 1.0f,
                "delay", timeDuration*2,
                "time", timeDuration,
                "EaseType", iTween.EaseType.easeInOutQuad,
                "onupdate", (System.Action<object>)((newVal) =>
                {
                    splash_02.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, (float)newVal);
                })
            )
        );
        // The delay of timeDuration*3 starts the fade-out only after the fade-in that began at
        // timeDuration*2 has finished.
        iTween.ValueTo(
            splash_02,
            iTween.Hash(
                "from", 1.0f,
                "to", 0.0f,
                "delay", timeDuration*3,
                "time", timeDuration,
                "EaseType", iTween.EaseType.easeInOutQuad,
                "onupdate", (System.Action<object>)((newVal) =>
                {
                    splash_02.GetComponent<Image>().color = new Color(1f, 1f, 1f, (float)newVal);
                })
            )
        );
        //STEP 3
        iTween.ValueTo(
            splash_03,
            iTween.Hash(
                "from", 0.0f,
                "to", 1.0f,
                "delay", timeDuration*4,
                "time", timeDuration,
                "EaseType", iTween.EaseType.easeInOutQuad,
                "onupdate", (System.Action<object>)((newVal) =>
                {
                    splash_03.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, (float)newVal);
                })
            )
        );
        iTween.ValueTo(
            splash_03,
            iTween.Hash(
                "from", 1.0f,
                "to", 0,
                "delay", timeDuration*5,
                "time", timeDuration,
                "EaseType", iTween.EaseType.easeInOutQuad,
                "onupdate", (System.Action<object>)((newVal) =>
                {
                    splash_03.GetComponent<Image>().color = new Color(1f, 1f, 1f, (float)newVal);
                })
            )
        );
        // Waits two fade lengths, 6 s by default, which is when splash_01 has fully faded out.
        yield return new WaitForSeconds(timeDuration * 2);
        canSkip = true;
        yield return new WaitForSeconds(timeDuration * 4);
        // The total wait is six fade lengths, 6 s plus 12 s by default, matching the end of the
        // last fade-out.
        Application.LoadLevel("MainMenu");
    }

    void Update()
    {
        // GetMouseButtonDown is true only on the frame the left button is pressed, so holding the
        // button does not reload the scene on every frame.
        if (canSkip && Input.GetMouseButtonDown(0))
        {
            Application.LoadLevel("MainMenu");
        }
    }
}
