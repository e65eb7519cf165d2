/*
 * Ties the UI, player and sound manager objects to this component's enabled state: enabling
 * activates all three, disabling deactivates them.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {

	public GameObject Play_UI;
    public GameObject Play_Player;
    public GameObject Play_SoundManager;

	private void Start () {
        
    }

   void OnEnable() {
        Debug.Log("come onces");
        ObjectSet(true);
    }

    void OnDisable() {
        ObjectSet(false);
    }

    void ObjectSet(bool Set) {
        Play_SoundManager.SetActive(Set);
        Play_Player.SetActive(Set);
        Play_UI.SetActive(Set);
    }
}
