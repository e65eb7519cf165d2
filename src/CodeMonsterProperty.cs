/*
 * Records a UI element's local position in Start. Reset moves the element back to that position
 * and re-enables its image, its parent button and its raycast blocking.
 */
using UnityEngine;

public class CodeMonsterProperty : MonoBehaviour {

	public CodeMonsterManager.CodeMonsterType CodeMonstervalue;
	Vector3 StartPos;

	void Start()
	{
		StartPos = transform.localPosition;
	}

	void OnEnable()
	{

	}

	public void Reset()
	{
		this.transform.localPosition = StartPos;
		this.transform.GetComponent<UnityEngine.UI.Image>().enabled = true;
		this.GetComponentInParent<UnityEngine.UI.Button>().interactable = true;
		this.GetComponent<CanvasGroup>().blocksRaycasts = true;
	}
}
