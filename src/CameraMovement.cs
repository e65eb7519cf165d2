/*
 * Pans the camera with EasyTouch swipes and keeps it inside a box derived from the static
 * CamStartPos and CamEndPos. OnEnable subscribes three handlers and OnDisable removes them.
 * OnSwipe only moves the camera while the flag set by OnSwipeStart is on, and OnSwipeEnd turns it
 * off.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {
	
	private bool swipeStarted;
	private bool swipeEnd;
	private float cameraClampPos;
	private float cameraClampPosy;
	private float swipeSpeed = 0.1f;
	private float offset = 14f;
	private float offsety = 6f;
	public static Vector3 CamStartPos;
	public static Vector3 CamEndPos;
	

	void Start () {
		CamStartPos = Vector3.zero;
		CamEndPos = Vector3.zero;
	}
	
	void OnEnable() {
		EasyTouch.On_Swipe += OnSwipe;
		EasyTouch.On_SwipeStart += OnSwipeStart;
		EasyTouch.On_SwipeEnd += OnSwipeEnd;
	}
	
	#region UNSUBSCRIBE
	/// <summary>
	/// Unsubscribe to event. /!\ Take care of that! Use OnDisable or OnDestroy function to do that
	/// </summary>
	void OnDisable() {
		EasyTouch.On_Swipe -= OnSwipe;
		EasyTouch.On_SwipeStart -= OnSwipeStart;
		EasyTouch.On_SwipeEnd -= OnSwipeEnd;
	}
	
	#endregion
	
	#region ON SWIPE
	
	void OnSwipeStart( Gesture g) {
		GameObject recipient = EasyTouch.GetCurrentPickedObject(g.fingerIndex);
		swipeStarted = true;
	}
	void OnSwipeEnd( Gesture g) {
		swipeStarted = false;
		swipeEnd = true;
	}
	void OnSwipe( Gesture g) {
		if(swipeStarted) {
			cameraClampPos = transform.position.x - g.deltaPosition.x * swipeSpeed;
			cameraClampPosy = transform.position.y - g.deltaPosition.y * swipeSpeed;
			// The camera moves against the finger, scaled by swipeSpeed, so a delta of (20, -10)
			// pixels shifts x by -2 and y by +1. x stays 14 units inside both ends, y stays
			// between CamStartPos.y + 6.25 and CamEndPos.y + 4, and z is kept.
			transform.position = new Vector3(Mathf.Clamp(cameraClampPos, (CamStartPos.x + offset), (CamEndPos.x - offset)), Mathf.Clamp(cameraClampPosy, (CamStartPos.y + offsety + 0.25f), (CamEndPos.y - offsety + 10)), transform.position.z);
		}
	}
	
	#endregion
}
