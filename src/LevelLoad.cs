/*
 * Builds a playable level from serialized level data. The data comes either from the local editor
 * or from the level browser. A coroutine then spawns the act backdrop, sets the camera bounds and
 * walks the object list. For each entry it instantiates a prefab from Resources at a grid-derived
 * position under the scene object named "Platforms". Movers, jump pads and light areas use their
 * own entry plus the next two entries, which position their two children. Once spawning is done,
 * the loading screen is hidden, the player and UI are shown, and every ObjectManager under
 * "Platforms" is told to set itself up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LevelEditorObj = LevelEditor.LevelEditorObj;
using System.Linq;

public class LevelLoad : MonoBehaviour
{
	/// <summary>
	/// Resources paths for the prefabs the loader spawns; each is passed to Resources.Load or
	/// Resources.LoadAll, so it is relative to a Resources folder and carries no file extension.
	/// </summary>
	public class GameObjPath
	{
		public static string Groundbox_s = "Prefabs/Floor/GroundBox";
		public static string CheckPoint_s = "Prefabs/Misc/CheckPoint";
		public static string TerminalParent_s = "Prefabs/Terminal/LevelSwitchTerminal";
		public static string VerticalMover1x_s = "Prefabs/Mover/Vertical/VerticalMover";
		public static string VerticalMover2x_s = "Prefabs/Mover/Vertical/VerticalMover2x";
		public static string HorizontalMover1x_s = "Prefabs/Mover/Horizontal/HorizontalMover1x";
		public static string HorizontalMover2x_s = "Prefabs/Mover/Horizontal/HorizontalMover2x";
        public static string HorizontalMover3x_s = "Prefabs/Mover/Horizontal/HorizontalMover3x";
		public static string RotateParent1x_s = "Prefabs/Mover/Rotate/RotatingPlatform";
        public static string RotateParent2x_s = "Prefabs/Mover/Rotate/RotatingPlatform2X";
        public static string RotateParent3x_s = "Prefabs/Mover/Rotate/RotatingPlatform3X";
		public static string JumpPadParent_s = "Prefabs/Mover/JumpPad/JumpPad";
		public static string LightArea_s = "Prefabs/LightArea/LightArea";
		public static string LevelEnterPortal_s = "Prefabs/Portal/LevelEnterPortal";
		public static string LevelExitPortal_s = "Prefabs/Portal/LevelExitPortal";
		public static string Codemonster_s = "Prefabs/CodeMonster";
		public static string Obstaclesobj_s = "Prefabs/Obstacles";
		public static string LevelAct1_s = "Prefabs/Levels/Level_1";
		public static string LevelAct2_s = "Prefabs/Levels/Level_2";
		public static string LevelAct3_s = "Prefabs/Levels/Level_3";
	}

	/// <summary>
	/// Prefabs from the code monster folder, loaded in LevelActLoad; CodeMonstersObjectLoad
	/// searches this array, so it must run after that load.
	/// </summary>
	private GameObject[] CodeMonster;
	public GameObject Loading;
	public GameObject LoadingText;
	/// <summary>
	/// Obstacle prefabs loaded in LevelActLoad before ObjectsLoad runs; ObstacleObjectLoad searches
	/// them by name.
	/// </summary>
	private GameObject[] Obstaclesobj;
	/// <summary>
	/// Padding added beyond the level's edge positions when LevelActLoad sets CamStartPos and
	/// CamEndPos.
	/// </summary>
	private float cameraOffsetX = 14f;
	private float cameraOffsetY = 6.5f;
	/// <summary>
	/// Z depth given to most spawned objects; obstacles and code monsters keep their prefab's own z
	/// instead.
	/// </summary>
	private float Zpos = 5f;
	/// <summary>
	/// Numbers checkpoint names in the order they appear in the data, starting at 1.
	/// </summary>
	private int CheckpointCount = 1;
	/// <summary>
	/// Deserialized level data, set in LevelInitilize and read by the coroutine and every loader
	/// below.
	/// </summary>
	private LevelEditorObj Load;
	/// <summary>
	/// Chooses the data source in LevelInitilize: true reads from the LevelEditor component on this
	/// object, false uses the string held by LevelBrowserUI.
	/// </summary>
	public bool local;
	public GameObject Player;
	public GameObject Player_UI;
	private GameObject actobj;
	/// <summary>
	/// Instance of the act backdrop prefab chosen in LevelActLoad.
	/// </summary>
	private GameObject actobjdis;

	// Use this for initialization
	private void Start() {
		Application.targetFrameRate = 60;
		Loading.SetActive(true);
		LanguageSet();
		// LevelInitilize only starts the LevelActLoad coroutine, which first waits for the end of
		// the frame, so the next line runs before any act or object has been spawned.
		LevelInitilize();
		LevelManager.levels = LevelManager.Level.Level35;
	}

	//---------Level Initialize----------
	public void LevelInitilize() {
		// Either branch below replaces this instance; the JSON must deserialize into
		// LevelEditorObj with the LevelAct, LevelSize, MiniGameDifficulty and ObjectDetails values
		// used later.
		Load = new LevelEditorObj();
		if(local==true){
		Load = JsonFx.Json.JsonReader.Deserialize<LevelEditorObj>(this.gameObject.GetComponent<LevelEditor>().LevelRead());
		}
		else{
		Load = JsonFx.Json.JsonReader.Deserialize<LevelEditorObj>(LevelBrowserUI.LevelDataParse); 
		}
		// The coroutine is started by its string name, so renaming LevelActLoad breaks this call
		// without a compile error; the act enum is passed as text, e.g. "Act2".
		StartCoroutine("LevelActLoad", Load.LevelAct.ToString());
	}
	//--------End------------------

	private IEnumerator LevelActLoad(string ActName) {
		// Yields once, so the loading screen activated in Start gets a frame to render before the
		// instantiation below.
		yield return new WaitForEndOfFrame();

		// Only "Act1", "Act2" and "Act3" spawn a backdrop and set LevelEditorManager.levelact; any
		// other name leaves actobjdis null.
		if (ActName == "Act1") {
			actobjdis = Instantiate (Resources.Load (GameObjPath.LevelAct1_s)) as GameObject;
			LevelEditorManager.levelact = LevelEditorManager.LevelAct.Act1;
		}
		if (ActName == "Act2") {
			actobjdis = Instantiate (Resources.Load (GameObjPath.LevelAct2_s)) as GameObject;
			LevelEditorManager.levelact = LevelEditorManager.LevelAct.Act2;
		}
		if (ActName == "Act3")
         {
			actobjdis = Instantiate (Resources.Load (GameObjPath.LevelAct3_s)) as GameObject;
			LevelEditorManager.levelact = LevelEditorManager.LevelAct.Act3;
         }

		// GetComponentsInChildren returns the act root itself plus its active descendants; each
		// one tagged "ActDisable" gets its layerManager enabled, so such objects must carry that
		// component.
		Transform[] actobjchilds = actobjdis.transform.GetComponentsInChildren<Transform> ();
		foreach (Transform tempobj in actobjchilds) {
			if (tempobj.tag == "ActDisable") {
					Debug.Log ("disable");	
	                tempobj.GetComponent<layerManager> ().enabled = true;
			} 
		}

		// Camera start works out to (-3 - 14, 0.5 - 6.5, -10) = (-17, -6, -10).
		CameraMovement.CamStartPos = new Vector3( -3f-cameraOffsetX , 0.5f-cameraOffsetY , -10f);
		// End x depends on LevelSize: "Small" gives 266 + 14 = 280, "Medium" gives 430, and any
		// other value, null included, gives 580. End y is 19.5 + 6.5 - 10.5 = 15.5 for every size.
		if (Load.LevelSize == "Small") {
            CameraMovement.CamEndPos=new Vector3( 266f+cameraOffsetX , 19.5f+cameraOffsetY-10.5f , -10f);   
		} else if(Load.LevelSize == "Medium") {
            CameraMovement.CamEndPos = new Vector3(416f+cameraOffsetX, 19.5f+cameraOffsetY-10.5f, -10f);
		}
		else{
			CameraMovement.CamEndPos=new Vector3( 566f+cameraOffsetX , 19.5f+cameraOffsetY-10.5f , -10f);
		} 
		yield return new WaitForEndOfFrame();

		// Both arrays must be filled before ObjectsLoad, because the obstacle and code monster
		// loaders search them.
		CodeMonster = Resources.LoadAll<GameObject>(LevelLoad.GameObjPath.Codemonster_s);
		Obstaclesobj = Resources.LoadAll<GameObject>(LevelLoad.GameObjPath.Obstaclesobj_s);
		
		// Objects are spawned first, then the mini game difficulty is applied and the loading
		// screen is swapped for the player and UI. AllObjectSet runs last, so it reaches the
		// objects just parented under "Platforms".
		ObjectsLoad();
        MiniGameset();
		Loading.SetActive(false);
		Player_UI.SetActive(true);
		Player.SetActive (true);
		// UIManager is enabled only now, after the level objects exist.
		GameObject.Find("UIManager").GetComponent<UIManager>().enabled=true;
		AllObjectSet();

    }

  

	void MiniGameset()
	{
		// Hands the level's mini game difficulty to the MiniGameUI1 on the scene object named
		// "MiniGameUI".
		GameObject.Find("MiniGameUI").GetComponent<MiniGameUI1>().setMiniGame(Load.MiniGameDifficulty);
	}

	void AllObjectSet(){
		// Calls SetObj on every ObjectManager found on "Platforms" and its active descendants, in
		// hierarchy order.
		Transform[] platformobjchilds = GameObject.Find("Platforms").GetComponentsInChildren<Transform> ();
		foreach(Transform tempobj in platformobjchilds){
			if(tempobj.GetComponent<ObjectManager>() !=null){
				tempobj.GetComponent<ObjectManager>().SetObj();
			} 	
		}
	}

	private void ObjectsLoad() {
		// Most entries are matched by ObjectName. Obstacles pass their ObjectTag as the prefab
		// name, and code monsters are chosen by ObjectTag. All checks run in sequence within one
		// pass, so more than one can fire on the same index.
		for (int i = 0; i < Load.ObjectDetails.Count; i++) {
			if (Load.ObjectDetails [i].ObjectName == "Floor") {
				GroundObjectLoad (Load.ObjectDetails [i].ObjectName, Load.ObjectDetails [i].X, Load.ObjectDetails [i].Y);
			}
			if (Load.ObjectDetails [i].ObjectName == "Portal") {
                UnityEngine.Debug.Log("Obj Tag==>"+Load.ObjectDetails [i].ObjectName);
				if (Load.ObjectDetails [i].ObjectTag == "LevelEnterPortal") {
					LevelEnterPortalObjectLoad (Load.ObjectDetails [i].ObjectName, Load.ObjectDetails [i].X, Load.ObjectDetails [i].Y);
				}
				if (Load.ObjectDetails [i].ObjectTag == "LevelExitPortal") {
					LevelExitPortalObjectLoad (Load.ObjectDetails [i].ObjectName, Load.ObjectDetails [i].X, Load.ObjectDetails [i].Y);
				}
			}
			if (Load.ObjectDetails [i].ObjectName == "CheckPoint") {
				CheckPointObjectLoad (Load.ObjectDetails [i].ObjectName, Load.ObjectDetails [i].X, Load.ObjectDetails [i].Y);
			}
			if (Load.ObjectDetails [i].ObjectName == "TerminalParent") {
				// Terminals read one following entry for their child position but do not advance
				// i, so the loop still visits that entry.
				TerminalObjectLoad (Load.ObjectDetails [i].ObjectName, Load.ObjectDetails [i].X, Load.ObjectDetails [i].Y, i);
			}
			if (Load.ObjectDetails [i].ObjectName == "Obstacle") {
				ObstacleObjectLoad (Load.ObjectDetails [i].ObjectTag, Load.ObjectDetails [i].X, Load.ObjectDetails [i].Y);
			}
			if (Load.ObjectDetails [i].ObjectName == "LightAreaParent") {
				LightAreaObjectLoad (Load.ObjectDetails [i].ObjectName, Load.ObjectDetails [i].X, Load.ObjectDetails [i].Y, i);
				// Parent entries for light areas, jump pads, rotators and movers are followed by
				// two entries holding child positions. i += 2 plus the loop's i++ moves past all
				// three, so a parent at 4 makes the next pass start at 7. Checks later in this
				// same pass read entry i as it now stands, which is the second child entry.
				i += 2;
			}
			if (Load.ObjectDetails [i].ObjectName == "JumpPadParent") {
				JumpPadObjectLoad (Load.ObjectDetails [i].ObjectName, Load.ObjectDetails [i].X, Load.ObjectDetails [i].Y , i);
				i += 2;
			}
			if (Load.ObjectDetails [i].ObjectTag == "CodeMonsters") {
				CodeMonstersObjectLoad (Load.ObjectDetails [i].ObjectName, Load.ObjectDetails [i].X, Load.ObjectDetails [i].Y);
			}
			if (Load.ObjectDetails [i].ObjectName == "RotateParent") {
				RotateObjectLoad(Load.ObjectDetails [i].ObjectName, Load.ObjectDetails [i].X, Load.ObjectDetails [i].Y , i);
				i+=2;
			}
			if (Load.ObjectDetails [i].ObjectName == "HorizontalMoverParent") {
				HorizontalMoverObjectLoad(Load.ObjectDetails [i].ObjectName, Load.ObjectDetails [i].X, Load.ObjectDetails [i].Y , i);
				i += 2;
			}
			if (Load.ObjectDetails [i].ObjectName == "VerticalMoverParent1X") {
				VerticalMover1XObjectLoad(Load.ObjectDetails [i].ObjectName, Load.ObjectDetails [i].X, Load.ObjectDetails [i].Y , i);
				i += 2;
			}
			if (Load.ObjectDetails [i].ObjectName == "VerticalMoverParent2X") {
				VerticalMover2XObjectLoad(Load.ObjectDetails [i].ObjectName, Load.ObjectDetails [i].X, Load.ObjectDetails [i].Y , i);
				i += 2;
			}
		}
	}

	private void LanguageSet() {
        // Fills the loading text with the localized "Loading_Screen" string; LoadingText must
        // carry a Text component.
        LoadingText.GetComponent<Text> ().text = LanguageController.LanguageControllerObj.GetString ("Loading_Screen");
	}

	/// <summary>
	/// Spawns every loaded obstacle prefab whose name contains the given tag, so a tag matching
	/// several prefab names spawns several objects at one spot. Each keeps its prefab's own z and
	/// is rotated 270 degrees about x.
	/// </summary>
	private void ObstacleObjectLoad(string name, int X, int Y){
		for (int i = 0; i < Obstaclesobj.Length; i++) {
				if(Obstaclesobj[i].name.Contains(name)){
					GameObject Obj = Instantiate (Obstaclesobj[i],new Vector3 (getObjPosX(X),getObjPosY(Y),Obstaclesobj[i].transform.position.z), Quaternion.Euler (270f, 0f, 0f)) as GameObject;
					Obj.name = name;
					Obj.transform.SetParent (GameObject.Find ("Platforms").transform);
				}
		}
	}
	/// <summary>
	/// Spawns the mover at the parent's grid position with its BoxCollider off. It then moves child
	/// 0 and child 1 to the positions of entries index+1 and index+2, keeping each child's z, so
	/// both following entries must exist.
	/// </summary>
	private void VerticalMover2XObjectLoad(string name, int X, int Y , int index) {
		GameObject Obj = Instantiate (Resources.Load (GameObjPath.VerticalMover2x_s), new Vector3 (getObjPosX(X),getObjPosY(Y), Zpos), Quaternion.identity) as GameObject;
		Obj.name = name;
		Obj.GetComponent<BoxCollider> ().enabled = false;
		Obj.transform.GetChild (0).transform.position = new Vector3 (getObjPosX(Load.ObjectDetails [index + 1].X),getObjPosY(Load.ObjectDetails [index + 1].Y), Obj.transform.GetChild (0).transform.position.z);
		Obj.transform.GetChild (1).transform.position = new Vector3 (getObjPosX(Load.ObjectDetails [index + 2].X),getObjPosY(Load.ObjectDetails [index + 2].Y), Obj.transform.GetChild (1).transform.position.z);
		Obj.transform.SetParent (GameObject.Find ("Platforms").transform);
	}
	/// <summary>
	/// Same placement as VerticalMover2XObjectLoad, using the single-size prefab.
	/// </summary>
	private void VerticalMover1XObjectLoad(string name, int X, int Y , int index) {
		GameObject Obj = Instantiate (Resources.Load (GameObjPath.VerticalMover1x_s), new Vector3 (getObjPosX(X),getObjPosY(Y), Zpos), Quaternion.identity) as GameObject;
		Obj.name = name;
		Obj.GetComponent<BoxCollider> ().enabled = false;
		Obj.transform.GetChild (0).transform.position = new Vector3 (getObjPosX(Load.ObjectDetails [index + 1].X),getObjPosY(Load.ObjectDetails [index + 1].Y), Obj.transform.GetChild (0).transform.position.z);
		Obj.transform.GetChild (1).transform.position = new Vector3 (getObjPosX(Load.ObjectDetails [index + 2].X),getObjPosY(Load.ObjectDetails [index + 2].Y), Obj.transform.GetChild (1).transform.position.z);
		Obj.transform.SetParent (GameObject.Find ("Platforms").transform);
	}
	/// <summary>
	/// Picks the prefab from the entry's ObjectTag, "Horizontal_1X", "Horizontal_2X" or
	/// "Horizontal_3X". Any other tag spawns nothing, though ObjectsLoad still skips the two child
	/// entries.
	/// </summary>
	private void HorizontalMoverObjectLoad(string name, int X, int Y , int index) {
		GameObject Obj=null;
		if (Load.ObjectDetails [index].ObjectTag == "Horizontal_1X") {
			Obj = Instantiate (Resources.Load (GameObjPath.HorizontalMover1x_s), new Vector3 (getObjPosX (X), getObjPosY(Y), Zpos), Quaternion.identity) as GameObject;
		}
		if (Load.ObjectDetails [index].ObjectTag == "Horizontal_2X") {
			Obj = Instantiate (Resources.Load (GameObjPath.HorizontalMover2x_s), new Vector3 (getObjPosX (X), getObjPosY(Y), Zpos), Quaternion.identity) as GameObject;
		}
		if (Load.ObjectDetails [index].ObjectTag == "Horizontal_3X") {
			Obj = Instantiate (Resources.Load (GameObjPath.HorizontalMover3x_s), new Vector3 (getObjPosX (X), getObjPosY(Y), Zpos), Quaternion.identity) as GameObject;
		}
		if (Obj != null) {
			Obj.name = name;
			Obj.GetComponent<BoxCollider> ().enabled = false;
			Obj.transform.GetChild (0).transform.position = new Vector3 (getObjPosX(Load.ObjectDetails [index + 1].X),getObjPosY(Load.ObjectDetails [index + 1].Y), Obj.transform.GetChild (0).transform.position.z);
			Obj.transform.GetChild (1).transform.position = new Vector3 (getObjPosX(Load.ObjectDetails [index + 2].X),getObjPosY(Load.ObjectDetails [index + 2].Y), Obj.transform.GetChild (1).transform.position.z);
			Obj.transform.SetParent (GameObject.Find ("Platforms").transform);
		}
	}
	/// <summary>
	/// Picks the prefab from "Rotate_1X", "Rotate_2X" or "Rotate_3X" and places both children the
	/// same way the movers do; any other tag spawns nothing.
	/// </summary>
	private void RotateObjectLoad(string name, int X, int Y, int index) {
		GameObject Obj=null;
		if (Load.ObjectDetails [index].ObjectTag == "Rotate_1X") {
			Obj = Instantiate (Resources.Load (GameObjPath.RotateParent1x_s), new Vector3 (getObjPosX(X),getObjPosY(Y), Zpos), Quaternion.identity) as GameObject;
		}
		if (Load.ObjectDetails [index].ObjectTag == "Rotate_2X") {
			Obj = Instantiate (Resources.Load (GameObjPath.RotateParent2x_s), new Vector3 (getObjPosX(X),getObjPosY(Y), Zpos), Quaternion.identity) as GameObject;
		}
		if (Load.ObjectDetails [index].ObjectTag == "Rotate_3X") {
			Obj = Instantiate (Resources.Load (GameObjPath.RotateParent3x_s), new Vector3 (getObjPosX(X),getObjPosY(Y), Zpos), Quaternion.identity) as GameObject;
		}
		if (Obj != null) {
				Obj.name = name;
				Obj.GetComponent<BoxCollider> ().enabled = false;
				Obj.transform.GetChild (0).transform.position = new Vector3 (getObjPosX(Load.ObjectDetails [index + 1].X),getObjPosY(Load.ObjectDetails [index + 1].Y), Obj.transform.GetChild (0).transform.position.z);
				Obj.transform.GetChild (1).transform.position = new Vector3 (getObjPosX(Load.ObjectDetails [index + 2].X),getObjPosY(Load.ObjectDetails [index + 2].Y), Obj.transform.GetChild (1).transform.position.z);
				// The first child of child 1 is set to a 90 degree world rotation about z.
				Obj.transform.GetChild (1).GetChild (0).transform.rotation = Quaternion.Euler(new Vector3(0f,0f,90f));
				Obj.transform.SetParent (GameObject.Find ("Platforms").transform);
		}
	}
	/// <summary>
	/// Same two-child placement as the movers, using the jump pad prefab.
	/// </summary>
	private void JumpPadObjectLoad(string name, int X, int Y , int index) {
		GameObject Obj = Instantiate (Resources.Load (GameObjPath.JumpPadParent_s), new Vector3 (getObjPosX(X),getObjPosY(Y), Zpos), Quaternion.identity) as GameObject;
		Obj.name = name;
		Obj.GetComponent<BoxCollider> ().enabled = false;
		Obj.transform.GetChild (0).transform.position = new Vector3 (getObjPosX(Load.ObjectDetails [index + 1].X),getObjPosY(Load.ObjectDetails [index + 1].Y), Obj.transform.GetChild (0).transform.position.z);
		Obj.transform.GetChild (1).transform.position = new Vector3 (getObjPosX(Load.ObjectDetails [index + 2].X),getObjPosY(Load.ObjectDetails [index + 2].Y), Obj.transform.GetChild (1).transform.position.z);
		Obj.transform.SetParent (GameObject.Find ("Platforms").transform);
	}
	/// <summary>
	/// Same two-child placement as the movers, using the light area prefab.
	/// </summary>
	private void LightAreaObjectLoad(string name, int X, int Y, int index) {
		GameObject Obj = Instantiate (Resources.Load (GameObjPath.LightArea_s), new Vector3 (getObjPosX(X),getObjPosY(Y), Zpos), Quaternion.identity) as GameObject;
		Obj.name = name;
		Obj.GetComponent<BoxCollider> ().enabled = false;
		Obj.transform.GetChild (0).transform.position = new Vector3 (getObjPosX(Load.ObjectDetails [index + 1].X),getObjPosY(Load.ObjectDetails [index + 1].Y), Obj.transform.GetChild (0).transform.position.z);
		Obj.transform.GetChild (1).transform.position = new Vector3 (getObjPosX(Load.ObjectDetails [index + 2].X),getObjPosY(Load.ObjectDetails [index + 2].Y), Obj.transform.GetChild (1).transform.position.z);
		Obj.transform.SetParent (GameObject.Find ("Platforms").transform);
	}
	/// <summary>
	/// Places only child 0, taking its position from entry index+1.
	/// </summary>
	private void TerminalObjectLoad(string name, int X, int Y , int index) {
		GameObject Obj = Instantiate (Resources.Load (GameObjPath.TerminalParent_s), new Vector3 (getObjPosX(X),getObjPosY(Y), Zpos), Quaternion.identity) as GameObject;
		Obj.name = name;
		Obj.GetComponent<BoxCollider> ().enabled = false;
		Obj.transform.GetChild (0).transform.position = new Vector3 (getObjPosX(Load.ObjectDetails [index + 1].X),getObjPosY(Load.ObjectDetails [index + 1].Y), Obj.transform.GetChild (0).transform.position.z);
		Obj.transform.SetParent (GameObject.Find ("Platforms").transform);
	}
	/// <summary>
	/// Spawns each code monster prefab whose ObjectManager.currcodemonster, as a string, equals the
	/// entry's ObjectName; every prefab in the folder needs an ObjectManager for this lookup.
	/// </summary>
	private void CodeMonstersObjectLoad(string name, int X , int Y){
		int ct = CodeMonster.Length;
		for (int i = 0; i < ct; i++) {
			if (CodeMonster [i].GetComponent<ObjectManager> ().currcodemonster.ToString() == name) {
				GameObject Obj = Instantiate (CodeMonster [i], new Vector3( getObjPosX(X),getObjPosY(Y),CodeMonster [i].transform.position.z), Quaternion.identity) as GameObject;
				Obj.name = name;
				Obj.transform.SetParent (GameObject.Find ("Platforms").transform);
			}
		}
	}
	private void CheckPointObjectLoad(string name, int X , int Y){
			GameObject Obj = Instantiate (Resources.Load (GameObjPath.CheckPoint_s), new Vector3( getObjPosX(X),getObjPosY(Y),Zpos), Quaternion.identity) as GameObject;
			// The count is appended after a literal 0, so the first checkpoint is "CheckPoint_01"
			// and the tenth is "CheckPoint_010".
			Obj.name = "CheckPoint_0"+CheckpointCount;
			Obj.transform.SetParent (GameObject.Find ("Platforms").transform);
			CheckpointCount++;
	}
	private void LevelEnterPortalObjectLoad(string name, int X, int Y) {
			GameObject Obj = Instantiate (Resources.Load (GameObjPath.LevelEnterPortal_s), new Vector3 (getObjPosX(X),getObjPosY(Y), Zpos), Quaternion.Euler (270f, 0f, 0f)) as GameObject;
			// Always named "LevelEnterPortal", whatever name is passed in.
			Obj.name = "LevelEnterPortal";
			Obj.transform.SetParent (GameObject.Find ("Platforms").transform);
	}
	private void LevelExitPortalObjectLoad(string name, int X, int Y) {
		GameObject Obj = Instantiate (Resources.Load (GameObjPath.LevelExitPortal_s), new Vector3 (getObjPosX(X),getObjPosY(Y), Zpos), Quaternion.Euler (270f, 0f, 0f)) as GameObject;
		Obj.name = "LevelExitPortal";
		Obj.tag = "LevelExitPortal";
		// Moves the scene's "endPoint" object just past the exit portal's world x.
		EndpointPos (Obj.transform.position.x);
		Obj.transform.SetParent (GameObject.Find ("Platforms").transform);
	}
	private void GroundObjectLoad(string name, int X, int Y) {
			GameObject Obj = Instantiate (Resources.Load (GameObjPath.Groundbox_s), new Vector3 (getObjPosX(X),getObjPosY(Y), Zpos), Quaternion.identity) as GameObject;
			// Every floor gets the name "Floor".
			Obj.name = "Floor";
			Obj.transform.SetParent (GameObject.Find ("Platforms").transform);
	}
	private int getObjPosX(int X){
		// Maps a grid column to world x as X * 3 - 17, so column 0 lands at -17 and column 10 at
		// 13.
		return Mathf.RoundToInt ( X * 3 - 17f );
	}
	private int getObjPosY(int Y){
		// Maps a grid row to world y as Y * 3 - 5, so row 0 lands at -5 and row 4 at 7.
		return Mathf.RoundToInt (Y * 3 - 5f);
	}
	private void EndpointPos(float Posx) {
		// Moves "endPoint" 4.5 units right of the given x while keeping its y and z. An exit at
		// column 50 sits at x 133, which puts endPoint at 137.5.
		GameObject.Find("endPoint").transform.position = new Vector3(Posx + 4.5f, GameObject.Find("endPoint").transform.position.y, GameObject.Find("endPoint").transform.position.z);
	}
}
