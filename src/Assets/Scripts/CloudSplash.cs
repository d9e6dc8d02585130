/*
 * Spawns pooled particle splashes at one of the two characters, pointed along that character's
 * current horizontal and upward speed. Start fills the static character array and creates a pool
 * of 6 for each prefab, so CreateSplash only works after a Start has run.
 */
using UnityEngine;

public class CloudSplash : MonoBehaviour
{
    Transform myTr;
    [SerializeField]
    Transform[] prefabs;
    float lifeTime = 5f;
    int POOL_SIZE = 6;
    static Transform[] charTr = new Transform[2];

    void Start()
    {
        charTr[0] = Utility.GetATr();
        charTr[1] = Utility.GetBTr();

        for (int i = 0; i < prefabs.Length; i++)
        {
            PoolManager.instance.CreatePool(prefabs[i], POOL_SIZE, null);
        }
    }

    public static void CreateSplash(int id, Transform parTr)
    {
        if (id != 0 && id != 1)
        {
            Debug.LogWarning("CreateNebula id must = 0 or 1");
            return;
        }
        Vector3 dir = new Vector3(CharacterManager.xSpeed[id], 0, CharacterManager.upSpeed[id]);
        var tr = PoolManager.instance.ReuseObject(parTr, charTr[id].position, Quaternion.LookRotation(dir));
        // Particle speed follows the character's speed; e.g. speeds of 3 and 4 give a magnitude of
        // 5 and a startSpeed of 1.5.
        tr.GetComponent<ParticleSystem>().startSpeed = dir.magnitude * 0.3f;
    }
}
