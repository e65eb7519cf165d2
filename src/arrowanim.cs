/*
 * Bobs the object up and down between two heights without end. Each half trip tweens the current y
 * to one boundary in half a second, and its completion starts the opposite half trip.
 */
using UnityEngine;

public class arrowanim : MonoBehaviour {

    bool movingDown;
    Vector3 StartPos;

    public float TopBoundry;
    public float BottomBoundry;

	
	// Use this for initialization
	void Start () {
        StartPos = this.gameObject.transform.position;
        UpSideMove();
	}
	
	// Update is called once per frame
	void Update () {
	}

    private void UpSideMove()
    {
        movingDown = false;
        // iTween calls ObjectPosSety on this object with each tweened value and calls DownSideMove
        // by name on completion, so these method names must stay as written.
        iTween.ValueTo(this.gameObject, iTween.Hash("name", "PlatformmovementVertical", "from", this.gameObject.transform.position.y, "to", TopBoundry, "time", .5f, "easetype", iTween.EaseType.linear, "oncomplete", "DownSideMove", "onupdate", "ObjectPosSety", "onupdatetarget", this.gameObject, "movetopath", false));
    }

    private void DownSideMove()
    {
        movingDown = true;
        iTween.ValueTo(this.gameObject, iTween.Hash("name", "PlatformmovementVertical", "from", this.gameObject.transform.position.y, "to", BottomBoundry, "time", .5f, "easetype", iTween.EaseType.linear, "oncomplete", "UpSideMove", "onupdate", "ObjectPosSety", "onupdatetarget", this.gameObject, "movetopath", false));
    }

    /// <summary>
    /// Sets only y and rereads x and z each call, so movement on the other axes is kept.
    /// </summary>
    void ObjectPosSety(float pos)
    {
        this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, pos, this.gameObject.transform.position.z);
    }

}
