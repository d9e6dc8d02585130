/*
 * Fires pooled energy particles from a point toward a target. Start shares the prefab and this
 * transform through statics, creates a container and a pointer child, and pools 100 particles. The
 * static Emit methods rely on that shared state, so they only work after a Start has run. Emit
 * aims this object at the target and spreads particleCount clones evenly around a circle, tilting
 * each one by angle. It then tints each clone's particle and trail and passes the target and speed
 * ratio on to its EnergyParticle.
 */
using UnityEngine;

public class EmitEnergyFlow : MonoBehaviour
{
    public static GameObject particlePrefab;
    public static Transform myTr;
    public GameObject parPrefab;
    public Transform originTr;
    public Transform targetTr;

    static GameObject parContainer;
    static Transform pointer;
    float timer;
    readonly int poolSize = 100;
    readonly float time = 0.2f;

    static float parAlpha = 0.6f, trailAlpha = 0.2f;

    void Start()
    {
        myTr = transform;
        particlePrefab = parPrefab;
        parContainer = new GameObject("parContainer");
        parContainer.transform.parent = myTr.parent;
        pointer = new GameObject().transform;
        pointer.parent = myTr;

        PoolManager.instance.CreatePool(parPrefab, poolSize, null);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))//發射能量
        {
            Emit(originTr, targetTr, 45, 5);
        }
    }

    public static void Emit(Transform originTr, Transform targetTr, float angle, int particleCount, float speedRatio = 1, float alphaMod = 1)
    {
        Emit(originTr.position, targetTr, angle, particleCount, speedRatio, alphaMod);
    }

    public static void Emit(Vector3 originPos, Transform targetTr, float angle, int particleCount, float speedRatio = 1, float alphaMod = 1)
    {
        // When origin and target coincide the direction is zero, so the previous facing is kept.
        if (targetTr.position != originPos)
            myTr.rotation = Quaternion.LookRotation(targetTr.position - originPos);

        // Integer overload, so the start offset is a whole degree from 0 to 359.
        float posOffsetAngle = Random.Range(0, 360);

        pointer.position = originPos;
        for (int i = 0; i < particleCount; i++)
        {
            // Particles are spaced evenly around z from the random start; e.g. 4 particles from 30
            // get 30, 120, 210 and 300 degrees.
            pointer.localEulerAngles = new Vector3(0, 0, posOffsetAngle + i * 360f / particleCount);

            GameObject clone = PoolManager.instance.ReuseObject(particlePrefab, originPos, Quaternion.identity);

            Color color;
            color = CharacterManager.colorSetDefault[0];
            // Both tints use the first default color; the particle gets 0.6 × alphaMod and the
            // trail 0.2 × alphaMod, e.g. 1.2 and 0.4 when alphaMod is 2.
            color = new Color(color.r, color.g, color.b, parAlpha * alphaMod);
            clone.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_TintColor", color);
            color = new Color(color.r, color.g, color.b, trailAlpha * alphaMod);
            clone.GetComponent<TrailRenderer>().materials[0].SetColor("_TintColor", color);

            // Parenting to the pointer first makes the local tilt relative to the pointer's spin
            // and this object's facing; moving it to the container keeps the resulting world
            // rotation.
            clone.transform.parent = pointer;
            clone.transform.localEulerAngles = new Vector3(0, angle, 0);
            clone.transform.parent = parContainer.transform;

            EnergyParticle particle = clone.GetComponent<EnergyParticle>();
            particle.targetTr = targetTr;
            particle.speedRatio = speedRatio;
        }
    }
}
