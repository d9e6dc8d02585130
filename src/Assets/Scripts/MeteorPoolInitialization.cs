/*
 * Pre-fills pools with 80 crumble, 80 small and 30 large meteors at start, so later ReuseObject
 * calls draw from existing instances.
 */
using UnityEngine;

public class MeteorPoolInitialization : MonoBehaviour
{
    [SerializeField] GameObject crumblePrefab;
    [SerializeField] GameObject smallPrefab;

    [SerializeField] GameObject smallBackgroundPrefab;

    [SerializeField] GameObject largePrefab;

    // Use this for initialization
    void Start()
    {
		PoolManager.instance.CreatePool(crumblePrefab, 80);
		PoolManager.instance.CreatePool(smallPrefab, 80 );
		PoolManager.instance.CreatePool(largePrefab, 30 );
    }

    // Update is called once per frame
    void Update()
    {
    }
}
