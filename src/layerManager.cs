/*
 * Builds a row of randomly chosen prefab pieces laid edge to edge under this object, then keeps
 * the row endless by recycling pieces as the main camera moves. Start fills sceneGameObjects in
 * left-to-right order and schedules checkForInfiniteMap every checkingTimeRate seconds. That check
 * moves the piece at one end to the other end and rotates the list so that list order still
 * matches x order. Depth is tied to list index, so each piece's z is reset whenever the order
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;
public class layerManager : MonoBehaviour {

	public GameObject[] prefabGameObject;

	public int noOfGameObjectsInScene;
	public float xOffset;
	public float checkingTimeRate;
	public float zDifference;
	public float xError; 

	private List<GameObject> sceneGameObjects;

	private Vector3 prefabDefaultPosition;

	// Use this for initialization
	void Start () {
		sceneGameObjects = new List<GameObject> ();
		prefabDefaultPosition = prefabGameObject [0].transform.position;
		int temp = (1 - noOfGameObjectsInScene % 2); //added to make platform center in the start if odd number of platform 
		for (int i = 0; i < noOfGameObjectsInScene; i++) {
			int prefabIndex = 0;
			if(prefabGameObject.Length > 1)
			{
				prefabIndex = UnityEngine.Random.Range(0, prefabGameObject.Length);
			}

			// Only the first piece keeps this x. With n = 5, temp is 0 and -5/2 is -2, so the row
			// starts at -2*xOffset. With n = 4, temp is 1, so it starts at -1*xOffset.
			Vector3 tempPos = new Vector3(((-noOfGameObjectsInScene/2)+temp)*(xOffset) + i*xOffset, prefabGameObject[prefabIndex].transform.position.y,prefabDefaultPosition.z + (i*zDifference));
			if(i > 0 && prefabGameObject.Length > 0)
			{
				// Later pieces butt against the previous one, using each piece's x scale as its
				// width and overlapping by xError.
				tempPos.x = sceneGameObjects[i-1].transform.position.x + sceneGameObjects[i-1].transform.localScale.x/2 + prefabGameObject[prefabIndex].transform.localScale.x/2 - xError;
			}

			GameObject obj = (GameObject)Instantiate(prefabGameObject[prefabIndex], tempPos , Quaternion.identity);
			sceneGameObjects.Add(obj);
			obj.transform.parent = transform;
		}
		InvokeRepeating ("checkForInfiniteMap", 0.0f, checkingTimeRate);
	}

	void checkForInfiniteMap ()
	{
		if(sceneGameObjects != null && sceneGameObjects.Count > 0)
		{
			// These are world points of the screen's bottom corners at the row's depth, used as
			// the camera's left and right edges.
			Vector3 topLeft = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, prefabDefaultPosition.z - Camera.main.transform.position.z));
			Vector3 topRight = Camera.main.ScreenToWorldPoint (new Vector3(Screen.width, 0, prefabDefaultPosition.z - Camera.main.transform.position.z));

			// Reads entries 1 and Count-2, so the row needs at least two pieces; when both
			// conditions hold, the left check wins.
			if(topLeft.x - sceneGameObjects[1].transform.position.x < xOffset)
			{
				GameObject obj = sceneGameObjects[sceneGameObjects.Count - 1];
				float differeceFromLeftPlatform = sceneGameObjects[0].transform.localScale.x/2 + obj.transform.localScale.x/2 - xError;
				obj.transform.position = new Vector3(sceneGameObjects[0].transform.position.x - differeceFromLeftPlatform, obj.transform.position.y, obj.transform.position.z);
				sceneGameObjects.Remove(obj);
				sceneGameObjects.Insert(0, obj);
				// Reassigns every z after the rotation so that depth follows the new list order.
				for(int i = 0 ; i < noOfGameObjectsInScene; i++){
					sceneGameObjects [i].transform.position = new Vector3 (sceneGameObjects [i].transform.position.x, sceneGameObjects [i].transform.position.y, prefabDefaultPosition.z + (i*zDifference));
				}
			}
			else if(sceneGameObjects[sceneGameObjects.Count - 2].transform.position.x - topRight.x < xOffset)
			{
				GameObject obj = sceneGameObjects[0];
				float differeceFromRightPlatform = sceneGameObjects[sceneGameObjects.Count - 1].transform.localScale.x/2 + obj.transform.localScale.x/2 - xError;
				obj.transform.position =  new Vector3(sceneGameObjects[sceneGameObjects.Count - 1].transform.position.x + differeceFromRightPlatform, obj.transform.position.y, obj.transform.position.z);
				sceneGameObjects.Remove(obj);
				sceneGameObjects.Add(obj);
				for(int i = 0 ; i < noOfGameObjectsInScene; i++){
					sceneGameObjects [i].transform.position = new Vector3 (sceneGameObjects [i].transform.position.x, sceneGameObjects [i].transform.position.y, prefabDefaultPosition.z + (i*zDifference));
				}
			}
		}
	}
}
