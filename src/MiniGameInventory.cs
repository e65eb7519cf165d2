using UnityEngine;

/// <summary>
/// Holds only the cmtype value assigned in the inspector.
/// </summary>
public class MiniGameInventory : MonoBehaviour {

	public CodeMonsterManager.CodeMonsterType cmtype;
	// Use this for initialization
	void Start () {
	
	}
}
