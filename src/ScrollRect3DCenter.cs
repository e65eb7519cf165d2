/*
 * Scrolls a ScrollRect vertically until a target RectTransform sits at the vertical center of the
 * screen, as seen by the camera named "MiniGameCamera". CenterOnItem stores the target and
 * restarts the ApplyCentering coroutine by name. That coroutine nudges verticalNormalizedPosition
 * by a clamped step each frame until the target is within 50 pixels of center.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollRect3DCenter : MonoBehaviour {

	ScrollRect scroller;
    RectTransform centerTarget;
    Camera MiniGameCam;
    int steps;
    float centerPrecision = 50f;

	void Awake () {
        scroller = gameObject.GetComponent<ScrollRect>();
        MiniGameCam = GameObject.Find("MiniGameCamera").GetComponent<Camera>();
    }
	
	public IEnumerator CenterOnItem (RectTransform target) {
        centerTarget = target;
        // Stopping by string only affects coroutines started by string, which is why both calls
        // use the name.
        StopCoroutine("ApplyCentering");
        yield return StartCoroutine("ApplyCentering");
    }

    private IEnumerator ApplyCentering () {
        steps = 0;
        var scaledCenterPrecision = centerPrecision;
        Vector2 targetPosition = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        bool doneFlag = false;

        // The loop ends once the target is within centerPrecision pixels of center, or when the
        // target is cleared.
        while(centerTarget != null && !doneFlag) {
            doneFlag = true;
            steps++;

            Vector3 screenPosition = MiniGameCam.WorldToScreenPoint(centerTarget.position);
            float yDifference = targetPosition.y - screenPosition.y;


            // Total Height Calculate
            RectTransform textRect = null;
            for(int i = 0; i < scroller.transform.childCount; i++) {
                if(scroller.transform.GetChild(i).gameObject.activeInHierarchy) {
                    textRect = scroller.transform.GetChild(i).GetComponent<RectTransform>();
                    break;
                }
            }
            // The scroll range is the first active child's GetHeight less the scroller's own.
            float height = textRect.GetHeight() - scroller.transform.GetComponent<RectTransform>().GetHeight();

            // For Clue
            if(height < 50) {
                height = textRect.GetHeight();
            }

            // Step is 400 pixels per second of frame time, at least 4 and at most the remaining
            // distance. At 60 fps it is about 6.7; over a height of 1000 that changes the
            // normalized position by about 0.0067.
            var delta = (400f * Time.deltaTime);
            if(delta < 4f) {
                delta = 4f;
            }
            if(delta > Mathf.Abs(yDifference)){
                delta = Mathf.Abs(yDifference);
            }

            if(Mathf.Abs(yDifference) >= scaledCenterPrecision) {
                doneFlag = false;
                // Move Slowly by delta = time * speed;
                scroller.verticalNormalizedPosition += ((yDifference > 0) ? -delta : delta) / height;
            }
            yield return new WaitForEndOfFrame();
        }
    }

   
}
