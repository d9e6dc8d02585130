/*
 * Runs a two-character flight in which the arrow keys steer A sideways, B moves sideways on its
 * own, and A climbs forward in z only while it stays within 5 units of B in x. Update computes the
 * x gap once per frame and then calls ControlA, Fly and AI in that order, so all three use the gap
 * from before this frame's moves. B's behaviour moves through stages held in the static Global
 * flags. Start resets those flags, and AI, SecondCompanion and ThirdCompanion advance them as the
 * characters pass set z positions.
 */
using UnityEngine;

public class DragControl : MonoBehaviour {
	/// <summary>
	/// Update sets this to one hundredth of NewCollect.smalllight, so the starting 5 gives 0.05 and
	/// each collected light adds 0.01.
	/// </summary>
	public static float alphaFadeValue = 1f;
	public Transform aTr;
	public Transform bTr;
	private KeyCode leftKey = KeyCode.LeftArrow;
	private KeyCode rightKey = KeyCode.RightArrow;
	private float bSpeedMax = 20f;
	/// <summary>
	/// This is the largest speed lead A may have over B when moving away from it. ControlA scales
	/// it down linearly until it reaches zero at distMax.
	/// </summary>
	private float aSpeedDifMax = 35f;
	private float aSpeed;
	private float bSpeed;
	private float aAc = 10;
	private float aDe = 30;
	/// <summary>
	/// For B, bDe applies when the push opposes B's current motion (braking) and bAc applies
	/// otherwise.
	/// </summary>
	private float bAc = 120;
	private float bDe = 240;
	private float maxForce = 10;
	private float bForce;
	
	/// <summary>
	/// A climbs only while |xDiff| is below this.
	/// </summary>
	private float upDist = 5;
	private float upSpeedMax = 10;
	private float upSpeed;
	private float upAc = 15;
	/// <summary>
	/// A character pushed back onto a floor is given this upward speed as a bounce.
	/// </summary>
	private float jumpSpeed = 5;

	private float xDiff;
	private float distMax = 100;
	
	public Texture2D fadeTexture;
	public static bool fadeIn = true;
	private float fadeTime = 1f;
	private Transform bSparkTr;
	private Transform myplane;
	private bool checkpoint;
	private bool checkpoint2;
	private bool checkpoint3;
	/// <summary>
	/// This is how far B trails A in z during the third stage. It grows and shrinks at 2 units per
	/// second.
	/// </summary>
	private float fallbehind;
	private Vector3 temp;
	private bool recordtemp;
	// Use this for initialization
	void Start () {
		bSparkTr = bTr.Find("Spark");
      
		// A starts out sinking at full speed, so it has to reach B before it can climb.
		upSpeed = -upSpeedMax;

		myplane = GameObject.Find("FinalPlane").transform;
		
		// The stage flags are static and outlive this object, so they are cleared on every start.
		Global.lost1 = false;
		Global.getstar2 = false;
		Global.start2 = false;
		Global.lost2 = false;
		Global.getstar3 = false;
		Global.start3 = false;
	}
	
	// Update is called once per frame
	void Update () {
		alphaFadeValue =  NewCollect.smalllight * .01f;
      // Positive means A is to B's right.
      xDiff = aTr.position.x - bTr.position.x;
      ControlA ();
		Fly ();
		AI();
	}

	/// <summary>
	/// Sets B's stage flags, force and speed, then moves B. This runs after Fly, so it can override
	/// any z that Fly wrote for B.
	/// </summary>
	void AI()
	{
		Debug.Log(upSpeed + " " + upSpeedMax);
		//When B is close enough to the goal and start collecting stars, B not lose
		if(bTr.position.z > 115 && 
			!Global.getstar2 && !Global.start2)
		{
			// B is past z 115 before the second stage has begun, so from here it counts as lost.
			Global.lost1 = true;
		}
		//B also not lose when companion two collecting stars
		if(bTr.position.z > 320 && 
			!Global.getstar3 )
		{
		// Once B is past z 320 without the third approach, lost2 is set, and both Fly and
		// SecondCompanion react to it.
		Global.lost2 = true;
		}
			// B is pushed away from A by an inverse-square force. With xDiff = 2 and factor 1,
			// bForce = -1/(2*2) = -0.25. The factor is 1000 past z 115 before start2, 0.01 while
			// getstar2 or start2 is set, and 1 otherwise.
			if(bTr.position.z > 115 && !Global.start2)
				bForce = -1000 / (xDiff * Mathf.Abs(xDiff));
			else if (Global.start2 || Global.getstar2)
				bForce = -0.01f / (xDiff * Mathf.Abs(xDiff));
			else
				bForce = -1 / (xDiff * Mathf.Abs(xDiff));

		// In the third stage the sign flips, so B is pulled toward A. After weighting, the force
		// is clamped to ±10: with xDiff = 2 and B at rest, -0.25 * 120 = -30, which becomes -10.
		if(Global.start3)
			bForce = 1 / (xDiff * Mathf.Abs(xDiff));
		//Add different weight on dec stream and acc stream.
		//Acc stream = when cmdForce && speedStatus are in the same direction.
		if(xDiff * bSpeed > 0)
			bForce *= bDe;
		else
			bForce *= bAc;
		//Limit the maximum of the force.
		bForce = LimitValue(bForce, -maxForce, maxForce);
		//Get the speed to control the translation speed.
		if(!Global.lost1)
		{
			// When B is not lost, its speed is integrated and capped at ±20, and it is held at
			// zero while getstar2 is set.
			bSpeed += bForce * Time.deltaTime;
			bSpeed = LimitValue(bSpeed, -bSpeedMax, bSpeedMax);
			if(Global.getstar2)
				bSpeed = 0;
		}
		else
		{
			// A lost B accelerates twice as fast with no cap, so it runs off until the reset
			// below.
			bSpeed += 2 * bForce * Time.deltaTime;
		}
		//When B can't preform his tasks correctly and get lost
		if(Global.lost1 && Mathf.Abs(xDiff) > 50)
		{
			// Once a lost B is more than 50 away in x, it is placed 20 to A's right and 50 ahead
			// in z and stopped, and the getstar2 approach begins.
			bTr.position = new Vector3(aTr.transform.position.x + 20,
			                                     bTr.position.y,
			                                     aTr.transform.position.z + 50);
			bTr.localScale = new Vector3(2.5f,0,2.5f);
			bSpeed = 0;
			Global.getstar2 = true;
			Global.lost1 = false;
		}

		if(Global.getstar2)
			{
			// B then drifts back 0.2 per frame in z until it reaches 115.
			if(bTr.position.z > 115)
				bTr.position += new Vector3(0,0,-0.2f);
		}
		
		//When B reaches the goal point
		if(Global.getstar2 && Vector3.Distance(aTr.position, bTr.position) < 2f)
		{
			// When A comes within 2 units of B, the approach ends and the second stage starts.
			Global.getstar2 = false;
			Global.start2 = true;
		}
		
		//Control the companions
		SecondCompanion();
		ThirdCompanion();
		
		// B moves along its local right axis, after the companion methods may have zeroed bSpeed.
		bTr.Translate(Vector3.right * bSpeed * Time.deltaTime);
	}
	
	//Control a in the flying
	void Fly()
	{
		float absXDiff = Mathf.Abs(xDiff);
		// A's forward speed rises by upAc per second only while A is within upDist of B and
		// neither getstar2 nor getstar3 is set. In every other case it falls, and it is clamped to
		// ±10.
		if(absXDiff < upDist && !Global.getstar2 && !Global.getstar3)
			upSpeed += upAc * Time.deltaTime;

		if(absXDiff < upDist && Global.getstar2)
			upSpeed -= upAc * Time.deltaTime;

		if(absXDiff < upDist && Global.getstar3)
			upSpeed -= upAc * Time.deltaTime;

		if(absXDiff >= upDist)
			upSpeed -= upAc * Time.deltaTime;
		
		upSpeed = LimitValue(upSpeed, -upSpeedMax, upSpeedMax);
		
		// If B drops below z 0, it is held at 0 and A gets the bounce speed.
		if(bTr.position.z < 0)
		{
			bTr.position = new Vector3(bTr.position.x,
			                           bTr.position.y,
			                           0);
			upSpeed = jumpSpeed;
		}
		
		// A fly check point 1
		
		if(aTr.position.z > 115)
		{
			// Checkpoints latch once A passes them and are never cleared, so their floors stay in
			// force from then on.
			checkpoint = true;
		}
		
		// A fly check point 2

		if(aTr.position.z > 340)
		{
			checkpoint2 = true;
		}
		
		// A fly check point 3

		if(aTr.position.z > 516)
		{
			checkpoint3 = true;
		}
		
		// A fly check code 1
		
		if(checkpoint == true)
		{
			// After the first checkpoint, z 115 is a floor for both characters.
			if(aTr.position.z < 115)
			{
				aTr.position = new Vector3(aTr.position.x,
				                           aTr.position.y,
				                           115);
				upSpeed = jumpSpeed;
			}
			
			if(bTr.position.z < 115)
			{
				bTr.position = new Vector3(bTr.position.x,
				                           bTr.position.y,
				                           115);
				upSpeed = jumpSpeed;
			}
		}
		
		// A fly check code 2

		if(checkpoint2 == true)
		{
			// This floor only catches a dip of less than 1 unit: A at 339.5 snaps to 340, but A at
			// 338 is left where it is.
			if(aTr.position.z > 339)
			{
				if(aTr.position.z < 340)
				{
					aTr.position = new Vector3(aTr.position.x,
				                           aTr.position.y,
				                           340);
					upSpeed = jumpSpeed;
				}
			}
			
			if(bTr.position.z > 339)
			{
				if(bTr.position.z < 340)
				{
				bTr.position = new Vector3(bTr.position.x,
				                           bTr.position.y,
					                           340);
					upSpeed = jumpSpeed;
				}
			}
		}
		
		// A fly check code 3

		if(checkpoint3 == true)
		{
			if(aTr.position.z > 515)
			{
				if(aTr.position.z < 516)
				{
					aTr.position = new Vector3(aTr.position.x,
					                           aTr.position.y,
					                           516);
					upSpeed = jumpSpeed;
				}
			}
		}

		aTr.Translate(Vector3.forward * upSpeed * Time.deltaTime);
		// B's Floating
		if(!Global.getstar2 && !Global.lost2 && !Global.getstar3)
			bTr.position = new Vector3(bTr.position.x, bTr.position.y, aTr.position.z+0.5f * Mathf.Sin(1 * Time.time));
		if(Global.start3)
			bTr.position = new Vector3(bTr.position.x, bTr.position.y, aTr.position.z + 0.5f * Mathf.Sin(1 * Time.time));

		if (Global.lost2)
				{
				// While lost2 holds, B below z 340 is pinned at z 320.
				if(bTr.position.z < 340)
				bTr.position = new Vector3(bTr.position.x, bTr.position.y, 320);
		}
	}
	
	//Control a in the flying
	void ControlA()
	{
		// Left takes priority over right. Pushing toward B uses aDe = 30 and pushing away uses aAc
		// = 10. With no key held, aSpeed keeps its value.
		if (Input.GetKey (leftKey)) {
						if (xDiff > 0)
								aSpeed -= aDe * Time.deltaTime;
						else
								aSpeed -= aAc * Time.deltaTime;
				} else if (Input.GetKey (rightKey)) {
						if (xDiff < 0)
								aSpeed += aDe * Time.deltaTime;
						else
								aSpeed += aAc * Time.deltaTime;
				}
		if(!Global.lost1)
		{
			// A's lead over B away from B shrinks with the gap: at |xDiff| = 40 it is 35 -
			// 35*40/100 = 21, and at 100 it is 0. Toward B the full 35 is always allowed.
			float aSpeedDifFinal = aSpeedDifMax - aSpeedDifMax * Mathf.Abs(xDiff) / distMax;
			if(xDiff > 0)
				aSpeed = LimitValue(aSpeed, bSpeed - aSpeedDifMax, bSpeed + aSpeedDifFinal);
			else
				aSpeed = LimitValue(aSpeed, bSpeed - aSpeedDifFinal, bSpeed + aSpeedDifMax);
		}
		// Once A is past z 513, the same limit applies even while B is lost.
		if(aTr.position.z > 513)
		{
			float aSpeedDifFinal = aSpeedDifMax - aSpeedDifMax * Mathf.Abs(xDiff) / distMax;
			if(xDiff > 0)
				aSpeed = LimitValue(aSpeed, bSpeed - aSpeedDifMax, bSpeed + aSpeedDifFinal);
			else
				aSpeed = LimitValue(aSpeed, bSpeed - aSpeedDifFinal, bSpeed + aSpeedDifMax);
		}
		
		aTr.Translate(Vector3.right * aSpeed * Time.deltaTime);
	}

	// In order to fix the disappear animation bug.
	// check if P2 enter the end trigger first 
	// make second stardust go back to P1.
	void SecondCompanion()
	{
		// While lost2 holds before the third stage, A is forced to climb at full speed. lost2 is
		// cleared on the frame after getstar3 is set, so the move below happens only once.
		if(Global.lost2 && !Global.start3)
		{
			upSpeed = upSpeedMax;
			if(Global.getstar3 || Global.start3)
				Global.lost2 = false;
		}
		
		if(Global.lost2 && checkpoint2 && !Global.start3)
		{
			bTr.position = new Vector3(aTr.transform.position.x + 100,
			                           bTr.position.y,
			                           aTr.transform.position.z + 50);
			bTr.GetComponent<ParticleSystem>().startColor = new Color(255f,255f,255f,255f);
			bTr.localScale = new Vector3(1,0,1);
			Global.getstar3 = true;
		}
		
		if(Global.getstar3)
		{
			// During the third approach, B drifts back 0.2 per frame toward z 340 and does not
			// move sideways.
			if(bTr.position.z > 340)
			{
				bTr.position += new Vector3(0,0,-0.2f);
				bSpeed = 0;
			}
		}
		
		//When B reaches the goal point
		if(Global.getstar3 && Vector3.Distance(aTr.position, bTr.position) < 2f)
		{
			Global.getstar3 = false;
			Global.start3 = true;
		}

	}
	
	void ThirdCompanion()
	{
		if(Global.start3)
		{
			if(aTr.position.z > 400)
			{
				// Past z 400, B trails A by a gap that grows 2 per second, so after 3 s it is 6
				// behind. Below z 400 the gap shrinks back to 0.
				fallbehind += 2 * Time.deltaTime;
				bTr.position = new Vector3(bTr.position.x,
				                           bTr.position.y,
				                           aTr.position.z - fallbehind);
			}
			else
			{
				if (fallbehind > 0)
				{
					fallbehind -= 2 * Time.deltaTime;
				}
				else
				{
					fallbehind = 0;
				}
				
				bTr.position = new Vector3(bTr.position.x,
				                           bTr.position.y,
				                           aTr.position.z - fallbehind);
			}

			// A's position is recorded once, on the first frame past z 500.
			if(aTr.position.z > 500 && !recordtemp)
			{
				temp = aTr.position;
				recordtemp = true;
			}

			if(aTr.position.z > 515)
			{
				// Past z 515, B is parked 20 to the right of the recorded x at a fixed z and
				// enlarged, and its spark emitter is turned up.
				bTr.position = new Vector3(temp.x+20,
				                           bTr.position.y,
				                           1231.26f);
				bTr.localScale = new Vector3(1.7f,0,1.7f);
				bSparkTr.GetComponent<ParticleSystem>().emissionRate = 50;
				bSparkTr.GetComponent<ParticleSystem>().startLifetime = 50;
				bSpeed = 0;
			}
		}
	}

	/// <summary>
	/// Clamps val into [min, max], swapping the bounds first if they are reversed. LimitValue(5,
	/// 10, 0) returns 5, and LimitValue(25, -20, 20) returns 20.
	/// </summary>
	float LimitValue(float val, float min, float max)
	{
		if(min > max)
			{
				float temp = min;
				min = max;
				max = temp;
			}
					if (val > max)
							val = max;
					else if (val < min)
							val = min;
			return val;
	}
}
