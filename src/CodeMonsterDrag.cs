/*
 * Lets the player drag code-monster icons in a UI mini game, either from the icon list or out of a
 * filled slot, and drop them into a slot. OnBeginDrag stores the dragged object in GTemp. OnDrag
 * moves it to the pointer in MiniGameCamera world space. OnEndDrag passes it to the slot's
 * CodeMonsterFill.AfterDrop or resets it. No drag can begin while MiniGameUI1.IsCompile is true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CodeMonsterDrag : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler {
	Vector3 StartPos;
	[HideInInspector]
	public GameObject GTemp;
	Vector3 dragPos;
	CanvasGroup group;
	
	void Start () {
	
	}
	
	public void OnBeginDrag (PointerEventData eventData) {
		GameObject ObjData = eventData.pointerEnter;
		if(ObjData != null && MiniGameUI1.IsCompile == false){
			if(ObjData.gameObject.tag == "CM_Icon")
			{
				SoundManager.soundManagerObject.PlayMiniGameDragSound();
				GameObject.Find("MiniGameUI").GetComponent<MiniGameUI1>().SmallpopupCancel();
				GTemp = eventData.pointerEnter.gameObject;
				StartPos = GTemp.transform.position;
				// With raycast blocking off on the dragged icon, pointerEnter at drop time reports
				// the object underneath it rather than the icon itself.
				GTemp.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}
			else if(ObjData.transform.parent.tag == "MiniGameBox"){
				Debug.Log("Come here");
				CodeMonsterFill temp = ObjData.transform.parent.GetComponent<CodeMonsterFill>();
				if(temp != null && temp.MonsterObj != null){
					Debug.Log("Data 1==>" + temp.MonsterObj.name);
					
						Debug.Log("Data 2==>" + temp.MonsterObj.name);
						GTemp = temp.MonsterObj;
						Debug.Log("Chk" + GTemp.name);
						GTemp.GetComponent<Image>().enabled = true;
						temp.MonsterObj = null;
						GTemp.GetComponent<CanvasGroup>().blocksRaycasts = false;
						SoundManager.soundManagerObject.PlayMiniGameDragSound();
						GameObject.Find("MiniGameUI").GetComponent<MiniGameUI1>().SmallpopupCancel();
						temp.Reset();
				}
			}
			else if(ObjData.transform.tag == "MiniGameBox"){
				CodeMonsterFill temp = ObjData.transform.GetComponent<CodeMonsterFill>();
				if(temp != null && temp.MonsterObj != null){
					GTemp = temp.MonsterObj;
					GTemp.GetComponent<Image>().enabled = true;
					temp.MonsterObj = null;
					GTemp.GetComponent<CanvasGroup>().blocksRaycasts = false;
					SoundManager.soundManagerObject.PlayMiniGameDragSound();
					GameObject.Find("MiniGameUI").GetComponent<MiniGameUI1>().SmallpopupCancel();
					temp.Reset();
				}
			}
		}
	}
	
	public void OnDrag (PointerEventData data) {
		if(GTemp != null){
			// The position comes from Input.mousePosition, not from the event data. z is set to 0
			// to keep the icon on the plane at z = 0.
			dragPos = GameObject.Find("MiniGameCamera").GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
			dragPos.z = 0;
			GTemp.transform.position = dragPos;
		}
	}
	
	public void OnEndDrag (PointerEventData eventData) {
		GameObject ObjData = eventData.pointerEnter;
		if(ObjData != null ){
			if(GTemp != null){
				if(ObjData.gameObject.tag == "MiniGameBox"){
					SoundManager.soundManagerObject.PlayMiniGameDragSound();
					ObjData.GetComponent<CodeMonsterFill>().AfterDrop(GTemp);
				}else if(ObjData.transform.parent.tag == "MiniGameBox"){
					SoundManager.soundManagerObject.PlayMiniGameDragSound();
					ObjData.transform.parent.GetComponent<CodeMonsterFill>().AfterDrop(GTemp);
				}else if(GTemp.GetComponent<CodeMonsterProperty>()){
					GTemp.GetComponent<CodeMonsterProperty>().Reset();
				}
				// Raycasts are restored and GTemp is cleared, so OnDrag does nothing until a new
				// drag begins.
				GTemp.GetComponent<CanvasGroup>().blocksRaycasts = true;
				GTemp = null;
			}
		}else{
			// When nothing is under the pointer, the icon is reset and GTemp is cleared, but
			// blocksRaycasts is not restored here.
			if(GTemp != null && GTemp.GetComponent<CodeMonsterProperty>()){
				GTemp.GetComponent<CodeMonsterProperty>().Reset();
			}	
			GTemp = null;
		}
	}
}
