// A small working replacement of the outside EasyTouch plug-in (touch gestures for Unity), written
// for this project from what its callers in src/ use: the EasyTouch component with its "enable"
// switch, the static swipe events On_SwipeStart / On_Swipe / On_SwipeEnd with a Gesture,
// EasyTouch.GetCurrentPickedObject(fingerIndex), the nested GestureType enum (src/Finger.cs) and
// Gesture.GetTouchToWordlPoint(z).
// Swipes are read in Update from Input: the touches when there are any, otherwise mouse button 0
// as finger 0. A swipe starts when a pressed finger first moves; it starts at the point where the
// finger was pressed, so the object picked at SwipeStart is the one that was touched.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
	public delegate void SwipeStartHandler(Gesture gesture);
	public delegate void SwipeHandler(Gesture gesture);
	public delegate void SwipeEndHandler(Gesture gesture);

	public static event SwipeStartHandler On_SwipeStart;
	public static event SwipeHandler On_Swipe;
	public static event SwipeEndHandler On_SwipeEnd;

	/// <summary>The kinds of gesture a finger can make.</summary>
	public enum GestureType
	{
		None
	}

	/// <summary>When false, no input is read and no event is raised.</summary>
	public bool enable = true;

	/// <summary>Moves of this many pixels or less do not start a swipe.</summary>
	public const float SwipeThreshold = 0f;

	private sealed class FingerState
	{
		public Vector2 startPosition;
		public Vector2 position;
		public bool swiping;
	}

	// Where each finger is now, by finger index; read by GetCurrentPickedObject.
	private static readonly Dictionary<int, Vector2> fingerPositions = new Dictionary<int, Vector2>();
	private readonly Dictionary<int, FingerState> fingers = new Dictionary<int, FingerState>();

	/// <summary>
	/// The object under the finger: a ray from Camera.main through the finger's screen position,
	/// the collider it hits first. Null when the finger is not down, there is no main camera or
	/// nothing is hit.
	/// </summary>
	public static GameObject GetCurrentPickedObject(int fingerIndex)
	{
		Vector2 position;
		if (!fingerPositions.TryGetValue(fingerIndex, out position))
		{
			return null;
		}
		return PickAt(position);
	}

	private static GameObject PickAt(Vector2 position)
	{
		Camera camera = Camera.main;
		if (camera == null)
		{
			return null;
		}
		RaycastHit hit;
		if (Physics.Raycast(camera.ScreenPointToRay(new Vector3(position.x, position.y, 0f)), out hit))
		{
			return hit.collider.gameObject;
		}
		return null;
	}

	void OnDisable()
	{
		Release();
	}

	void OnDestroy()
	{
		Release();
	}

	void Update()
	{
		if (!enable)
		{
			Release();
			return;
		}
		if (Input.touchCount > 0)
		{
			ReadTouches();
		}
		else
		{
			ReadMouse();
		}
	}

	// --- input ----------------------------------------------------------------------------

	private void ReadMouse()
	{
		Vector2 position = Input.mousePosition;
		bool held = Input.GetMouseButton(0);
		FingerState finger;
		fingers.TryGetValue(0, out finger);
		// Touches may have ended; any finger but the mouse is then gone.
		foreach (int index in new List<int>(fingers.Keys))
		{
			if (index != 0)
			{
				Up(index, fingers[index].position);
			}
		}
		if (finger == null)
		{
			if (held)
			{
				Down(0, position);
			}
			return;
		}
		if (held)
		{
			Moved(0, position);
		}
		else
		{
			Up(0, position);
		}
	}

	private void ReadTouches()
	{
		HashSet<int> seen = new HashSet<int>();
		foreach (Touch touch in Input.touches)
		{
			seen.Add(touch.fingerId);
			bool known = fingers.ContainsKey(touch.fingerId);
			switch (touch.phase)
			{
			case TouchPhase.Began:
				if (known)
				{
					Up(touch.fingerId, touch.position);
				}
				Down(touch.fingerId, touch.position);
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				if (known)
				{
					Moved(touch.fingerId, touch.position);
				}
				else
				{
					Down(touch.fingerId, touch.position);
				}
				break;
			default:
				if (known)
				{
					Up(touch.fingerId, touch.position);
				}
				break;
			}
		}
		foreach (int index in new List<int>(fingers.Keys))
		{
			if (!seen.Contains(index))
			{
				Up(index, fingers[index].position);
			}
		}
	}

	// --- gestures -------------------------------------------------------------------------

	private void Down(int index, Vector2 position)
	{
		fingers[index] = new FingerState { startPosition = position, position = position };
		fingerPositions[index] = position;
	}

	private void Moved(int index, Vector2 position)
	{
		FingerState finger = fingers[index];
		Vector2 delta = position - finger.position;
		if (!finger.swiping)
		{
			if ((position - finger.startPosition).magnitude <= SwipeThreshold)
			{
				return;
			}
			// The swipe starts where the finger was, so the picked object is the one under it.
			finger.swiping = true;
			fingerPositions[index] = finger.position;
			Raise(On_SwipeStart, new Gesture(index, finger.position, Vector2.zero));
			if (!fingers.ContainsKey(index))
			{
				return;
			}
		}
		if (delta.sqrMagnitude <= 0f)
		{
			return;
		}
		finger.position = position;
		fingerPositions[index] = position;
		Raise(On_Swipe, new Gesture(index, position, delta));
	}

	private void Up(int index, Vector2 position)
	{
		FingerState finger;
		if (!fingers.TryGetValue(index, out finger))
		{
			return;
		}
		if ((position - finger.position).sqrMagnitude > 0f)
		{
			// A move made in the frame the finger lifts still counts (and may start a swipe).
			Moved(index, position);
			if (!fingers.ContainsKey(index))
			{
				return;
			}
		}
		fingers.Remove(index);
		if (finger.swiping)
		{
			fingerPositions[index] = finger.position;
			Raise(On_SwipeEnd, new Gesture(index, finger.position, Vector2.zero));
		}
		fingerPositions.Remove(index);
	}

	/// <summary>Forgets every finger without raising events (disabled or removed).</summary>
	private void Release()
	{
		foreach (int index in fingers.Keys)
		{
			fingerPositions.Remove(index);
		}
		fingers.Clear();
	}

	/// <summary>
	/// Calls each handler in turn. A handler whose component was destroyed is dropped; one whose
	/// object is not in the scene (inactive, or left from a world the host has reset) is skipped.
	/// </summary>
	private static void Raise(Delegate handlers, Gesture gesture)
	{
		if (handlers == null)
		{
			return;
		}
		HashSet<GameObject> scene = null;
		foreach (Delegate handler in handlers.GetInvocationList())
		{
			UnityEngine.Object owner = handler.Target as UnityEngine.Object;
			if (!ReferenceEquals(owner, null))
			{
				if (owner == null)
				{
					Remove(handler);
					continue;
				}
				if (scene == null)
				{
					scene = new HashSet<GameObject>();
					foreach (UnityEngine.Object o in FindObjectsOfType(typeof(GameObject)))
					{
						scene.Add((GameObject)o);
					}
				}
				Component component = owner as Component;
				GameObject go = component != null ? component.gameObject : owner as GameObject;
				if (go != null && !scene.Contains(go))
				{
					continue;
				}
			}
			if (handler is SwipeStartHandler)
			{
				((SwipeStartHandler)handler)(gesture);
			}
			else if (handler is SwipeHandler)
			{
				((SwipeHandler)handler)(gesture);
			}
			else if (handler is SwipeEndHandler)
			{
				((SwipeEndHandler)handler)(gesture);
			}
		}
	}

	private static void Remove(Delegate handler)
	{
		if (handler is SwipeStartHandler)
		{
			On_SwipeStart -= (SwipeStartHandler)handler;
		}
		else if (handler is SwipeHandler)
		{
			On_Swipe -= (SwipeHandler)handler;
		}
		else if (handler is SwipeEndHandler)
		{
			On_SwipeEnd -= (SwipeEndHandler)handler;
		}
	}
}

/// <summary>What a swipe event tells its handlers about the finger.</summary>
public class Gesture
{
	/// <summary>The finger: 0 for the mouse, the touch's fingerId for touches.</summary>
	public int fingerIndex;
	/// <summary>The finger's screen position in pixels.</summary>
	public Vector2 position;
	/// <summary>How far the finger moved since the last frame, in pixels.</summary>
	public Vector2 deltaPosition;

	public Gesture(int fingerIndex, Vector2 position, Vector2 deltaPosition)
	{
		this.fingerIndex = fingerIndex;
		this.position = position;
		this.deltaPosition = deltaPosition;
	}

	/// <summary>The world point under the finger at the given distance z from the main camera.</summary>
	public Vector3 GetTouchToWordlPoint(float z)
	{
		return Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
	}
}
