/*
 * Randomizes the floor: TextureLoad gives each object named with GroundBoxForrest a random
 * material, from floorMats if no is 1, floorMats23 otherwise, then destroys this component.
 */
using UnityEngine;

public class floorTextureRandomization : MonoBehaviour {

	public Material[] floorMats;
	public Material[] floorMats23;

	void Start () {
	}
	public void TextureLoad(int no)
	{
		Object[] objects   = GameObject.FindSceneObjectsOfType(typeof(GameObject));
		foreach (GameObject obj in objects) {
			if(obj.name.Contains("GroundBoxForrest"))
			{
				if(no==1)
					obj.renderer.material = floorMats[Random.Range (0,floorMats.Length)];
				else
					obj.renderer.material = floorMats23[Random.Range (0,floorMats23.Length)];

			}
		}
		Destroy(this);
	}
}
