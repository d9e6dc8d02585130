/*
 * Lights up a star mask by raising its material's alpha pivot, width and tint alpha once
 * beginlightup is set. Stars chain through prevStar: this one only fills after the previous star's
 * pivot reaches 0.95. Fill speed depends on how far this star's number lags behind the current
 * number of its branch, both read from a sibling named TreeActiveStar.
 */
using UnityEngine;

public class EmergeCMask : MonoBehaviour {
	private readonly int a = 0;
	private readonly int b = 1;
	
	public float LightRangeX = 8f;
	public float LightRangeY = 8f;

	/// <summary>
	/// Public so the next star in the chain can read it through prevStar.
	/// </summary>
	public float birghtMaskAlphaPivot;
	float brightMaskAlpahWidth;
	float brightMaskAlpha;

	float _brightMaskalphaPivotSet = 0.01f;

	public bool beginlightup = false;
	public GameObject prevStar;
	
	Transform[] playerTr = new Transform[2]; //TransformAandB
	
	int currentNumber;// Number of Current Star
	int myNumber;//Number of this star

	Material brightMaskMat;

	float RefillTime;

	// Use this for initialization
	void Start () {
		playerTr [a] = Utility.GetATr ();
		playerTr [b] = Utility.GetBTr ();
		
		beginlightup = false;
		
		brightMaskMat = GetComponent <Renderer>().material; 
		
		RefillTime = 2f;

		// Starts just above zero rather than at zero.
		birghtMaskAlphaPivot = _brightMaskalphaPivotSet;
		SetMaterial ();
	}
	
	// Update is called once per frame
	void Update () {
           // If no sibling is found, both numbers keep their previous values, zero at first.
           if (transform.parent.transform.Find ("TreeActiveStar") != null) {
               myNumber = transform.parent.transform.Find ("TreeActiveStar").GetComponent <TreeActiveStar> ().MyNumber;
		
               if (transform.parent.transform.Find ("TreeActiveStar").GetComponent <TreeActiveStar> ().LeftBranch) {
			currentNumber = TreeActiveStar.currentleftNumber;
		} else {
			currentNumber = TreeActiveStar.currentrightNumber;
		}
           }

		// A star more than two behind fills in 0.25 s instead of 2 s; with current 7 and mine 4
		// the gap is 3, so the fast rate applies.
		if ((currentNumber - myNumber) > 2) {
			RefillTime = 0.25f;
		} else {
			RefillTime = 2f;
		}


		if (beginlightup) {
			
			if (prevStar == null || prevStar.GetComponent <EmergeCMask>().birghtMaskAlphaPivot >= 0.95f) {
				// The pivot rises 1 / RefillTime per second, so it goes from 0 to 1 in RefillTime
				// seconds; one frame may overshoot before the else branch pins it to 1.
				if (birghtMaskAlphaPivot < 1f)
					birghtMaskAlphaPivot += (1f/RefillTime)*Time.deltaTime;
				else {
					birghtMaskAlphaPivot = 1f;
				}
				
				Utility.Approach (ref brightMaskAlpha, 1f, 3f);
				Utility.Approach (ref brightMaskAlpahWidth, 0.4f, 2f);
				SetMaterial ();
			}
					
		}

     
	}
	
	void SetMaterial () {
		// Width is clamped to 0..1 before it is written to the shader.
		Utility.LimitValue (ref brightMaskAlpahWidth, 0f, 1f);
		brightMaskMat.SetFloat ("_AlphaPivot", birghtMaskAlphaPivot);
		brightMaskMat.SetFloat ("_AlphaWidth", brightMaskAlpahWidth);
		Utility.SetAlphaTintColor (ref brightMaskMat, brightMaskAlpha);
	}
}
