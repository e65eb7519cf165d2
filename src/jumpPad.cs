/*
 * Runs a jump pad. swithOn flips it between a trigger tagged jumpPad and an untagged solid
 * collider. startAnimation raises the platform and spring with a bounce over 0.3 s, and reset
 * restores them after 1 s. OnEnable captures the start positions that the offsets are added to.
 */
using UnityEngine;
using System.Collections;

public class jumpPad : MonoBehaviour {

	public GameObject platform;
	public GameObject spring;

	private Vector3 startPosPlatform;
	private Vector3 startPosSpring;
	
	private bool isSwitchOn;

	void OnEnable () {
		startPosPlatform = platform.transform.position;
		startPosSpring = spring.transform.position;
	} 

	public void swithOn(){
		isSwitchOn = !isSwitchOn;
		if(isSwitchOn){
			transform.gameObject.tag = "jumpPad";
			collider.isTrigger =true;
		}
		else{
			transform.gameObject.tag = "Untagged";
			collider.isTrigger =false;
		}
	}

	public void startAnimation(){
		iTween.ValueTo(gameObject,iTween.Hash("from",0f,"to",1f,"time",0.3f,"easeType",iTween.EaseType.easeOutBounce,"onupdate","animateJumpPad"));
		StartCoroutine(reset());
	}

	void animateJumpPad(float t){
		platform.transform.position = new Vector3(startPosPlatform.x,startPosPlatform.y+Mathf.Lerp(0f,2.1750002f,t),startPosPlatform.z);
		spring.transform.position = new Vector3(startPosSpring.x,startPosSpring.y+Mathf.Lerp(0f,2.1f,t),startPosSpring.z);
		spring.transform.localScale = new Vector3(1f,Mathf.Lerp(0f,0.5f,t),1f);
	}

	IEnumerator reset(){
		yield return new WaitForSeconds(1f);
		platform.transform.position = startPosPlatform ;
		spring.transform.position = startPosSpring;
		spring.transform.localScale = Vector3.zero;
	}

	public void Restart()
	{
		// Switches the pad off only when it is on, since swithOn always flips the state.
		if(isSwitchOn){
			swithOn();
		}
	}
}
