/*
 * Level button with the same two-tap flow. Locked levels show a lock image and a disabled Button.
 * Unlocked ones ease image alpha to 0.8 when idle or 1 when selected, whirl alpha to 0.5 or 1, and
 * animator speed to 1 or 2. A first click selects it, deselects the others and plays the chapter's
 * first sound. A second click records the level in TestManager._TestLevel, reports the choice to
 * LevelButtonManager and plays the second sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableButtonParent : MonoBehaviour {
	
	protected Button myButt;
	protected	 Image myIMG;

	[SerializeField] Image lockIMG;

	[SerializeField] Image whirlIMG;

	public bool selected = false;
	
	[SerializeField] Animator myAnimator;
	
	[SerializeField] TestManager.TESTINGLEVEL level;//the level to load...
	
	float colorValue = 0f;
	
	GameData gameDate{
		get{return SaveAndLoad.instance.gameData;}
	}
	
	bool unlocked = false;
	protected float whirlAlpha = 0.1f;	
	
	float animatoionSpeed = 1;//1 or 2
	
	bool doubleClick = true;
	
	void Start () {
		myButt = GetComponent<Button>(); myIMG = GetComponent<Image>();
	}
	
	void Update () {
		if(!doubleClick){
			selected = true;
		}
		
		// Selection resets on the start-or-select page, so going back there leaves no button
		// highlighted.
		if(selected && iOSMenuManager.instance.currentPage == iOSMenuManager.PAGE.START_OR_SELECT){
			selected = false;
		}
		
		
		if(TitleScreenManager.twoPlayerMode){
			// A button whose level is greater than the saved progress for the current mode is
			// locked, and one whose level is equal or lower is unlocked.
			if(gameDate.twoPlayersLevelUnlocked < level){
				unlocked = false;
			}else{
				unlocked = true;
			}
		}else{
			if(gameDate.singlePlayerLevelUnlocked < level){
				unlocked = false;
			}else{
				unlocked = true;
			}
		}
		
		if(unlocked == false){
			Utility.Approach(ref colorValue, 0.5f, 1);
			// While locked, the whirl stays faintly visible at 0.3 instead of fading out.
			Utility.Approach(ref whirlAlpha, 0.3f, 1);
			Utility.Approach(ref animatoionSpeed, 1, 1);
			
			
			lockIMG.enabled = true;
			myIMG.enabled = false;
			myButt.enabled = false;
		}else{
			myButt.enabled = true;
			myIMG.enabled = true;
			lockIMG.enabled = false;
		
			// After the game has started, the fade values freeze at their current levels.
			if(!iOSMenuManager.instance.gameStarted){
				if(selected == false){
					Utility.Approach(ref colorValue, 0.8f, 1);
					Utility.Approach(ref whirlAlpha, 0.5f, 1);
					Utility.Approach(ref animatoionSpeed, 1, 1);
				}else{
					Utility.Approach(ref colorValue, 1, 1);
					Utility.Approach(ref whirlAlpha, 1, 1);
					Utility.Approach(ref animatoionSpeed, 2, 1);
				}
			}
		}
		
		myIMG.color = new Color(1, 1, 1, colorValue);
		whirlIMG.color = new Color(1, 1, 1, whirlAlpha);
		
		myAnimator.SetFloat("Speed", animatoionSpeed);
	}
	
	public void OnClick () {
		// Both guards must pass: disable is true on the control-mode page, and locked levels never
		// accept clicks.
		if(!LevelButtonManager.instance.disable && unlocked == true){
			if(selected){
				TestManager._TestLevel = level;
				
				LevelButtonManager.instance.LevelChosen();
			
				// Only the six listed levels have sounds. Any other level is still recorded and
				// reported, but plays nothing.
				if(level == TestManager.TESTINGLEVEL.NONE){
					MenuAudioManager.instance.ChapterI2.Play();
				}else if (level == TestManager.TESTINGLEVEL.III){
					MenuAudioManager.instance.ChapterII2.Play();
				}else if (level == TestManager.TESTINGLEVEL.IV){
					MenuAudioManager.instance.ChapterIII2.Play();
				}else if (level == TestManager.TESTINGLEVEL.SNOW_NORESCUE){
					MenuAudioManager.instance.ChapterIV2.Play();
				}else if (level == TestManager.TESTINGLEVEL.QUIET_SNOW){
					MenuAudioManager.instance.ChapterV2.Play();
				}else if (level == TestManager.TESTINGLEVEL.VI){
					MenuAudioManager.instance.ChapterVI2.Play();
				}
			}else{
				LevelButtonManager.instance.DeselectAll();
				
				selected = true;
				
				if(level == TestManager.TESTINGLEVEL.NONE){
					MenuAudioManager.instance.ChapterI1.Play();
				}else if (level == TestManager.TESTINGLEVEL.III){
					MenuAudioManager.instance.ChapterII1.Play();
				}else if (level == TestManager.TESTINGLEVEL.IV){
					MenuAudioManager.instance.ChapterIII1.Play();
				}else if (level == TestManager.TESTINGLEVEL.SNOW_NORESCUE){
					MenuAudioManager.instance.ChapterIV1.Play();
				}else if (level == TestManager.TESTINGLEVEL.QUIET_SNOW){
					MenuAudioManager.instance.ChapterV1.Play();
				}else if (level == TestManager.TESTINGLEVEL.VI){
					MenuAudioManager.instance.ChapterVI1.Play();
				}
			}
		}
	}
}
