/*
 * On start, tweens the object's scale to the given value over the given time, then ping-pongs back
 * and forth without end.
 */
using UnityEngine;
using System.Collections;

public class EasyScaler : MonoBehaviour {
	
	public Vector3 scale;
	public float time;
	
	void Start () 
	{
		Hashtable args = new Hashtable();
		args.Add("scale", scale);
		args.Add("time", time);
		args.Add("loopType", iTween.LoopType.pingPong);
		
		iTween.ScaleTo(gameObject, args);
	}
}
