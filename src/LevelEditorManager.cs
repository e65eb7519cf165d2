/*
 * Builds the base editor level: loads the prefab for the static levelact, then lays out ground
 * boxes, portals, checkpoints, a terminal and an editable grid. Placed objects go into
 * levelobjarray and grid boxes into gridobjarray, both indexed [column, row]. Start allocates
 * those arrays, so it must run before BasicLevelCreation. At the end the camera bounds are set
 * from the first and last grid boxes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class LevelEditorManager : MonoBehaviour
{
    public enum MiniGameDifficulty
    {
        Easy,Medium,Hard
    }
    
    public enum LevelType
    {
        /// <summary>
        /// Each value equals the ground box count BasicLevelCreation uses for that size.
        /// </summary>
        Small = 30,
        Medium = 55,
        Large = 105
    }

    public enum LevelAct
    {
        Act1,
        Act2,
        Act3
    }

    public static string LevelName;

    public GameObject GroundBox;
    public GameObject GridBox;
    public GameObject StartPortal;
    public GameObject EndPortal;
    public GameObject CheckPoint;
    public GameObject DeathZone;
    public LevelType leveltype;
    public static LevelAct levelact;
    public GameObject Terminal;

    private GameObject[] CodeMonster;

    public GameObject[,] gridobjarray;
    public GameObject[,] levelobjarray;
    /// <summary>
    /// Rows of grid boxes per column.
    /// </summary>
    public static int heightnumber = 8;
    public static int Widthnumber;

    public static MiniGameDifficulty miniGameDifficulty;

    private int boxvalue;
    private int checkpointvalue;
    private int checkpointNumber = 1;

    private GameObject actobj;
    private GameObject actobjdis;

    private void Start()
    {
        // Fixed capacity of 200 columns by 200 rows; the largest level uses 105 columns.
        gridobjarray = new GameObject[200, 200];
        levelobjarray = new GameObject[200, 200];
        miniGameDifficulty = MiniGameDifficulty.Easy;
    }

    public void BasicLevelCreation()
    {

	    GameObject.Find("Sun").GetComponent<MeshRenderer>().enabled = true;
        Debug.Log("levelact==>"+levelact);
	    
        switch (levelact)
        {

	        case LevelAct.Act1:
		        actobj = Resources.Load("Prefabs/Levels/Level_1") as GameObject;
		        break;
	        case LevelAct.Act2:
		        actobj = Resources.Load("Prefabs/Levels/Level_2") as GameObject;
		        break;
	        case LevelAct.Act3:
		        actobj = Resources.Load("Prefabs/Levels/Level_3") as GameObject;
		        break;
	        default:
		        Debug.Log("defaultact");
		        actobj = null;
		        break;

        }

        if(actobj != null)
        {
	        actobjdis = Instantiate(actobj) as GameObject;
        }

        // The search includes the root; children tagged ActDisable get their layerManager switched
        // off.
        foreach (var obj in actobjdis.transform.GetComponentsInChildren<Transform>())
        {
	        if (obj.tag == "ActDisable")
	        {
		        Debug.Log("disable");
		        obj.GetComponent<layerManager>().enabled = false;
	        }
        }
        
        Instantiate(DeathZone);
        
        miniGameDifficulty = MiniGameDifficulty.Easy;
        // Maps size to ground box count and checkpoint count; the default branch keeps the
        // previous boxvalue.
        switch (leveltype)
        {
            case LevelType.Small:
                boxvalue = 30;
                checkpointvalue = 3;
                break;
            case LevelType.Medium:
                boxvalue = 55;
                checkpointvalue = 5;
                break;
            case LevelType.Large:
                boxvalue = 105;
                checkpointvalue = 10;
                break;
            default:
                Debug.Log("smalldef");
                break;
        }

        for (var i = 0; i < boxvalue; i++)
        {
            // Columns are 3 units apart from x = -17, e.g. column 0 at -17 and column 29 at 70.
            var GBox = Instantiate(GroundBox, new Vector3((-17) + i * 3, -5.5f, 5f), Quaternion.identity) as GameObject;
            GBox.transform.SetParent(GameObject.Find("Platforms").transform);
            levelobjarray[i, 0] = GBox;
        }

        for (var i = 0; i < boxvalue; i++)
        {
            // The start portal sits at column 3 and the end portal at boxvalue - 3 (27 for Small),
            // one row above the ground, whose box is moved to layer 10.
            if (i == 3)
            {
                GameObject SPortal = Instantiate(StartPortal, new Vector3((-17) + i * 3, -2.5f, 5f),Quaternion.Euler(270, 0, 0)) as GameObject;
                SPortal.transform.SetParent(GameObject.Find("Platforms").transform);
                levelobjarray[i, 1] = SPortal;
                levelobjarray[i, 0].layer = 10;
            }
            if (i == boxvalue - 3)
            {
                GameObject EPortal = Instantiate(EndPortal, new Vector3((-17) + i * 3, -2.5f, 5f),Quaternion.Euler(270, 0, 0)) as GameObject;
                // endPoint is moved to the next column past the end portal.
                EndpointPos(EPortal.transform.position.x + 3);
                EPortal.transform.SetParent(GameObject.Find("Platforms").transform);
                levelobjarray[i, 1] = EPortal;
                levelobjarray[i, 0].layer = 10;
            }
            // Checkpoints go at column i*4 for i = 3, 4, … until checkpointvalue runs out; for
            // Small that gives columns 12, 16 and 20, at x = 19, 31 and 43.
            if (i>2 && i < boxvalue - 3 && checkpointvalue > 0)
            {
                var cPoint = Instantiate(CheckPoint, new Vector3((-17) + (i*4) * 3, -2.5f, 5f),Quaternion.identity) as GameObject;
                cPoint.name = "CheckPoint_0" + checkpointNumber;
                cPoint.transform.SetParent(GameObject.Find("Platforms").transform);
                levelobjarray[(i * 4), 1] = cPoint;
                levelobjarray[(i*4), 0].layer = 10;
                checkpointNumber++;
                checkpointvalue--;
            }
            
            // The terminal's root collider is switched off and only child colliders carrying
            // ObjectManager are switched on; its first child is what levelobjarray records.
            if (i == 17)
            {
                var TMN = Instantiate(Terminal, new Vector3((-17) + i * 3, -2.5f, 5f),Quaternion.identity) as GameObject;
                TMN.transform.SetParent(GameObject.Find("Platforms").transform);
                TMN.GetComponent<BoxCollider>().enabled = false;

                var childColliders = TMN.GetComponentsInChildren<BoxCollider>();
                foreach (var childCollider in childColliders)
                {
                    if (childCollider.transform != TMN.transform && childCollider.GetComponent<ObjectManager>() != null)
                    {
                        childCollider.enabled = true;
                    }
                }
                levelobjarray[i, 1] = TMN.transform.GetChild(0).gameObject;
                levelobjarray[i, 0].layer = 10;
            }

        }

        // Grid boxes cover boxvalue columns by heightnumber rows; since the row is a single digit,
        // the name "Grid"+i+j stays unique.
        for (var i = 0; i < boxvalue; i++)
        {
            for (var j = 0; j < heightnumber; j++)
            {
                var GBox = Instantiate(GridBox, new Vector3((-17) + i * 3, (-5.5f) + j * 3, 5f), Quaternion.identity) as GameObject;
                GBox.name = "Grid" + i + j;
                gridobjarray[i, j] = GBox;
                GBox.GetComponent<MeshRenderer>().material.color = new Color(0, .25882354f, .7254902f);
                GBox.transform.SetParent(GameObject.Find("Grid").transform);
                // After the loop this holds boxvalue - 1, the last column index.
                Widthnumber = i;
            }
        }

        CameraMovement.CamStartPos = GameObject.Find("Grid").transform.GetChild(0).transform.localPosition;
        // The last child index boxvalue*heightnumber - 1 (239 for Small) assumes Grid had no
        // children before this build.
        CameraMovement.CamEndPos = GameObject.Find("Grid").transform.GetChild((boxvalue * heightnumber) - 1).transform.localPosition;

    }

    private void EndpointPos(float Posx)
    {
        // Only x changes; endPoint keeps its y and z.
        GameObject.Find("endPoint").transform.position = new Vector3(Posx, GameObject.Find("endPoint").transform.position.y, GameObject.Find("endPoint").transform.position.z);
    }
}
