/*
 * Keeps a star orbiting below player A during stage IV, then fades and removes it once stage V
 * begins or it passes the z of the "StageIV-V" object. Awake picks a random radius, two angles and
 * their rates. Each Update advances the angles and eases the star toward the matching point on a
 * flattened sphere around the player. isDead makes the trail stop and the five-second delayed
 * Destroy happen only once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// speeding effect for 5tabs
/// </summary>
public class SpeedingStar : MonoBehaviour
{
    Transform myTr;
    Transform aTr;

    Vector3 targetOffSet;
    Vector3 targetPos;
    float ac = 0.5f;
    float upSp;
    float xSp;

    float r, theta, phi, spTheta, spPhi;
    ParticleSystem myPar;
    SpriteRenderer[] myRdrs;

    const float deltaTimeSpeed = 5f;

    public Transform deadStarPrefab;

    bool isDead;
    float enterSnowOffSet;
    Transform stageVmark;
    Transform deadStar;

    void Awake()
    {
        myTr = transform;
        aTr = Utility.GetATr();
        myRdrs = GetComponentsInChildren<SpriteRenderer>();
        myPar = myTr.Find("BlueTrail").GetComponent<ParticleSystem>();
        // Integer overload of Random.Range, so r is a whole number from 150 to 199.
        r = Random.Range(150, 200);
        theta = Random.Range(0, Mathf.PI * 2);
        phi = Random.Range(0, Mathf.PI * 2);
        spTheta = Random.Range(0.5f, 2f) * 0.1f;
        spPhi = Random.Range(-1f, 1f) * 0.2f;
        // Requires a scene object named "StageIV-V".
        stageVmark = GameObject.Find("StageIV-V").transform;
        enterSnowOffSet = 0;
        if (Random.Range(0, 100) < 30)
        {
        }
    }

    void Update()
    {
        if (CharacterManager.gameStage == CharacterManager.STAGE.IV)
        {
            theta += Time.deltaTime * spTheta;
            phi += Time.deltaTime * spPhi;
            // Spherical coordinates with y halved and shifted 125 down. With theta=phi=π/2 and
            // r=150 the offset is (0, 75−125, 0) = (0, −50, 0).
            targetOffSet = new Vector3(r * Mathf.Sin(theta) * Mathf.Cos(phi),
                                                        r * Mathf.Sin(theta) * Mathf.Sin(phi) * 0.5f - 125f,
                                                        r * Mathf.Cos(theta));
            targetPos = aTr.position + targetOffSet;
            // A Lerp factor of deltaTime closes a fraction of the remaining gap each frame, so the
            // star trails its moving target.
            myTr.position = Vector3.Lerp(myTr.position, targetPos, 1f * Time.deltaTime);
        }

        // Either condition starts the fade; enterSnowOffSet is 0 from Awake, so the z check uses
        // the marker's z directly.
        if (CharacterManager.gameStage==CharacterManager.STAGE.V||myTr.position.z>stageVmark.position.z+enterSnowOffSet)
        {
            foreach (SpriteRenderer rdr in myRdrs)
            {
                // Removes 5 alpha per second, so a fully opaque sprite reaches zero in about 0.2
                // seconds.
                rdr.color -= new Color(0, 0, 0, 1) * deltaTimeSpeed * Time.deltaTime;
            }
            if (!isDead)
            {
                myPar.enableEmission = false;
                StartCoroutine(DestorySelf());
                if (deadStar != null)
                {
                    deadStar.position = myTr.position;
                }
                isDead = true;
            }
        }
    }

    IEnumerator DestorySelf()
    {
        yield return new WaitForSeconds(5);

        Destroy(gameObject);
    }

    void SetOffSet()
    {
        targetOffSet = Random.insideUnitSphere * 100f + new Vector3(0, -50, 0);
    }
}
