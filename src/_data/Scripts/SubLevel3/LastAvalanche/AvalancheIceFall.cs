/*
 * Once start is set and a random delay has passed, makes the brick fall back along z with rising
 * speed, spin about y at a rate eased toward rSpSet, and fade. The delay is 1–3 seconds plus
 * delayExtra.
 */
using UnityEngine;

/// <summary>
/// this class controlls the ice birck effect
/// </summary>
public class AvalancheIceFall : MonoBehaviour
{
	Transform myTr;
	SpriteRenderer myRdr;
    public float rSpSet;
    float rSp;
    float g;
    float sp;
    float alpha = 1;
    public float delayExtra;
    /// <summary>
    /// The initial value is replaced in Start.
    /// </summary>
    float delay = 0.2f;
    public bool start;

	void Awake()
	{
		myTr = transform;
		myRdr = GetComponent<SpriteRenderer> ();
	}

	void Start()
	{
		// Acceleration for the z motion: g=5 gives a speed of 5 after one second of falling.
		g = Random.Range (5f, 10f);
        delay = Random.Range(1f, 3f)+ delayExtra;
	}

	void Update ()
	{
        if (start)
        {
            if (delay > 0)
                delay -= Time.deltaTime;
            else
            {
                sp += g * Time.deltaTime;
                Utility.Approach(ref rSp, rSpSet, 3);
                if (rSp != 0)
                    transform.eulerAngles += new Vector3(0, 1, 0) * rSp * Time.deltaTime;
                transform.position -= Vector3.forward * sp * Time.deltaTime;
                // Loses 0.1 alpha per second, so the brick is transparent after ten seconds of
                // falling.
                alpha -= Time.deltaTime * 0.1f;
                Utility.SetAlpha(ref myRdr, alpha);
            }
        }


	}
}
