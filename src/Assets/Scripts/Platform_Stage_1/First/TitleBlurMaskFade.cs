/*
 * Animates the blur size by menu state. Before the game starts, size targets half of SIZE_MAX on
 * the cover page and SIZE_MAX on other pages; after it starts, size is driven toward 0.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
[RequireComponent (typeof (BlurOptimized))]
	public class TitleBlurMaskFade : MonoBehaviour 
	{ 
		private BlurOptimized blurScript;
		[SerializeField]
		private float SIZE_MAX = 1.5f;
		private float SIZE_COVER_MOD = 0.5f;
		private float size;
		private float SPEED_TO_ANIMATION = 0.15f;
		private float SPEED_MENU = 1;

		void Start () 
		{ blurScript = GetComponent <BlurOptimized> (); }

		void Update()
		{
			if(iOSMenuManager.instance.gameStarted)
			{
				Utility.Approach(ref size, 0, SPEED_TO_ANIMATION);

				// At exactly 0, the blur and this script both disable themselves, so Update stops
				// running.
				if(size == 0)
				{
					blurScript.enabled = false;
					enabled = false;
				}
			}
			else
			{
				if(iOSMenuManager.instance.currentPage == iOSMenuManager.PAGE.COVER)
				{ Utility.Approach(ref size, SIZE_MAX * SIZE_COVER_MOD, SPEED_MENU); }
				else
				{ Utility.Approach(ref size, SIZE_MAX, SPEED_MENU); }
			}

			blurScript.blurSize = size;
		}
	}
}
