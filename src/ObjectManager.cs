/*
 * Gives a placed level object its behaviour by type, chosen through ObjType. At Start, floors get
 * a random material picked by the current act, and code monsters get a body colour picked from
 * their GameObject name. Jump pads, rotators, movers, light areas, switches and terminals use
 * Reset and SetObj as a mirror pair. Reset turns the root BoxCollider on and turns off the working
 * child's collider, and for some types its script. SetObj turns them the other way. Each SetObj
 * call also restarts the MiniGameUI when one is active in the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectManager : MonoBehaviour 
{
	//List of all Objects. These are used with its prefab 
	public enum ObjectType {
		Floor,
		Obstacle,
		Terminal,
		Portal,
		SwitchTerminal,
		TerminalParent,
		CheckPoint,
		SwitchLight,
		LightArea,
		LightAreaParent,
		CodeMonsters,
		JumpPadParent,
		JumpPad,
		SwitchJumpPad,
		RotateParent,
		Rotate,
		Rotate2x,
		Rotate3x,
		SwitchRotate,
		VerticalMoverParent1X,
		VerticalMoverParent2X,
		VerticalMover1X,
		VerticalMover2X,
		SwitchVertical,
		HorizontalMoverParent,
		HorizontalMover1X,
		SwitchHorizontal,
		HorizontalMover2X,
		HorizontalMover3X
	}

	/// <summary>
	/// Read afresh on each call, so the branch taken by the next Reset or SetObj follows its
	/// current value.
	/// </summary>
	public ObjectType ObjType;
	//Mats to change the floormats 
	public Material[] floorMats;
	/// <summary>
	/// Used in place of floorMats whenever the level act is anything other than Act1.
	/// </summary>
	public Material[] floorMats23;
	public CodeMonsterManager.CodeMonsterType currcodemonster;

	/// <summary>
	/// Runs once, before the object's first Update. Reset and SetObj never touch the floor material
	/// or the monster colour set here.
	/// </summary>
	void Start () 
	{
		ObjectSelection ();
	}

	private void ObjectSelection()
	{
		// Only Floor and CodeMonsters get start-up work; every other type keeps what the prefab
		// gave it.
		switch (ObjType) {
		case ObjectType.Floor:
			FloorPorperty ();
			break;
		case ObjectType.CodeMonsters:
			CodeMonsterProperty ();
			break;
		default:
			break;
		}
	}

	private void FloorPorperty()
	{
		// Act1 draws from floorMats and every other act from floorMats23. Random.Range
		// with ints excludes the upper bound, so a list of 4 gives an index from 0 to 3, and an
		// empty list throws.
		if (LevelEditorManager.levelact == LevelEditorManager.LevelAct.Act1) {
			transform.renderer.material = floorMats [Random.Range (0, floorMats.Length)];
		}else
			transform.renderer.material = floorMats23 [Random.Range (0, floorMats23.Length)];
	} 

	private void CodeMonsterProperty()
	{
		GameObject x = gameObject ;
		// A name that matches none of the checks below leaves col at new Color(), which is all
		// zeros, so the body ends up black with zero alpha.
		Color col = new Color();

		// The checks run in order and the first match wins. Contains also accepts a suffix such as
		// "(Clone)", so "CodeMonstersClock(Clone)" falls through to the last branch. Each Color32
		// channel becomes channel/255 in Color.
		if (x.name.Contains ("CodeMonstersCards")) {
			col = new Color32 (70, 255, 40, 255);
		} else if (x.name.Contains ("CodeMonstersCoffee")) {
			col = new Color32 (40, 255, 255, 255);
		} else if (x.name.Contains ("CodeMonstersCogwheel")) {
			col = new Color32 (255, 0, 227, 255);
		} else if (x.name.Contains ("CodeMonstersDigits")) {
			col = new Color32 (10, 41, 91, 255);
		} else if (x.name.Contains ("CodeMonstersEdding")) {
			col = new Color32 (255, 21, 21, 255);
		} else if (x.name.Contains ("CodeMonstersHammer")) {
			col = new Color32 (0, 0, 0, 255);
		} else if (x.name.Contains ("CodeMonstersHeadband")) {
			col = new Color32 (255, 37, 0, 255);
		} else if (x.name.Contains ("CodeMonstersMap")) {
			col = new Color32 (236, 131, 54, 255);
		} else if (x.name.Contains ("CodeMonstersMask")) {
			col = new Color32 (196, 54, 237, 255);
		} else if (x.name.Contains ("CodeMonstersMonocle")) {
			col = new Color32 (255, 255, 255, 255);
		} else if (x.name.Contains ("CodeMonstersPhone")) {
			col = new Color32 (255, 181, 255, 255);
		} else if (x.name.Contains ("CodeMonstersQuestionPaper")) {
			col = new Color32 (131, 200, 227, 255);
		} else if (x.name.Contains ("CodeMonstersRibbon")) {
			col = new Color32 (75, 116, 57, 255);
		} else if (x.name.Contains ("CodeMonstersScrewdriver")) {
			col = new Color32 (139, 125, 125, 255);
		} else if (x.name.Contains ("CodeMonstersSkippingrope")) {
			col = new Color32 (88, 45, 19, 255);
		} else if (x.name.Contains ("CodeMonstersSleepcap")) {
			col = new Color32 (212, 131, 73, 255);
		}else if (x.name.Contains ("CodeMonstersClock")) {
			col = new Color32 (64, 8, 12, 255);
		}
		// The returned renderers include one on this object itself, and by default skip inactive
		// children. Only renderers on a GameObject named exactly "body" are recoloured.
		Renderer[] r =x.transform.GetComponentsInChildren<Renderer> ();

		foreach(Renderer child in r)
		{
		if(child.gameObject.name == "body")
		{
			
			// Reading renderer.material gives this body its own material instance, so the colour
			// doesn't spread to other objects that share the asset.
			child.material.color = col;
		}
		}
	}

	/// <summary>
	/// Returns the object to its starting state, one branch per type. Types with no branch, such as
	/// Floor, are left as they are.
	/// </summary>
	public void Reset()
	{
		// Clearing once lets the CheckPoint act again. The parts named beacon, Licht and Light
		// Barrier go back to red at 0.66 alpha.
		if (ObjType == ObjectType.CheckPoint) {
			gameObject.GetComponent<CheckPoint> ().once = false;
			foreach (Transform t in gameObject.GetComponentsInChildren<Transform>()) {
				if (t.name == "beacon" || t.name == "Licht" || t.name == "Light Barrier" ){
					t.renderer.material.color = new Color (1, 0, 0, .66f);
				}
			}
		}
		else if (ObjType == ObjectType.Portal) {
			// Portals carry a CheckPoint component too. Only their "Leuchte" part is tinted, with
			// the same red that SetObj turns green on LevelEnterPortal portals.
			gameObject.GetComponent<CheckPoint> ().once = false;
			foreach (Transform t in gameObject.GetComponentsInChildren<Transform>()) {
				if (t.name == "Leuchte") {
					t.renderer.material.color = new Color (1, 0, 0, .66f);
				}
			}
		}

		else if (ObjType == ObjectType.Obstacle) {
			gameObject.GetComponent<obstacle> ().Reset ();
		} else if (ObjType == ObjectType.SwitchJumpPad || ObjType == ObjectType.SwitchRotate || ObjType == ObjectType.SwitchVertical || ObjType == ObjectType.SwitchHorizontal || ObjType == ObjectType.SwitchLight || ObjType == ObjectType.SwitchTerminal) {
		gameObject.GetComponent<BoxCollider>().enabled  = true;
			transform.FindChild("SwitchUpdated").GetComponent<BoxCollider>().enabled  = false;
			transform.FindChild("SwitchUpdated").transform.GetComponent<Switch>().Restart ();

		} else if (ObjType == ObjectType.JumpPad){
			gameObject.GetComponent<BoxCollider>().enabled  = true;
			gameObject.transform.GetChild(0).GetComponent<BoxCollider>().enabled  = false;
			gameObject.transform.GetChild(0).GetComponent<jumpPad>().Restart();
			gameObject.transform.GetChild(0).GetComponent<jumpPad>().enabled = false;

		}else if( ObjType == ObjectType.Rotate || ObjType == ObjectType.Rotate2x || ObjType == ObjectType.Rotate3x){
			gameObject.GetComponent<BoxCollider>().enabled  = true;
			gameObject.transform.GetChild(0).GetComponent<MeshCollider>().enabled  = false;
			// The rotating script is reset but never disabled. SetObj sets this child's local
			// rotation to 90 degrees about Z rather than toggling the script.
			gameObject.transform.GetChild(0).GetComponent<rotatingPlatform>().Reset();
		}else if( ObjType == ObjectType.VerticalMover1X || ObjType == ObjectType.VerticalMover2X || ObjType == ObjectType.HorizontalMover1X || ObjType == ObjectType.HorizontalMover2X ||ObjType == ObjectType.HorizontalMover3X){
			gameObject.GetComponent<BoxCollider>().enabled  = true;
			gameObject.transform.GetChild(0).GetComponent<MeshCollider>().enabled  = false;
			gameObject.transform.GetChild(0).GetComponent<movingPlatform>().Reset();
			gameObject.transform.GetChild(0).GetComponent<movingPlatform>().enabled = false;

		}else if (ObjType == ObjectType.LightArea){
			gameObject.GetComponent<BoxCollider>().enabled  = true;
			gameObject.transform.GetChild(0).GetComponent<LightArea>().Reset();
			gameObject.transform.GetChild(0).GetComponent<SphereCollider>().enabled  = false;
			gameObject.transform.GetChild(0).GetComponent<LightArea>().enabled = false;
			

		} else if (ObjType == ObjectType.CodeMonsters) {
			// CodeMonsterTypeList is reached through the type name, so it is static. Each
			// CodeMonsters object's Reset clears the one list that all of them share.
			CodeMonsterManager.CodeMonsterTypeList.Clear();
			transform.GetComponent<BoxCollider>().enabled  = true;
			foreach (Transform t in GetComponentsInChildren<Transform>()) {
				// The root's own transform is skipped, so only child meshes are shown again.
				// SetObj has no branch for code monsters.
				if (t != transform &&(t.transform.GetComponent<MeshRenderer>() != null))
				{
					t.transform.GetComponent<MeshRenderer>().enabled = true;
				}
			}
		}else if (ObjType == ObjectType.Terminal){
			gameObject.GetComponent<BoxCollider>().enabled  = true;
			gameObject.transform.GetChild(0).GetComponent<BoxCollider>().enabled  = false;
		}
	}

	/// <summary>
	/// Moves an object from its reset state into action: the root BoxCollider goes off, and the
	/// working child's collider goes on. For jump pads, movers and light areas, the child's script
	/// is enabled as well.
	/// </summary>
	public void SetObj()
	{
		if (ObjType == ObjectType.JumpPad) {
			gameObject.GetComponent<BoxCollider>().enabled  = false;
			gameObject.transform.GetChild(0).GetComponent<BoxCollider>().enabled  = true;
			gameObject.transform.GetChild(0).GetComponent<jumpPad>().enabled = true;
		} else if (ObjType == ObjectType.Rotate || ObjType == ObjectType.Rotate2x || ObjType == ObjectType.Rotate3x) {
			gameObject.GetComponent<BoxCollider>().enabled  = false;
			gameObject.transform.GetChild(0).GetComponent<MeshCollider>().enabled  = true;
			gameObject.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0,0,90));
		} else if (ObjType == ObjectType.VerticalMover1X || ObjType == ObjectType.VerticalMover2X || ObjType == ObjectType.HorizontalMover1X || ObjType == ObjectType.HorizontalMover2X || ObjType == ObjectType.HorizontalMover3X) {
			gameObject.GetComponent<BoxCollider>().enabled  = false;
			gameObject.transform.GetChild(0).GetComponent<movingPlatform>().enabled = true;
			gameObject.transform.GetChild(0).GetComponent<MeshCollider>().enabled  = true;
		} else if (ObjType == ObjectType.LightArea) {
			gameObject.GetComponent<BoxCollider>().enabled  = false;
			gameObject.transform.GetChild(0).GetComponent<SphereCollider>().enabled  = true;
			gameObject.transform.GetChild(0).GetComponent<LightArea>().enabled = true;
		}
		else if (ObjType == ObjectType.SwitchJumpPad || ObjType == ObjectType.SwitchRotate || ObjType == ObjectType.SwitchVertical || ObjType == ObjectType.SwitchHorizontal || ObjType == ObjectType.SwitchLight || ObjType == ObjectType.SwitchTerminal) {
			gameObject.GetComponent<BoxCollider>().enabled  = false;
			transform.FindChild("SwitchUpdated").GetComponent<BoxCollider>().enabled  = true;

		}else if (ObjType == ObjectType.Terminal){
			gameObject.GetComponent<BoxCollider>().enabled  = false;
			gameObject.transform.GetChild(0).GetComponent<BoxCollider>().enabled  = true;
		}
		else if (ObjType == ObjectType.Portal) {
			// Only a portal tagged LevelEnterPortal turns green; other portals keep their current
			// colour.
			if(gameObject.CompareTag("LevelEnterPortal"))
			{
				foreach (Transform t in gameObject.GetComponentsInChildren<Transform>()) {
					if (t.name == "Leuchte") {
						t.renderer.material.color = new Color (0, 1, 0, .66f);
					}
				}
				
				
			}
		}

		// Runs for every ObjType, including types that no branch above handles, so each SetObj
		// call restarts the mini game once. GameObject.Find only sees active objects.
		if (GameObject.Find ("MiniGameUI") != null)
		{
			MiniGameUI1 miniGame = GameObject.Find ("MiniGameUI").GetComponent <MiniGameUI1>();
			miniGame.MiniGameEditorRestart();
		}

	}

	public delegate void CodeMonsterCollecteDelegate();
	public CodeMonsterCollecteDelegate CodeMonsterCollecteHandler;


}
