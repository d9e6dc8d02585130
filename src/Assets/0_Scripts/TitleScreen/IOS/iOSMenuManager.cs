/*
 * Drives the title menu as pages laid along one animator float, "Blend", shared by the menu and
 * camera animators. Each Update picks the current page and lets a horizontal drag pull the blend
 * off that page's index; on release, a long enough drag or a fast enough flick moves to the
 * neighbouring page. Button handlers jump straight to pages and set lockSwipe, which holds the
 * blend on the page index until the finger lifts. StartGame freezes the menu and hands off to
 * TitleScreenManager.
 */
using UnityEngine;

public class iOSMenuManager : MonoBehaviour {	
/// <summary>
/// Page changes use currentPage++ and --, so this order must match the blend indices from -1 to 5
/// passed in Update.
/// </summary>
public enum PAGE{BACK, COVER, PLAYERS, START_OR_SELECT, LEVEL_SELECT_BEGINNING, LEVEL_SELECT_END, CONTROL_MODE}
	Animator myAnimator;
	[SerializeField] Animator camAnimator;
	static iOSMenuManager _instance;

	public PAGE currentPage = PAGE.COVER;
	bool lockSwipe = false;
	float _swipeRatio = 0;
	float SWIPE_MAX = 100;
	/// <summary>
	/// Fraction of SWIPE_MAX a drag must pass to change page on release.
	/// </summary>
	readonly float CHANGE_PAGE_THREDHOLD = 0.5f;
	/// <summary>
	/// Flick speed in pixels per second that changes page however short the drag.
	/// </summary>
	readonly float SWIPE_SPEED_THRESHOLD = 500;
	/// <summary>
	/// Last page the control-mode page returns to on a back swipe.
	/// </summary>
	PAGE pageBoforeControl;
	public bool gameStarted = false;

	Vector2 posLastFrame;
	float swipeSpeed;
	enum DIRECTION{NONE, HORIZONTAL, VERTICAL}


	float blend{
		get{ return myAnimator.GetFloat ("Blend");}
		// The -1 to 5 clamp spans BACK at -1 through CONTROL_MODE at 5.
		set{ myAnimator.SetFloat ("Blend", Mathf.Clamp (value, -1f, 5f));
			camAnimator.SetFloat ("Blend", Mathf.Clamp (value, -1f, 5f));
		}
	}
	float camBlend{
		get{ return camAnimator.GetFloat ("Blend");}
		set{ camAnimator.SetFloat ("Blend", Mathf.Clamp (value, -1f, 5f));}
	}

	public static iOSMenuManager instance{
		get { 
			if (_instance == null) {
				_instance = FindObjectOfType<iOSMenuManager> ();
			} 
			return _instance; }
	}

	void Start(){
		myAnimator = GetComponent<Animator>();
	}

	void SetBlend(float _blend, float lerpSp = 5){
		blend = SetAnimationFloat (blend, _blend, lerpSp);
	}
	Vector2 oldTouchPos;
	bool oldPosSet;
	bool skipCutscene = false;

	/// <summary>
	/// Only a rightward drag counts here, so the control-mode page can only be left backwards, to
	/// pageBoforeControl.
	/// </summary>
	void ControlPageSwipe(float index, PAGE _pageToReturn){
		if (lockSwipe == true) {
						SetBlend (index, 5);
						_swipeRatio = 0;
				} else {
						if (isTouching == true) {
								_swipeRatio = SwipeOffSetRatio.x;
						}
						Utility.LimitValue (ref _swipeRatio, 0f, 1f);
						SetBlend (index - _swipeRatio, 5);
						if (isTouching == false) {
								if (_swipeRatio > CHANGE_PAGE_THREDHOLD || swipeSpeed > SWIPE_SPEED_THRESHOLD) {
										currentPage = pageBoforeControl;
										lockSwipe = true;
								}
								_swipeRatio = 0;
						}
				}
		}
	/// <summary>
	/// Blend is index minus the drag ratio: a drag right lowers it toward the previous page, a drag
	/// left raises it toward the next. goLeft or goRight false keeps the ratio on one side,
	/// blocking that direction.
	/// </summary>
	void SwipePages (int index, bool goLeft = true, bool goRight = true) {
		if (lockSwipe == true) {
			SetBlend (index, 5);
			_swipeRatio = 0;
		} else {		

			if (isTouching == true) {
				_swipeRatio = SwipeOffSetRatio.x;
			}
			if (goLeft == false)
				Utility.LimitValue (ref _swipeRatio, -1f, 0f);

			if (goRight == false)
				Utility.LimitValue (ref _swipeRatio, 0f, 1f);

			Utility.LimitValue (ref _swipeRatio, -1f, 1f);
			SetBlend (index - _swipeRatio, 5);

			if (isTouching == false) {
				// Example: a 60 px drag right gives ratio 0.6, above 0.5, so the page goes back
				// one on release.
				if (_swipeRatio > CHANGE_PAGE_THREDHOLD || (goLeft == true && swipeSpeed > SWIPE_SPEED_THRESHOLD)) {
					currentPage--;
					lockSwipe = true;
				} else if (_swipeRatio < -CHANGE_PAGE_THREDHOLD || (goRight == true && swipeSpeed < -SWIPE_SPEED_THRESHOLD)) {
					currentPage++;
					lockSwipe = true;
				}
				_swipeRatio = 0;
			}
		}
	}

	GameData gameData{
		get{ return SaveAndLoad.instance.gameData;}
	}
	void Update(){
		if (isTouching == true) {
			// (-1, -1) marks no finger last frame, so a first touch records no speed.
			if (posLastFrame != new Vector2 (-1, -1)) {
				swipeSpeed = (touchPos.x - posLastFrame.x) / Time.deltaTime;
			}
			posLastFrame = touchPos;
		} else {
			posLastFrame = new Vector2 (-1, -1);
		}

		// The drag anchor is set once per touch and cleared on release.
		if (oldPosSet == false && isTouching) {
			oldPosSet = true;
			oldTouchPos = touchPos;
		}
		if (oldPosSet == true && isTouching == false) {
			oldPosSet = false;
		}
		// Releasing the lock only on lift keeps one drag from changing more than one page.
		if (lockSwipe == true && isTouching == false) {
			lockSwipe = false;
		}

		if(gameStarted == true){
			if (skipCutscene == false){
				// A slow rate of 0.3 plays the blend toward 2.5 unless the start skips the
				// cutscene.
				SetBlend (2.5f, 0.3f);
			}
		} else{
			switch (currentPage) {
					case PAGE.BACK:
							SwipePages (-1, false, true);
							break;
					case PAGE.COVER:
							SwipePages (0, true, true);
							break;
					case PAGE.PLAYERS:
							SwipePages (1, true, true);
							break;
					case PAGE.START_OR_SELECT:
						pageBoforeControl = currentPage;
						// With no level unlocked for the current mode, the forward swipe is
						// blocked.
						if ((TitleScreenManager.twoPlayerMode == true && (int)gameData.twoPlayersLevelUnlocked > 0) || (TitleScreenManager.twoPlayerMode == false && (int)gameData.singlePlayerLevelUnlocked > 0)) {
							SwipePages (2, true, true);
						} else
							SwipePages (2, true, false);
						break;
					case PAGE.LEVEL_SELECT_BEGINNING:
						skipCutscene = true;
							pageBoforeControl = currentPage;
							SwipePages (3, true, true);
							break;
					case PAGE.LEVEL_SELECT_END:
							pageBoforeControl = currentPage;
							SwipePages (4, true, false);
							break;
					case PAGE.CONTROL_MODE:
							ControlPageSwipe (5, pageBoforeControl);
							break;
			} 
		}
		if (isTouching == false) {
			// Zeroed after the page logic, so a flick is seen on its release frame.
			swipeSpeed = 0;
		}
	}
	/// <summary>
	/// Lerps toward target and adds a small constant step, clamping so it never overshoots.
	/// Example: 0 toward 1 at rate 5 and deltaTime 0.02 gives 0.1, then 0.1002.
	/// </summary>
	float SetAnimationFloat(float myValue, float target, float lerpSp){
		float acceralation = 0.01f
			;
		if (myValue < target) {
			myValue = Mathf.Lerp (myValue, target, lerpSp * Time.deltaTime);
			myValue += acceralation * Time.deltaTime;
			if (myValue > target)
				myValue = target;
		} else if (myValue > target) {
			myValue = Mathf.Lerp (myValue, target, lerpSp * Time.deltaTime);
			myValue -= acceralation * Time.deltaTime;
			if (myValue < target)
				myValue = target;
		} else
			myValue = target;

		return myValue;
	}


	/// <summary>
	/// Reads mouse button 0 and mouse position, which Unity also fills from the first touch.
	/// </summary>
	bool isTouching{
		get{return Input.GetMouseButton (0);}
	}
	Vector2 touchPos{
		get{return Input.mousePosition;}
	}
	/// <summary>
	/// Drags the anchor along so the x offset never exceeds SWIPE_MAX, giving an x ratio in -1 to
	/// 1. Example: anchor 200, finger 350 moves the anchor to 250 and gives 1.
	/// </summary>
	Vector2 SwipeOffSetRatio{
		get{ 
			if (isTouching == true) {
				if (touchPos.x - oldTouchPos.x > SWIPE_MAX) {
					oldTouchPos = new Vector2 (touchPos.x - SWIPE_MAX, oldTouchPos.y);
				}
				if (oldTouchPos.x - touchPos.x > SWIPE_MAX) {
					oldTouchPos = new Vector2 (touchPos.x + SWIPE_MAX, oldTouchPos.y);
				}
				return (touchPos - oldTouchPos) /  SWIPE_MAX;
			} else
				return Vector2.zero;
		}
	}

	public void NextPage(){
		currentPage++;
		lockSwipe = true;
	}

	public void SelectSinglePlayer(){
		currentPage = PAGE.START_OR_SELECT;
		lockSwipe = true;
		myAnimator.SetBool("IsSinglePlayer", true);
		TitleScreenManager.twoPlayerMode = false;
	}
	public void SelectTwoPlayers(){
		currentPage = PAGE.START_OR_SELECT;
		lockSwipe = true;
		myAnimator.SetBool("IsSinglePlayer", false);
		TitleScreenManager.twoPlayerMode = true;
		}
	public void PreselectTwoPlayers(){
		myAnimator.SetBool("IsSinglePlayer", false);
		TitleScreenManager.twoPlayerMode = true;
	}
	public void ToSelectLevel(){
		skipCutscene = true;
		currentPage = PAGE.LEVEL_SELECT_BEGINNING;
		lockSwipe = true;
	}
	public void ToBack(){
		currentPage = PAGE.BACK;
		lockSwipe = true;
	}
	/// <summary>
	/// Two-player games go through the control-mode page first, single-player games start at once.
	/// </summary>
	public void ToControlSelectOrStartGame(){
		if (TitleScreenManager.twoPlayerMode == true) {
			currentPage = PAGE.CONTROL_MODE;
		} else {
			StartGame ();
		}
	}
	/// <summary>
	/// A fresh start clears any test level and plays the full animation.
	/// </summary>
	public void StartButton(){

		TestManager._TestLevel = TestManager.TESTINGLEVEL.NONE;
		skipCutscene = false;
		ToControlSelectOrStartGame ();
	}
	public void Continue(){
		skipCutscene = true;
		ToControlSelectOrStartGame ();
	}

	public void StartGame(){
		gameStarted = true;
		if (MenuAudioManager.instance.ObjMenuSpin.isPlaying == false)
			MenuAudioManager.instance.ObjMenuSpin.Play ();
		myAnimator.SetTrigger ("GameStarted");
		// Every child button is made non-interactive so the menu cannot be used after the start.
		var myBs = GetComponentsInChildren<UnityEngine.UI.Button> ();
		for (int i = 0; i < myBs.Length; i++) {
			myBs[i].interactable = false;
		}
		if (skipCutscene == true)
			TitleScreenManager.instance.StartNow ();
		else
			TitleScreenManager.instance.StartFullAnimation ();
	}
}
