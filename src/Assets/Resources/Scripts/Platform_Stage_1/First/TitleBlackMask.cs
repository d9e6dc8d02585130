/*
 * Fades a black overlay by menu state. After the game starts, alpha is driven toward 0 and the
 * object is destroyed on reaching exactly 0. Before that, alpha targets half its starting value on
 * the cover page and the full starting value on other pages.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleBlackMask : MonoBehaviour 
{
	[SerializeField]
	private Image myIMG;
	private float originAlpha, alpha;
	private readonly float SPEED = 0.15f;
	private readonly float SPEED_PAGE = 0.5f;
	private float COVER_ALPHA_MOD = 0.5f;

	void Start () 
	{ originAlpha = myIMG.color.a; }
	
	void Update () 
	{
		if(iOSMenuManager.instance.gameStarted)
		{
			Utility.Approach(ref alpha, 0, SPEED);

			if(alpha == 0)
			{ Destroy(gameObject);}
		}
		else
		{
			if(iOSMenuManager.instance.currentPage == iOSMenuManager.PAGE.COVER)
			{ Utility.Approach(ref alpha, originAlpha * COVER_ALPHA_MOD, SPEED_PAGE); }
			else
			{ Utility.Approach(ref alpha, originAlpha, SPEED_PAGE); }
		}

		Utility.SetAlpha(ref myIMG, alpha);
	}
}
