/*
 * Activates once both characters are past 90 units before its z, or when set from outside. It then
 * zooms the camera out a single time and keeps CharacterManager.checkPointZPos at least as far
 * forward as itself.
 */
using UnityEngine;

public class CheckPointNew : MonoBehaviour
{
    public bool isActivated;
    Transform myTr, aTr, bTr;
    bool hasZoomed;

    public bool selfActivating;
    public bool autoZoom = true;
    float activatingZoffSet = 90;

    void Start()
    {
        myTr = transform;
				aTr = Utility.GetATr();
				bTr = Utility.GetBTr();
    }
    void Update()
    {
        if (selfActivating && !isActivated)
        {
						if (bTr.position.z > myTr.position.z - activatingZoffSet) {

								if(aTr.position.z > myTr.position.z - activatingZoffSet)
										isActivated = true;
						}

				}

        if (isActivated)
        {
            if (!hasZoomed && autoZoom)
            {
                hasZoomed = true;
								CameraManager.ZoomOut (20f);
            }
            // The shared z is only ever raised, so a checkpoint further back cannot pull it back.
            if (CharacterManager.checkPointZPos < myTr.position.z)
            {
                CharacterManager.checkPointZPos = myTr.position.z;
            }
        }
    }

}
