using UnityEngine;

public class AutoDestroy : MonoBehaviour {
	public float destroyAfterSeconds=1;
	
	private float startTime;
	
	// Use this for initialization
	void OnEnable () {
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// Counts from the last OnEnable, so disabling and re-enabling restarts the delay.
		if (Time.time>(startTime+destroyAfterSeconds)) GameObject.Destroy(gameObject);
	}
}
