/*
 * Building-top shield that faces the wind during the blizzard; once it ends, flicker stops and
 * both alpha and dust scroll speed ease to zero.
 */
using UnityEngine;

public class TopBuildingWindSheild : WindSheild {
	public override void Direction ()
	{
        if (!SnowLevelManager.SnowBlizzardFinished)
        {
            if (SnowLevelManager.BlowingRightward())
            {
                myTr.localEulerAngles = new Vector3(-90, 180, 0);
            }
            else
            {
                myTr.localEulerAngles = new Vector3(90, 0, 0);
            }
        }
	}
	public override void SetImageSp ()
	{
		if(!SnowLevelManager.SnowBlizzardFinished){
			xOffSetSp = 2;
		}else{
			Utility.Approach(ref xOffSetSp, 0, 2);
		}
	}
	public override void SetAlphaSet ()
	{
		if(SnowLevelManager.SnowBlizzardFinished){
			waving = false;
			Utility.Approach(ref _alphaSet, 0, 0.05f);
		}else{
			// During TO_RIGHT or TO_LEFT the shield is hidden; any other direction shows it fully.
			if((SnowLevelManager.directionState == SnowLevelManager.DIRECTION.TO_RIGHT || SnowLevelManager.directionState == SnowLevelManager.DIRECTION.TO_LEFT)){
				_alphaSet = 0;
			}else{
				_alphaSet = 1;
			} 
		}
	}
}
