/*
 * Destroys its GameObject destroytime seconds after Start, for short-lived effects.
 */
using UnityEngine;


public class ParticalDestory : MonoBehaviour {

    public float destroytime;

	private void Start () {
        Destroy(gameObject, destroytime);
    }
}
