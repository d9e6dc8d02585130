/*
 * Fades control hint sprites near a player when the player is close to the ground, and hides them
 * once both left and right have been pressed within the last 20 seconds. Update runs, in order,
 * hint selection from the previous frame's press flags, press tracking, alpha easing and following
 * the player's x.
 */
using UnityEngine;

public class ControlUI : MonoBehaviour {

	[SerializeField]
	SpriteRenderer[] mySprite;
	
	/// <summary>
	/// Picks Char2 and the two-player inputs instead of Char1 and the one-player inputs.
	/// </summary>
	public bool isPlayer2;

	protected float alpha;
	protected Transform playerTr;
	protected Transform myTr;
	protected float alphaSet;
	
	protected bool pushedLeft = false;
	protected bool pushedRight = false;
	/// <summary>
	/// Seconds a press keeps counting as learned; if either direction goes unpressed this long, the
	/// hint returns.
	/// </summary>
	float pushedRefreshTime = 20f;
	float leftTimer;
	float rightTimer;
	
	protected float showHeight = 2f;
	
	protected bool showHint = true;
	
	/// <summary>
	/// Reset to 0 whenever the hint turns on or off, then ramped to 1 and used as the lerp
	/// fraction, so a change starts slowly. Showing reaches 1 in 0.5 s; hiding takes 2 s.
	/// </summary>
	protected float toAlphaSetRatio = 1f;
	
	void Start () {
		SetSprite();
		
		if (isPlayer2) {
			playerTr = Utility.GetBTr();
		} else {
			playerTr = Utility.GetATr();
		}
		myTr = transform;
	}
	
	/// <summary>
	/// Replaces the serialized array with every active SpriteRenderer on this object and its
	/// children.
	/// </summary>
	public virtual void SetSprite () {
		mySprite = GetComponentsInChildren<SpriteRenderer>();
	}
	
	void Update () {
		ShowHintManager();
		TurnOnAndOffHintAfterControlLearned();
		SetAlphaEngine();
		SetUIPos();
	}
	
	public virtual void SetUIPos () {
		myTr.position = new Vector3(playerTr.position.x, myTr.position.y, myTr.position.z);
	}
		
	
	/// <summary>
	/// The hint is hidden before the first landing, once both directions are learned, or for player
	/// 2 outside two-player mode.
	/// </summary>
	public virtual void ShowHintManager () {
		if (CharacterManager.reachGround == false ||
			((pushedLeft && pushedRight) || (isPlayer2 && CharacterManager.twoPlayerMod == false))
			) {
			if (showHint == true) {
				showHint = false;
				toAlphaSetRatio = 0;
			}
		} else {
			if (showHint == false) {
				showHint = true;
				toAlphaSetRatio = 0;
			}
		}
			
	}
	
	public virtual void TurnOnAndOffHintAfterControlLearned () {
		if (isPlayer2) {
			if (CharacterManager.InputLeft2P()) {
				pushedLeft = true;
				leftTimer = pushedRefreshTime;
			}
			
			if (CharacterManager.InputRight2P()) {
				pushedRight = true;
				rightTimer = pushedRefreshTime;
			}
		} else {
			if (CharacterManager.InputLeft()) {
				pushedLeft = true;
				leftTimer = pushedRefreshTime;
			}
			if (CharacterManager.InputRight()) {
				pushedRight = true;
				rightTimer = pushedRefreshTime;
			}
		}

		if (leftTimer > 0) {
			leftTimer -= Time.deltaTime;	
		} else {
			pushedLeft = false;
		}
		
		if (rightTimer > 0) {
			rightTimer -= Time.deltaTime;	
		} else {
			pushedRight = false;
		}
	}	
	
	public virtual void SetAlphaEngine () {
		if (showHint) {
			// Target alpha falls linearly with height: z = 0 gives 1, z = 1 gives 0.5, z = 2 gives
			// 0, and greater heights give negative values.
			alphaSet = (showHeight - playerTr.position.z) / showHeight;
		} else {
			alphaSet = 0;
		}
		
		
		if (showHint) {
			Utility.Approach(ref toAlphaSetRatio, 1f, 2f);
		} else {
			Utility.Approach(ref toAlphaSetRatio, 1f, 0.5f);
		}
		alpha = Mathf.Lerp(alpha, alphaSet, toAlphaSetRatio);
		
		
		
		for (int i = 0; i < mySprite.Length; i ++) {
		
			Utility.SetAlpha(ref mySprite[i], alpha);	
		}

	}
}
