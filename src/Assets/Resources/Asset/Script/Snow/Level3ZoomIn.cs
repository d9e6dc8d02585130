/*
 * Zooms the camera while the LightStar on this object is FULL and player B is still below the
 * StageII-III marker on z.
 */
using UnityEngine;

public class Level3ZoomIn : MonoBehaviour {
    readonly int playerA = 0;
    readonly int playerB = 1;
    Transform[] playerTr = new Transform[2];

    bool IsZoomed = false;
	void Start () {
        this.playerTr[playerA] = Utility.GetATr();
        this.playerTr[playerB] = Utility.GetBTr();
	}
	
	void Update () {
	    if (GetComponent<LightStar>().myState == LightStar.STATE.FULL)
        {
            // The marker is looked up by name on every frame that passes the state check.
            if (playerTr[playerB].position.z < GameObject.Find("StageII-III").transform.position.z)
            {
                CameraManager.Zoom(0.1f, 0.8f);
            }
        }
	}
}
