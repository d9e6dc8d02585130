/*
 * Fades in this sprite and pushes both players forward once every SymbolParamidStar child reports
 * Constellationcharged. While that holds, a clamped boost speed builds up when both players are
 * near this object on x and z, and it decays when they are not.
 */
using UnityEngine;

public class LightBoost : MonoBehaviour {

	Color myColor;
	float LightAlpha;

	public Transform[] playerTr = new Transform[2];
	readonly int player1 = 0, player2 = 1;

	public float boostRangeX = 20;
	public float boostRangeY = 80;

	bool beginBoost;

	Transform myTr;


	float upSpeedBoost;
	float upSpeedBoostMax = 10;
	float upSpeedBoostAc = 10;

	// Use this for initialization
	void Start () {
		myTr = transform;
		LightAlpha = 0;
		myColor = GetComponent<SpriteRenderer> ().color;
	}
	
	// Update is called once per frame
	void Update () {
		myColor = new Color (myColor.r, myColor.g, myColor.b, LightAlpha);
		GetComponent<SpriteRenderer> ().color = myColor;


		SymbolParamidStar[] stars = GetComponentsInChildren<SymbolParamidStar>();

		// Starts true, so an object with no SymbolParamidStar children counts as charged.
		beginBoost = true;
		for (int i = 0; i < stars.Length; i++) {
			if(stars[i].Constellationcharged == false){
				beginBoost = false;
			}
		}

		if (beginBoost) {
			// The check comes before the add, so the last step can carry alpha slightly past 1.
			if (LightAlpha <= 1.0f) {
				LightAlpha += Time.deltaTime / 2.0f;
			}


			if( (Mathf.Abs(playerTr[player1].position.x - myTr.position.x) <= boostRangeX) &&
				(Mathf.Abs(playerTr[player2].position.x - myTr.position.x) <= boostRangeX) &&
				(Mathf.Abs(playerTr[player1].position.z - myTr.position.z) < boostRangeY) &&
				(Mathf.Abs(playerTr[player2].position.z - myTr.position.z) < boostRangeY)){
				// With rate and cap both 10, the boost reaches full speed after one second with
				// both players in range and drops back to zero after one second out of range.
				upSpeedBoost += upSpeedBoostAc * Time.deltaTime;
				CharControl_upanddown2.hittingForcedEnd = true;
			}else{
				upSpeedBoost -= upSpeedBoostAc * Time.deltaTime;
			}

			upSpeedBoost = LimitValue(upSpeedBoost, 0, upSpeedBoostMax);

			if(upSpeedBoost > 0 && CharControl_upanddown2.myEndState != CharControl_upanddown2.EndState.FALL){
				// Translate defaults to local space, so the push follows each player's own forward
				// axis.
				playerTr[player1].Translate(Vector3.forward * upSpeedBoost * Time.deltaTime);
				playerTr[player2].Translate(Vector3.forward * upSpeedBoost * Time.deltaTime);
			}

		}

	}


	/// <summary>
	/// Swaps reversed bounds, then clamps: LimitValue(12, 0, 10) gives 10.
	/// </summary>
	float LimitValue(float val, float min, float max){
		if(min > max){
			float temp = min;
			min = max;
			max = temp;
		}
		
		if(val > max){
			val = max;
		}else if(val < min){
			val = min;
		}
		return val;
	}
}
