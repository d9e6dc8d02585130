/*
 * Flies one wind trail toward a random point about 100 units downwind, turning smoothly toward it,
 * then fades its trail material's tint and destroys itself.
 */
using UnityEngine;

public class WindTrailMove : MonoBehaviour
{
    Transform myTr;

    Vector3 targetPos;

    Material myMat;

    float sp = 30;
    float rsp = 5;
    float lifeSpan = 0.1f;
	float alpha = 0.2f;
    float alphaSp = 0.1f;

	// Use this for initialization
	void Start ()
    {
        // Each trail scales its speed, turn rate, fade rate and lifespan by its own factor of 1 to
        // 2, so the trails do not move in step.
        sp *= Random.Range(1f, 2f);
        rsp *= Random.Range(1f, 2f);
        alphaSp *= Random.Range(1f, 2f);
        lifeSpan *= Random.Range(1f, 2f);

        myTr = transform;

        myTr.eulerAngles = new Vector3(1, 0, 0) * Random.Range(0f, 360f);

        // This uses the same rule as the wind generator: a negative windDirectionY sends the trail
        // toward +x.
        if (SnowLevelManager.windDirectionY < 0)
        {
            targetPos = myTr.position +
                        Vector3.right * 100 + Random.insideUnitSphere * 50;
        }
        else
        {
            targetPos = myTr.position -
                        Vector3.right * 100 + Random.insideUnitSphere * 50;
        }

		myMat = GetComponent<TrailRenderer>().material;
	}

	// Update is called once per frame
	void Update ()
    {
        myTr.Translate(Vector3.forward * Time.deltaTime * sp);

        myTr.rotation =

            Quaternion.Lerp(myTr.rotation, 

            Quaternion.LookRotation(targetPos - myTr.position), Time.deltaTime * rsp);


        if (lifeSpan > 0)
        {
            lifeSpan -= Time.deltaTime;
        }
        else
        {
            // Fading begins only after lifeSpan runs out. Starting from alpha 0.2 at 0.1 to 0.2
            // per second, the fade lasts 1 to 2 seconds.
            alpha -= Time.deltaTime * alphaSp;
        }


        Utility.LimitValue(ref alpha, 0, 1);

        myMat.SetColor("_TintColor", new Color(1, 1, 1, alpha));

        if (alpha <= 0)
        {
            Destroy(gameObject);
        }
	}
}
