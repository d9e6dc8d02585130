/*
 * Four particle behaviours for the snow level, each polling the game stage and SnowLevelManager's
 * static wind state every frame. BlizzardSnowParticle follows the camera in stage V, turned to the
 * wind angle. FrontSnow and QuietSnow switch emission on by stage and by player A's position
 * relative to StormStartMark. WindCloudParticle trails player A, scaling its emission with the
 * gust state and fading its tint alpha inside the storm zone.
 */
using UnityEngine;

public class BlizzardSnowParticle : MonoBehaviour {
	float OffsetX =200;
	float offsetZ =-200;
	
	Transform myTr;
	Transform camTr;
	ParticleSystem myPar;

	// Use this for initialization
	void Start () {
		myPar = GetComponent<ParticleSystem>();
		myTr = transform; 
		camTr = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(CharacterManager.gameStage != CharacterManager.STAGE.V){
			myPar.enableEmission = false;
			return;
		}else{
			myPar.enableEmission = true;
		}

		myTr.rotation = Quaternion.Euler(180,SnowLevelManager.windDirectionY,0);
		// The offset from the camera swings with the wind angle: at windDirectionY 0 it is (0,
		// −100, 200), and at −90 it is (−200, −100, 0).
		myTr.position = camTr.position + new Vector3(-OffsetX*Mathf.Cos(Mathf.Deg2Rad * (SnowLevelManager.windDirectionY+ 90)), -100, -offsetZ*Mathf.Sin(Mathf.Deg2Rad*(SnowLevelManager.windDirectionY+90)));
		
		// A wind speed of 300 plays at 3× and 50 at 0.5×.
		myPar.playbackSpeed = SnowLevelManager.windSpeed/100;
	}
}

public class FrontSnow : MonoBehaviour {
	Transform aTr;

	float StormStartMark;
	ParticleSystem myPar;

	// Use this for initialization
	void Start () {
		aTr = Utility.GetATr();
		StormStartMark = GameObject.Find("StormStartMark").transform.position.z;
		myPar = GetComponent<ParticleSystem>();
		myPar.enableEmission = false;
	}
	
	// Update is called once per frame
	void Update () {
		// && binds tighter than ||, so emission is on in stage IV once A is past StormStartMark −
		// 600, or anywhere in stage V.
		if((aTr.position.z > StormStartMark- 600 && CharacterManager.gameStage == CharacterManager.STAGE.IV||CharacterManager.gameStage == CharacterManager.STAGE.V)){
			myPar.enableEmission = true;
		}else{
			myPar.enableEmission = false;
		}
	}
}

public class QuietSnow : MonoBehaviour {
	Transform aTr;

	float StormStartMark;
	ParticleSystem myPar;

	// Use this for initialization
	void Start () {
		StormStartMark = GameObject.Find("StormStartMark").transform.position.z;
		myPar = GetComponent<ParticleSystem>();
		myPar.enableEmission = false;
		aTr = Utility.GetATr();
	}
	
	// Update is called once per frame
	void Update () {
		// Same stage IV test; in stage V emission is on only after the blizzard has finished.
		if((aTr.position.z > StormStartMark- 600 && CharacterManager.gameStage == CharacterManager.STAGE.IV||CharacterManager.gameStage == CharacterManager.STAGE.V && SnowLevelManager.SnowBlizzardFinished)){
			myPar.enableEmission = true;
		}else{
			myPar.enableEmission = false;
		}
	}
}







public class WindCloudParticle : MonoBehaviour {
	Vector3 originPosition;
	
	private readonly int a = 0;
	private readonly int b = 1;
	Transform[] playerTr = new Transform[2];
	Transform TempRotation;
	public float OffsetX;
	
	float StormStartMark;
	float StormEndMark;
	
	float Circle1Mark;
	float Circle2Mark;
	float Circle3Mark;
	
	Color originalColor;
	
	float originalEmissionRate;
	
	Material myMat;
	
	float alpha;
	Color originColor;
	
	float blizzardClearDelay;

	Transform myTr;

	[SerializeField]
	bool winStrong;
	
	ParticleSystem myPar;
	// Use this for initialization
	void Start () {
		originPosition = transform.position;
		playerTr[a] = Utility.GetATr();
		playerTr[b] = Utility.GetBTr();
		StormStartMark =GameObject.Find("StormStartMark").transform.position.z;
		StormEndMark =GameObject.Find("StormEndMark").transform.position.z;
		transform.GetComponent<ParticleSystem>().enableEmission = false;
		originalColor = transform.GetComponent<ParticleSystem>().startColor;
		Circle3Mark = GameObject.Find("Circle3Mark").transform.position.z;;

		myTr = transform;
		myPar = GetComponent<ParticleSystem>();
		myMat = myPar.GetComponent<Renderer>().material;
		originColor = myMat.GetColor("_TintColor");
		originalEmissionRate = myPar.emissionRate;
	}
	
	void Update () {
		Positioning();
		myPar.playbackSpeed = SnowLevelManager.windSpeed / 100;
		// Emission rises to 1.5× in PRE and 3× in BLOW. Between gusts, strong clouds emit nothing
		// and the others return to the base rate.
		if(SnowLevelManager.blowState == SnowLevelManager.BLOW_STATE.PRE){
			myPar.emissionRate = originalEmissionRate * 1.5f;
		}else if(SnowLevelManager.blowState == SnowLevelManager.BLOW_STATE.BLOW){
			myPar.emissionRate = originalEmissionRate * 3;
		}else{
			if(winStrong){
				myPar.emissionRate = 0;
			}else{
				myPar.emissionRate = originalEmissionRate;
			}
		}
		
		// Inside the storm zone with the blizzard running, alpha targets 0.7 in PRE (0.2 if
		// strong), 1 in BLOW, and 0.4 otherwise (0 if strong); strong clouds use a step ten times
		// larger. Elsewhere alpha fades to zero, and once the blizzard has finished it fades
		// slowly after blizzardClearDelay.
		if(playerTr[a].position.z > (StormStartMark)){
			if(playerTr[a].position.z <(StormEndMark) && !SnowLevelManager.SnowBlizzardFinished){
				float approachAlpha;
				if(SnowLevelManager.blowState == SnowLevelManager.BLOW_STATE.PRE){
					if(winStrong){
						approachAlpha = 0.2f;
					}else{
						approachAlpha = 0.7f;
					}
				}else if(SnowLevelManager.blowState == SnowLevelManager.BLOW_STATE.BLOW){
					approachAlpha = 1.0f;
				}else{
					if(winStrong){
						approachAlpha = 0f;
					}else{
						approachAlpha = 0.4f;
					}
				}
				if(winStrong){
					Utility.Approach(ref alpha, approachAlpha, 1f);
				}else{
					Utility.Approach(ref alpha, approachAlpha, 0.1f);
				}
			}else{
				if(SnowLevelManager.SnowBlizzardFinished){
					if(blizzardClearDelay > 0){
						blizzardClearDelay -= Time.deltaTime;
						
					}else{
						Utility.Approach(ref alpha, 0.0f,0.01f);
					}
				}else{
					Utility.Approach(ref alpha, 0.0f,0.1f);
				}
			}
		}else{
			if(SnowLevelManager.SnowBlizzardFinished){
				if(blizzardClearDelay > 0){
					blizzardClearDelay -= Time.deltaTime;
					
				}else{
					Utility.Approach(ref alpha, 0.0f,0.01f);
				}
			}else{
				Utility.Approach(ref alpha, 0.0f,0.1f);
			}
		}
		// Emission stays off whenever alpha is zero, overriding the rates set above.
		if(alpha >0){
			myPar.enableEmission = true;
		}else{
			myPar.enableEmission = false;
		}
		
		originColor.a = alpha;
		myMat.SetColor("_TintColor",originColor);
	}
	
	/// <summary>
	/// Places the cloud OffsetX from A, using the same wind-angle offset as the blizzard particles,
	/// and 30 units behind A in z, keeping its own y. At windDirectionY −90 it sits at (A.x −
	/// OffsetX, y, A.z − 30).
	/// </summary>
	void Positioning(){
		myTr.position = new Vector3(playerTr[a].position.x - OffsetX * Mathf.Cos(Mathf.Deg2Rad* (SnowLevelManager.windDirectionY+ 90)),
		                            myTr.position.y, playerTr[a].position.z - 30 + OffsetX * Mathf.Sin(Mathf.Deg2Rad*(SnowLevelManager.windDirectionY + 90)));
		myTr.rotation = Quaternion.Euler(0,SnowLevelManager.windDirectionY + 180,0);

	}
}
