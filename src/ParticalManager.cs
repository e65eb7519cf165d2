/*
 * Loads four effect prefabs from Resources in Start and spawns them at a position moved one unit
 * back on z. The static ParticalManagerObj, found by the name "ParticalManager", lets other
 * scripts reach this component through ParticalManagerObject. Start must have run before any spawn
 * method is called, or the prefab fields are still null.
 */
using UnityEngine;

public class ParticalManager : MonoBehaviour {
    private GameObject ChangeBot;
    public  static GameObject ParticalManagerObj;
    private GameObject CollectCM;
    private GameObject HitObstacle;
    private GameObject JumpLanding;

    private void Start() {
        ParticalManagerObj = GameObject.Find("ParticalManager");
        ChangeBot = Resources.Load("Particals/ChangeBot") as GameObject;
        CollectCM = Resources.Load("Particals/CollectCM") as GameObject;
        HitObstacle = Resources.Load("Particals/HitObstacle") as GameObject;
        JumpLanding = Resources.Load("Particals/JumpLanding") as GameObject;
    }

    /// <summary>
    /// GetComponent runs on every access. ParticalManagerObj is null until some instance's Start
    /// has run.
    /// </summary>
    public static ParticalManager ParticalManagerObject {
        get {
            return ParticalManagerObj.GetComponent<ParticalManager>();
        }
    }

    public void ChangeBotInstance() {
        GameObject Player = GameObject.FindGameObjectWithTag("Player");
        // Parented to the player so the effect follows its movement.
        GameObject Change = Instantiate(ChangeBot, new Vector3(Player.transform.position.x, Player.transform.position.y, Player.transform.position.z - 1), Quaternion.identity) as GameObject;
        Change.transform.SetParent(Player.transform);
    }

    public void CollectCMInstance(Vector3 CMPos) {
        Instantiate(CollectCM, new Vector3(CMPos.x, CMPos.y, CMPos.z - 1), Quaternion.identity);
    }

    public void HitObstacleInstance(Vector3 HitObstaclePos) {
        Instantiate(HitObstacle, new Vector3(HitObstaclePos.x, HitObstaclePos.y, HitObstaclePos.z - 1), Quaternion.identity);
    }

    public void JumpLandingInstance(Vector3 JumpLandingPos) {
        GameObject Player = GameObject.FindGameObjectWithTag("Player");
        // Placed 0.3 units below the current position of the object tagged "Player".
        GameObject jump= Instantiate(JumpLanding, new Vector3(Player.transform.position.x, Player.transform.position.y - 0.3f, Player.transform.position.z - 1f), Quaternion.identity) as GameObject;
    }
}
