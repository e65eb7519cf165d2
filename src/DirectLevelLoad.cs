/*
 * Loads the scene named in levelName as soon as this component starts.
 */
using UnityEngine;

public class DirectLevelLoad : MonoBehaviour {

    public string levelName;

    void Start()
    {
        Application.LoadLevel(levelName);
    }
}
