/*
 * Deletes an editor object when a drag on it ends close to where it started. OnBeginDrag remembers
 * the object under the pointer and its position in Gtemp and startpos; OnEndDrag compares that
 * with the object's current position and, under 25 units, destroys LevelEditorUI's DragObj.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelEditorDestroy : MonoBehaviour, IBeginDragHandler,IEndDragHandler
{
    private Vector2 startpos;
    private Vector2 EndPos;
    private GameObject Gtemp;

	public void OnBeginDrag(PointerEventData eventData)
    {
            if (eventData!=null)
            {
                Gtemp = eventData.pointerEnter.gameObject;
                Debug.Log(Gtemp.name);
                if (Gtemp.GetComponent<ObjectManager>())
                {
                    startpos = Gtemp.transform.position;
                } 

            }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (eventData != null)
        {
            if (Gtemp.GetComponent<ObjectManager>())
            {
                EndPos =  eventData.pointerEnter.gameObject.transform.position;
                EndPos = Gtemp.transform.position;
                Debug.Log(Vector2.Distance(startpos, EndPos));
                // Example: start (0,0), end (10,20) gives about 22.4, so the object is deleted.
                if (Vector2.Distance(startpos, EndPos) < 25)
                {

                    Debug.Log("DeleteObj");
                    Destroy(GameObject.Find("LevelEditorManager").GetComponent<LevelEditorUI>().DragObj);
                    eventData.pointerEnter.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
                }
                // Clearing Gtemp ties the stored object to a single drag.
                Gtemp = null;
            }
        } 

    }
}
