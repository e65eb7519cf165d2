/*
 * Spins the object about its forward axis while a toggled switch is on; Reset stops it and
 * restores the identity rotation.
 */
using UnityEngine;

public class rotatingPlatform : MonoBehaviour {
	
	public bool isSwitchOn;
	public float speed = 5.0f;
	
	void Start () {		
	
	}
	
	void Update () {
		if(isSwitchOn)
		{
			// Turns at 10 times speed in degrees per second, so the default speed of 5 gives 50.
			transform.Rotate(Vector3.forward, Time.deltaTime * 10 * speed);
		}
	}
	
	public void swithOn()
	{
		isSwitchOn = !isSwitchOn;
	}
	
	public void Reset()
	{
		isSwitchOn = false;
		transform.rotation = Quaternion.identity;
	}
}
