/*
 * Opens a mini game UI when the player enters the terminal while its switch state is on, hiding
 * highlight sprites and blocking UICanvas input; toggling the state off closes the mini game.
 */
using UnityEngine;

public class Terminal : MonoBehaviour 
{
    bool isSwitchOn;
    public Switch SwitchObj;
    MiniGameUI1 MiniGameObj;
	void Start () 
    {
 
    }
	
	void OnEnable () 
    {
        if(GameObject.Find("MiniGameUI")!=null)
            MiniGameObj = GameObject.Find("MiniGameUI").GetComponent<MiniGameUI1>();
        // Each enable resets the state to on, whatever it was before.
        isSwitchOn = true;

	}
    public void SwitchOn() 
    {
        isSwitchOn = !isSwitchOn;
        if (!isSwitchOn)
         MiniGameObj.MiniGameDisable();

    }
    public void TerminalSwitchSet() { }
    public void TerminalEnter() {  
    // GetComponentsInChildren returns this object's own transform as well as all descendants.
    foreach (Transform child in gameObject.GetComponentsInChildren<Transform>())
    {
        if (child.gameObject.name == "BHighlight")
        {
            if (child.transform.GetComponent<SpriteRenderer>() != null)
            {
                child.transform.GetComponent<SpriteRenderer>().enabled = false;
            }
        }
    }

    if (isSwitchOn)
        MiniGameObj.MiniGameEnable();

    if(GameObject.Find("UICanvas")!=null && isSwitchOn)
        GameObject.Find("UICanvas").GetComponent<CanvasGroup>().interactable = false;
    }
}
