/*
 * Drives a two-lamp toggle switch: animateSwitch sets the on state, then an iTween value tween
 * calls makeSwitchOn or makeSwitchOff by name each frame with a value rising to 1. Those callbacks
 * rotate the handle and cross-fade the lamps, and reset clears isAnimationRunning when the tween
 * ends. Restart turns an on switch back off.
 */
using UnityEngine;


public class Switch : MonoBehaviour {
    public GameObject Handle;
    public GameObject leftRed;
    public GameObject rightGreen;
    /// <summary>
    /// Unlit lamp color; each lamp fades between gray and its own lit color.
    /// </summary>
    Color gray = new Color(0.2f,0.2f,0.2f,1f);
    Color red = new Color(0.8f, 0.0f, 0.0f, 1f);
    Color green = new Color(0f, 0.8f, 0f, 1f);
    [HideInInspector] public bool isAnimationRunning = false;
    public bool isSwitchOn;

    /// <summary>
    /// Starts in the off look, the same colors makeSwitchOff ends on at t = 1.
    /// </summary>
    void Start() {
        leftRed.renderer.material.color = red;
        rightGreen.renderer.material.color = gray;
    }
	
	public void animateSwitch(bool switchon = false, int fromcollider = -1) {
        isAnimationRunning = true;
        // The default fromcollider of -1 toggles the current state; any other value forces the
        // state to switchon.
        if(fromcollider==-1)
            isSwitchOn = !isSwitchOn;
        else
            isSwitchOn = switchon;

        if (isSwitchOn) {
            iTween.ValueTo(gameObject, iTween.Hash("from", leftRed.renderer.material.color.b, "to", 1f,
            "time", 0.2f, "easeType", iTween.EaseType.easeInQuad, "onupdate", "makeSwitchOn", "oncomplete", "reset"
            ));
        }
        else {
            iTween.ValueTo(gameObject, iTween.Hash("from", leftRed.renderer.material.color.b, "to", 1f,
            "time", 0.2f, "easeType", iTween.EaseType.easeInQuad, "onupdate", "makeSwitchOff", "oncomplete", "reset"
            ));
        }

        
    }


    void makeSwitchOn(float t) {
        // At t = 0.5 the handle sits at 0 degrees, halfway between -15 and 15.
        Handle.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Lerp(-15f, 15f, t));
        leftRed.renderer.material.color = Color.Lerp(red, gray, t);
        rightGreen.renderer.material.color = Color.Lerp(gray, green, t);
    }


    void makeSwitchOff(float t) {
        Handle.transform.localEulerAngles = new Vector3(0f , 0f, Mathf.Lerp(15f, -15f, t));
        leftRed.renderer.material.color = Color.Lerp(gray, red, t);
        rightGreen.renderer.material.color = Color.Lerp( green, gray, t);
    }


    void reset() {
        isAnimationRunning = false;
    }

    public void Restart() {
        if (isSwitchOn) {
            animateSwitch();
        }
    }

   

}
