/*
 * Holds one slot of the code-monster mini game. ctype is the expected type and userctype is the
 * type the player dropped in, with -1 meaning empty. AfterDrop fills the slot from a dragged icon,
 * Reset empties it, and CodeMonsterStatus compares the two types. CheckForCorrection runs
 * BlinkObj, which scrolls the slot to the center, flashes it, then colours it red or green.
 * Pressing on the slot disables the MiniGame ScrollRect until release.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

public class CodeMonsterFill : MonoBehaviour, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler {
	public CodeMonsterManager.CodeMonsterType ctype;
	[HideInInspector]
	public int userctype;
	[HideInInspector]
	public GameObject MonsterObj;
	bool allstaus;
	Vector3 StartPos;
	ScrollRect3DCenter centerScript;
	public bool CorrectStatus;
	RectTransform rectObj;
	
	// Use this for initialization
	void Start () {
		userctype = -1;
		centerScript = GameObject.Find("MiniGame").GetComponent<ScrollRect3DCenter>();
		CorrectStatus = false;
		rectObj = GetComponent<RectTransform>();
	}
	
	public void OnPointerDown (PointerEventData eventData) {
		GameObject.Find("MiniGame").GetComponent<ScrollRect>().enabled = false;
	}
	
	public void OnPointerUp (PointerEventData eventData) {
		GameObject.Find("MiniGame").GetComponent<ScrollRect>().enabled = true;
	}
	
	public bool CodeMonsterStatus()
	{
		bool status;
		if((int)ctype == userctype)
		{
			status = true;
		} else {
			status = false;
		}
		
		return status;
	}
	
	/// <summary>
	/// Any icon already in the slot is reset first, so a new drop replaces it. Only objects tagged
	/// CM_Icon are stored.
	/// </summary>
	public void AfterDrop (GameObject originalObj) {		
		if(MonsterObj != null){
			MonsterObj.GetComponent<CodeMonsterProperty>().Reset();
		}
		if(originalObj != null && originalObj.tag == "CM_Icon"){
			MonsterObj = originalObj;
			CorrectStatus = false;
			if(MonsterObj != null){
				// While it sits in the slot, the icon's image is hidden and its parent Button is
				// not interactable.
				MonsterObj.GetComponent<Image>().enabled = false;
				MonsterObj.GetComponentInParent<Button>().interactable = false;
			}
			gameObject.GetComponent<CodeMonsterFill>().MonsterObj = originalObj;
			gameObject.GetComponentInChildren<Text>().enabled = true;
			gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
			// userctype takes the monster's numeric value, which is later compared with
			// (int)ctype. The slot text shows CodeMonsterManager's label for that value.
			userctype = (int)MonsterObj.GetComponent<CodeMonsterProperty>().CodeMonstervalue;
			gameObject.GetComponentInChildren<Text>().text = GameObject.Find("CodeMonsterManager").GetComponent<CodeMonsterManager>().CodeMonsterValue(userctype);
		}
	}
	
	public void Reset(){
		gameObject.GetComponentInChildren<Text>().enabled = false;
		// This is the same half-transparent white that AfterDrop sets, so any red or green left by
		// BlinkObj is cleared.
		gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
		userctype = -1;
		CorrectStatus = false;
		MonsterObj = null;
	}
	
	public IEnumerator CheckForCorrection(){
		Debug.Log("come once");
		// Stopping by name first cancels a BlinkObj still running from an earlier check before a
		// new one starts.
		StopCoroutine("BlinkObj");
		yield return StartCoroutine("BlinkObj");
	}
	
	public IEnumerator ApplyCentering(){
		if(centerScript != null){
			// CenterItemCoro keeps the running centering routine, so a new call stops the previous
			// one instead of running two at once.
			if(CenterItemCoro != null){
            	StopCoroutine(CenterItemCoro);
        	}
        	CenterItemCoro = centerScript.CenterOnItem(rectObj);
        	yield return StartCoroutine(CenterItemCoro);
		}
	}
	
	System.Collections.IEnumerator CenterItemCoro;
	
	IEnumerator BlinkObj(){
		if(MonsterObj != null){
			StopCoroutine("ApplyCentering");
			yield return StartCoroutine("ApplyCentering");
		}
		
		if(MonsterObj != null){
			gameObject.GetComponent<Image>().enabled = false;
			// Hiding the image for 0.1 seconds gives one visible flash before the result colour is
			// applied.
			yield return new WaitForSeconds(0.1f);
			gameObject.GetComponent<Image>().enabled = true;
		}
		
		// An empty slot gets no sound or colour here. In this method CorrectStatus is only ever
		// set to true; it goes back to false in AfterDrop or Reset.
		if(userctype != (int)ctype){
			if(MonsterObj != null){
				SoundManager.soundManagerObject.PlayMiniIncorrectSound();
				gameObject.GetComponent<Image>().color = new Color(1f, 0f, 0f, 0.5f);
				gameObject.transform.FindChild("Text").GetComponent<Text>().enabled = true;
			}
		}else{
			if(MonsterObj != null){
				SoundManager.soundManagerObject.PlayMiniCorrectSound();
				gameObject.GetComponent<Image>().color = new Color(0f, 1f, 0f, 0.5f);
				CorrectStatus = true;
			}
		}
	}
}
