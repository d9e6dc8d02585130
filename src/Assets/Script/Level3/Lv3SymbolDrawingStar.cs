/*
 * Moves a symbol star along the Drawpoints path one hop at a time. Whenever a player comes within
 * chargeRange and the star is not already moving, it flees to the next point at a fixed speed.
 * Once the hop to the last point has finished, it zooms the camera out once, flags the linked
 * fallen star, and fades in the parent's LightUp sprite. At full alpha it sets lightened, which
 * Lv3SubLevelActivated reads.
 */
using UnityEngine;

public class Lv3SymbolDrawingStar : MonoBehaviour
{
	private int indexA = 0;
	private int indexB = 1;      // 两个角色的序号

	/// <summary>
	/// Start reads Drawpoints[0], so the array must have at least one entry.
	/// </summary>
	public Transform[] Drawpoints;		// 孩子设置的关卡拖入列表


	/// <summary>
	/// Index of the point the current or next hop ends at. It never goes past the last index.
	/// </summary>
	int i;

	bool beginEscape;
	bool Escaping;

	Transform myTr;

	float FracJourney;		// 飞奔的距离
	float startTime;	        // 触发时的开始时间
	Vector3 originalPosition;		// 开始飞奔时的起点

	public bool SymbolActivated;

	public bool lightened;

    Transform[] playerTr = new Transform[2];
    float chargeRange = 6f;            // 玩家要经过时充电范围


	/// <summary>
	/// Units per second. FracJourney divides elapsed time times this value by the hop length, so a
	/// 60-unit hop lasts 2 s.
	/// </summary>
	float speed =30f;

	// 当 角色 距离很近时关卡产生光点
    float LightUpAlpha;

	bool hasZoomed;

	public GameObject myStar;

	// Use this for initialization
	void Start ()
    {
	    playerTr[indexA] = Utility.GetATr();
        playerTr[indexB] = Utility.GetBTr();

		i = 0;		        // 位置起始值
		transform.position = Drawpoints[i].position;	
        myTr = transform;
	}
	
	// Update is called once per frame
	void Update ()
    {

		if (Vector3.Distance(playerTr[indexA].position, myTr.position) < chargeRange ||
			Vector3.Distance(playerTr[indexB].position, myTr.position) < chargeRange)
		{
			if (!Escaping)
				beginEscape = true;
		}

		// Particles run while either player is within 60 units, a much wider ring than the 6-unit
		// trigger.
		if (Vector3.Distance(playerTr[indexA].position, myTr.position) <60f ||
			Vector3.Distance(playerTr[indexB].position, myTr.position) < 60f)
		{
            //adjust the emission of particles
            GetComponent<ParticleSystem>().enableEmission = true;



        }
        else
        {
            GetComponent<ParticleSystem>().enableEmission = false;


        }



        if (beginEscape)
        {
            // Each hop starts from the point just reached, not from the star's current position.
            originalPosition = Drawpoints[i].position;
            startTime = Time.time;
            if (i < Drawpoints.Length - 1)
            {
                i++;
            }
            else
            {
                GetComponent<ParticleSystem>().enableEmission = false;

            }

            beginEscape = false;
            Escaping = true;

        }
        // 飞奔途中
        if (Escaping && i <= Drawpoints.Length - 1)
		{
			// 计算飞奔距离
			FracJourney = (Time.time - startTime) * speed / Vector3.Distance(originalPosition, Drawpoints[i].position);
			// 移动星球
			if (FracJourney <= 1)
				transform.position = Vector3.Lerp(originalPosition, Drawpoints[i].position, FracJourney);
			// 移动到达后重置开始飞奔参数
			if (FracJourney >= 1)
			{
				// Clearing Escaping lets the next player approach start another hop.
				Escaping = false;
				FracJourney = 0f;
			}
		}

        // Being at the last index is not enough; Escaping must also be false, so this waits until
        // the final hop is done.
        if (Escaping == false && i == Drawpoints.Length - 1)
        {

            SymbolActivated = true;




        }

        if (SymbolActivated)
        {


            if (!hasZoomed)
            {
                hasZoomed = true;
                CameraManager.ZoomOut(6f);
            }

            if (myStar != null)
            {
                myStar.GetComponent<FallenStarAuto>().Archactivated = true;
            }

            // Requires a sibling named LightUp under the parent. Alpha rises at 1 per second, so
            // lightened is set about 1 s after activation.
            transform.parent.transform.Find("LightUp").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, LightUpAlpha);
            if (LightUpAlpha < 1f)
            {

                LightUpAlpha += Time.deltaTime ;

            }
            else
            {
              lightened = true;


            }
        }



	}

}
