/*
 * Fades a black overlay mesh in and out with iTween and shows the tutorial objects only while it
 * is dark. SwitchOn either toggles the state or, when called from LightareaSwitchSet, forces it.
 * lightStatus is true only after a direct toggle turns the light on, and it blocks later
 * LightareaSwitchSet calls.
 */
using UnityEngine;

public class LightArea : MonoBehaviour {

	public GameObject[] tutorial;
	public bool isSwitchOn;
	public Switch SwitchObj;
	public bool lightStatus;
	float Speed = 2f;

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable()
	{
		transform.gameObject.renderer.material.color = new Color(0,0,0,1);
		isSwitchOn =false;
		lightStatus=false;
	}
	
	public void SwitchOn(bool switchon=false,int fromcollider=-1)
	{
		// Removing a running tween first stops an unfinished fade from competing with the new one.
		iTween itween = GetComponent<iTween>();
		
		if(itween)
			Destroy(itween);
		
		if(fromcollider==-1)
		{
			isSwitchOn = !isSwitchOn;
			lightStatus=isSwitchOn;
		}
		else
		{
			isSwitchOn = switchon;
			lightStatus=false;
		}
		
		if(isSwitchOn)
		{
			LightOn();
		}
		else
		{
			LightOff();
		}
	}
	
	void LightOn()
	{
		// Tweens alpha from its current value to 0 over Speed seconds through ObjectColorSet, then
		// ColorSetoff hides the mesh.
		iTween.ValueTo(gameObject,iTween.Hash("name","LightArea","from",gameObject.transform.renderer.material.color.a,"to",0f,"time",Speed,"easetype",iTween.EaseType.linear,"oncomplete","ColorSetoff","onupdate","ObjectColorSet", "onupdatetarget",gameObject));
		foreach(GameObject Objtut in tutorial)
		{
			Objtut.SetActive(false);
		}
	}
	
	void LightOff()
	{
		// Re-enables the mesh hidden by ColorSetoff so the fade back to opaque is visible.
		gameObject.GetComponent<MeshRenderer>().enabled =true;
		iTween.ValueTo(gameObject,iTween.Hash("name","LightArea", "from",gameObject.transform.renderer.material.color.a, "to",1f, "time",Speed,"easetype",iTween.EaseType.linear,"oncomplete","ColorSet","onupdate","ObjectColorSet", "onupdatetarget",gameObject));
		foreach(GameObject Objtut in tutorial)
		{
			Objtut.SetActive(true);
		}
	}

	void ObjectColorSet(float p)
	{
		transform.gameObject.renderer.material.color = new Color(0,0,0,p);
	}

	public void Reset()
	{
		isSwitchOn = false;
		gameObject.GetComponent<MeshRenderer>().enabled =true;
		transform.gameObject.renderer.material.color = new Color(0,0,0,0.6509804f);
	}

	void ColorSet()
	{
		
	}
	
	void ColorSetoff()
	{
		gameObject.GetComponent<MeshRenderer>().enabled =false;
	}

	public void LightareaSwitchSet(bool Switchon)
	{
		if(!SwitchObj.isAnimationRunning && !lightStatus)
		{
			SwitchOn(Switchon,0);
		}
	}
}
