/*
 * Marks a checkpoint or level portal as reached by tinting matching child renderers translucent
 * green and playing the checkpoint sound. Both methods share the once flag, which Start clears, so
 * the first call of either one blocks every later call.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {
	
	
public bool once;
	
	// Use this for initialization
	void Start () {
		once = false;
	}
	
	public void CheckPointEnter (GameObject CheckPointObj)
	{
		if (!once) {
			// GetComponentsInChildren also returns the root transform, so a root with one of these
			// names is tinted too.
			Transform[] children = CheckPointObj.transform.GetComponentsInChildren<Transform>( );
			foreach ( Transform childFX in children)
			{
				if(childFX.name == "beacon" || childFX.name == "Licht" || childFX.name == "Light Barrier")
				{
					childFX.transform.renderer.material.color = new Color(0f, 0.8f, 0f, 0.6f);
				}
			}
			SoundManager.soundManagerObject.CheckPoint();
			once = true;	
		}
		
	}
	
	public void LevelPortal (GameObject Portal)
	{
		if (!once) {
			Transform[] children = Portal.GetComponentsInChildren<Transform>( );
			foreach ( Transform childFX in children)
			{
				if(childFX.name == "Leuchte"  )
				{
					childFX.transform.renderer.material.color = new Color(0f, 0.8f, 0f, 0.6f);
				}
			}
			SoundManager.soundManagerObject.CheckPoint();
			once = true;	
		}
		
	}
}
