using UnityEngine;

/// <summary>
/// Plain data holder for one finger's touch state; it has no behaviour of its own.
/// </summary>
public class Finger
{
	// self variables
	public int fingerIndex;
	public int touchCount;
	
	public Vector2 startPosition; // position on screen (in pixels) where the finger was pressed
	public Vector2 complexStartPosition;
	public Vector2 position; // current position of the finger (in pixels)
	public Vector2 deltaPosition; // the amount of pixels by which a finger has moved since the last frame
	public Vector2 oldPosition;
	
	public int tapCount;	// Number of taps
	
	public float deltaTime; // time since finger moved
	
	public TouchPhase phase; // state of the touch (began, moved, ended)
	
	public EasyTouch.GestureType gesture; // Last type of gesture detected
	
	// Touched object
	public GameObject pickedObject;
}
