/*
 * Moves a star along a fixed chain of four target transforms. It speeds up while either player
 * character is within charge range and slows to a stop otherwise. Each frame the current speed
 * sets the step length. Arriving within 0.5 units of a target moves currentTarget to the next
 * star. The first three stars then run a light-up sequence on their parent's Ulightup child: fade
 * in, swap the parent sprite, fade out. Reaching the fourth star sets the static Levelunlocked
 * flag once and turns on the trail particles, the checkpoint and the gating object.
 */
using UnityEngine;

public class Lv3LineMoveStar : MonoBehaviour
{

    private int indexA = 0;
    private int indexB = 1;		// 两个角色的序号

    public Transform targetStar1;		// 第1颗星的位置
    public Transform targetStar2;		// 第2颗星的位置
    public Transform targetStar3;		// 第3颗星的位置
    public Transform targetStar4;		// 第4颗星的位置
    Transform currentTarget;		// 当前要移动到的星星位置
    /// <summary>
    /// Filled in Start from Utility; Update reads both positions every frame, so both characters
    /// must exist before this object starts.
    /// </summary>
    Transform[] playerTr = new Transform[2];
    /// <summary>
    /// Speed in units per second. It starts at 0, so the star stays still until a player first
    /// comes within chargeRange.
    /// </summary>
    float speed;		// 移动速度
    float chargeRange = 6f;			// 玩家要经过时充电范围
    float LightUpAlpha;  //亮度
    /// <summary>
    /// Distance moved this frame, handed to MoveTowards at the end of Update.
    /// </summary>
    float step;  //移动速度
    /// <summary>
    /// The sprite a star's parent switches to once its Ulightup alpha reaches 0.8. Comparing
    /// against it also shows whether that star is in its fade-out phase.
    /// </summary>
    public Sprite original;
    /// <summary>
    /// Each flag turns true on arrival and is never cleared here, so the matching light-up block
    /// keeps running every frame afterwards.
    /// </summary>
    bool target1activated;  //星点1是否亮起
    bool target2activated;  //星点2是否亮起
    bool target3activated;  //星点3是否亮起
    bool target4activated;  //星点4是否亮起
    public GameObject myparticle;  //尾迹

    public GameObject Mycheckpoint;  //通关后开启的检查点
    public GameObject mystTr;        //当前的亮星
    /// <summary>
    /// Static, so every instance shares it and other code can reach it by class name. Start resets
    /// it to false.
    /// </summary>
    public static bool Levelunlocked;  //关卡是否开启
    void Start()
    {

        playerTr[indexA] = Utility.GetATr();
        playerTr[indexB] = Utility.GetBTr();
        currentTarget = targetStar1;
        Levelunlocked = false;
    }

    // Update is called once per frame
    void Update()
    {

        // step uses the speed left by the previous frame, so the acceleration below affects
        // movement one frame later.
        if (speed >= 0)
        {
            //移动速度
            step =speed* Time.deltaTime;
        }

        // 若玩家靠近加快星星的移动速度
        if (Vector3.Distance(playerTr[indexA].position, transform.position) < chargeRange ||
        Vector3.Distance(playerTr[indexB].position, transform.position) < chargeRange)
        {

            // Acceleration is 80 per second. The limit is checked before adding, so speed can end
            // slightly above 50. From rest it reaches 50 in about 0.625 s.
            if (speed <= 50f)
            {
                speed = speed + (Time.deltaTime * 80);
            }
        }
        else
        {
            if (speed > 0)

            {
                // Away from both players, speed drops by 30 per second and is clamped at 0. From
                // 50 it stops after about 1.67 s.
                speed = Mathf.Max(speed - (Time.deltaTime * 30), 0);

            }
        }

        // 到达第1颗星移动轨迹轨迹
        if (Vector3.Distance(transform.position, targetStar1.position) < 0.5f)
        {

            //点开始变亮
            target1activated = true;
            // The 0.5-unit test runs every frame, so while the star sits on a target,
            // currentTarget is set again to the same next star.
            currentTarget = targetStar2;
        }
        // 到达第2颗星移动轨迹轨迹
        if (Vector3.Distance(transform.position, targetStar2.position) < 0.5f)
        {

            //点开始变亮
            target2activated = true;
            // While the star is within 0.5 units, stars 2 and 3 get one extra alpha increment per
            // frame on top of the shared light-up block below.
            targetStar2.parent.transform.Find("Ulightup").GetComponent<SpriteRenderer>().color += new Color(1f, 1f, 1f, Time.deltaTime);
            currentTarget = targetStar3;
        }
        if (Vector3.Distance(transform.position, targetStar3.position) < 0.5f)
        {
            //点开始变亮
            target3activated = true;
            targetStar3.parent.transform.Find("Ulightup").GetComponent<SpriteRenderer>().color += new Color(1f, 1f, 1f, Time.deltaTime);
            currentTarget = targetStar4;
        }
        if (Vector3.Distance(transform.position, targetStar4.position) < 0.5f)
        {

            // The static flag makes the three unlock writes happen once, even though the star
            // stays on the fourth target and this test passes every frame.
            if (Levelunlocked == false)
            {

                Levelunlocked = true;

                myparticle.GetComponent<ParticleSystem>().enableEmission = true;
                Mycheckpoint.GetComponent<CheckPointNew>().isActivated = true;
                mystTr.GetComponent<BlackGating>().isUnlocked = true;

            }

        }

        ///实现点依次变亮。
        if (target1activated)
        {
            //图案变化
            if (targetStar1.parent.transform.Find("Ulightup").GetComponent<SpriteRenderer>().color.a < 0.8f
                                && targetStar1.parent.GetComponent<SpriteRenderer>().sprite != original)
            {

                // Adding this Color raises r, g and b as well as alpha by deltaTime. Alpha goes
                // from 0 to the 0.8 threshold in about 0.8 s.
                targetStar1.parent.transform.Find("Ulightup").GetComponent<SpriteRenderer>().color += new Color(1f, 1f, 1f, Time.deltaTime);

            }
            else
            {
                // Once alpha reaches 0.8, or the sprite was already swapped, the parent takes the
                // original sprite, which stops any further fade-in.
                targetStar1.parent.GetComponent<SpriteRenderer>().sprite = original;

            }

            // After the swap, alpha drops by deltaTime every frame for as long as the flag stays
            // set.
            if (targetStar1.parent.GetComponent<SpriteRenderer>().sprite == original)

            {

                //图案淡出
                targetStar1.parent.transform.Find("Ulightup").GetComponent<SpriteRenderer>().color -= new Color(1f, 1f, 1f, Time.deltaTime);

            }



        }
        // Star 2 gets the same three-phase sequence. Star 4 has no such block and only triggers
        // the unlock.
        if (target2activated)
        {
            //图案变化
            if (targetStar2.parent.transform.Find("Ulightup").GetComponent<SpriteRenderer>().color.a < 0.8f
                                && targetStar2.parent.GetComponent<SpriteRenderer>().sprite != original)
            {

                targetStar2.parent.transform.Find("Ulightup").GetComponent<SpriteRenderer>().color += new Color(1f, 1f, 1f, Time.deltaTime);


            }
            else
            {
                targetStar2.parent.GetComponent<SpriteRenderer>().sprite = original;

            }

            if (targetStar2.parent.GetComponent<SpriteRenderer>().sprite == original)

            {

                //图案淡出
                targetStar2.parent.transform.Find("Ulightup").GetComponent<SpriteRenderer>().color -= new Color(1f, 1f, 1f, Time.deltaTime);

            }
        }

        if (target3activated)
        {
            //图案变化
            if (targetStar3.parent.transform.Find("Ulightup").GetComponent<SpriteRenderer>().color.a < 0.8f
                                && targetStar3.parent.GetComponent<SpriteRenderer>().sprite != original)
            {

                targetStar3.parent.transform.Find("Ulightup").GetComponent<SpriteRenderer>().color += new Color(1f, 1f, 1f, Time.deltaTime);

            }
            else
            {
                targetStar3.parent.GetComponent<SpriteRenderer>().sprite = original;

            }

            if (targetStar3.parent.GetComponent<SpriteRenderer>().sprite == original)

            {

                //图案淡出
                targetStar3.parent.transform.Find("Ulightup").GetComponent<SpriteRenderer>().color -= new Color(1f, 1f, 1f, Time.deltaTime);

            }
        }

        // MoveTowards stops at currentTarget rather than passing it, so a large step lands the
        // star exactly on the target.
        transform.position = Vector3.MoveTowards(transform.position, currentTarget.position, step);




    }
}
