/*
 * Moves the platform back and forth in local space between two bounds on one axis, using iTween
 * ValueTo tweens whose oncomplete callback starts the opposite leg. The legs keep chaining until
 * the iTween component is destroyed. The right flag records which leg is running, so swithOn can
 * resume in the same direction after a pause. OnEnable records the start position that Reset and
 * OnDisable put the platform back to.
 */
using UnityEngine;

public class movingPlatform : MonoBehaviour 
{
	public enum moveAxis
	{
		xAxis,
		yAxis
	}

	public moveAxis movementAxis;
	public bool isSwitchOn;
	private bool right;
	public float LeftBoundry;
	public float RightBoundry;
	public float TopBoundry;
	public float BottomBoundry;
	private Vector3 StartPos;

	void LeftSideMove()
	{
		right = false;
		// Speed is overwritten with the leg's distance and passed as the tween time, so the
		// platform covers one unit per second whatever the inspector value. Going from x 3 to a
		// LeftBoundry of -2 takes 5 seconds.
		Speed = Mathf.Abs(gameObject.transform.localPosition.x - LeftBoundry);
		iTween.ValueTo(gameObject,iTween.Hash("name","PlatformmovementHorizontal","from",gameObject.transform.localPosition.x
		               ,"to",LeftBoundry,"time",Speed,"easetype",iTween.EaseType.linear,"oncomplete","RightSideMove",
		               "onupdate","ObjectPosSetx","onupdatetarget",gameObject));
	}
	void RightSideMove()
	{
		right = true;
		Speed = Mathf.Abs(gameObject.transform.localPosition.x - RightBoundry);
		iTween.ValueTo(gameObject,iTween.Hash("name","PlatformmovementHorizontal","from",gameObject.transform.localPosition.x
		               ,"to",RightBoundry,"time",Speed,"easetype",iTween.EaseType.linear,"oncomplete","LeftSideMove",
		               "onupdate","ObjectPosSetx","onupdatetarget",gameObject));
	}
	void ObjectPosSetx(float pos)
	{
		gameObject.transform.localPosition = new Vector3(pos,gameObject.transform.localPosition.y,gameObject.transform.localPosition.z);
	}

	[Range(1.5f, 20f)]
	public float Speed = 10;
	void UpSideMove()
	{
		// In vertical mode, right is false while rising toward TopBoundry and true while falling
		// toward BottomBoundry.
		right = false;
		Speed = Mathf.Abs(gameObject.transform.localPosition.y - TopBoundry);
		iTween.ValueTo(gameObject,iTween.Hash("name","PlatformmovementVertical","from",gameObject.transform.localPosition.y
		               ,"to",TopBoundry,"time",Speed,"easetype",iTween.EaseType.linear,"oncomplete","DownSideMove",
		               "onupdate","ObjectPosSety","onupdatetarget",gameObject));
	}
	void DownSideMove()
	{
		right = true;
		Speed = Mathf.Abs(gameObject.transform.localPosition.y - BottomBoundry);
		iTween.ValueTo(gameObject,iTween.Hash("name","PlatformmovementVertical","from",gameObject.transform.localPosition.y
		               ,"to",BottomBoundry,"time",Speed,"easetype",iTween.EaseType.linear,"oncomplete","UpSideMove",
		               "onupdate","ObjectPosSety","onupdatetarget",gameObject));
	}
	void ObjectPosSety(float pos)
	{
		gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,pos,gameObject.transform.localPosition.z);
	}

	void OnEnable()
	{
		StartPos=gameObject.transform.localPosition;
		iTween i = GetComponent<iTween> ();
		// Removing a leftover tween keeps two chains from driving the same position.
		if(i)
			Destroy (i);
		if (isSwitchOn) 
		{
			if(movementAxis==moveAxis.xAxis)
			{
				LeftSideMove ();
			} else 
			{
				UpSideMove ();
			}
		
		}
	}
	public void swithOn()
	{
		isSwitchOn = !isSwitchOn;
		if (isSwitchOn) 
		{
			if(movementAxis==moveAxis.xAxis)
			{
				if(right)
				{
					RightSideMove ();
				}else
					LeftSideMove ();
			} 
			else 
			{
				if(right)
				{
					DownSideMove ();
				}else
					UpSideMove ();
			}
			
		}
		else
		{
			iTween i = GetComponent<iTween> ();
			if(i)
				Destroy (i);
		}

	}

	void OnDisable()
	{
		// Reset clears isSwitchOn, so a platform that is disabled and re-enabled stays still until
		// isSwitchOn is turned back on.
		Reset ();
	}

	public void Reset()
	{
		right = false;
		gameObject.transform.localPosition=StartPos;
		isSwitchOn = false;
		iTween i = GetComponent<iTween> ();
		if(i)
			Destroy (i);
	}

}
