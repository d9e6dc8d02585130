/*
 * Builds a row of meteor containers across an area and creates a pool of 1000 prefabs. Start reads
 * the area's size from the transform scale, resets that scale to one and shifts the position
 * randomly along x. It then creates five evenly spaced containers, or one when not world-wide.
 * Each gets a SimpleWrapUp and a StaticeMeteorContainer set up with its share of the width.
 */
using UnityEngine;

public class AsteroidsGenerator : MonoBehaviour
{
    Transform myTr;

    float HEIGHT;
    float WIDTH;
    public float INTENSITY = 0.3f;
    public Transform prefabTr;

    int instantiateCount;
    int instantiateCountMax = 1;
    int COUNTAINER_COUNT = 5;

    float SIZE;

    readonly int POOL_SIZE = 1000;

    bool started;
    GameObject[] containers;
    bool finishedInstantiating;
    Transform camTr;

    [SerializeField]
    bool isWorldWide = true;

    // Use this for initialization
    void Start () 
    {
        if (!isWorldWide)
        {
            COUNTAINER_COUNT = 1;
        }

        myTr = transform;
        if (isWorldWide)
        {
            WIDTH = 600f;
        }
        else
        {
            // World-wide areas use a fixed width of 600 units; otherwise the x scale sets it.
            WIDTH = myTr.localScale.x;
        }

        HEIGHT = myTr.localScale.y;
        SIZE = myTr.localScale.x * myTr.localScale.y;
        // The scale is reset after being read, so in play mode the gizmo shows a unit-sized box.
        myTr.localScale = Vector3.one;

        // Integer Random.Range excludes its max, so the shift runs from -20 to 19.
        myTr.position += new Vector3(Random.Range(-20, 20), 0, 0);

        containers = new GameObject[COUNTAINER_COUNT];

		for(int i=0; i < COUNTAINER_COUNT; i++)
        {
            containers[i] = new GameObject();
            Transform t = containers[i].transform;
            t.name = "Countainer_" + i;
            t.parent = myTr;
            t.position = new Vector3(ContainerXPos(i), 0, myTr.position.z);

            containers[i].AddComponent<SimpleWrapUp>();
            var c = containers[i].AddComponent<StaticeMeteorContainer>();
            c.INTENSITY = INTENSITY;
            c.HEIGHT = HEIGHT;
            c.WIDTH = WIDTH / COUNTAINER_COUNT;
            c.isWorldWide = isWorldWide;
            c.prefabTr = prefabTr;
        }

        

        camTr = Camera.main.transform;

        PoolManager.instance.CreatePool(prefabTr, POOL_SIZE, null);
    }

    float ContainerXPos(int i)
    {
        // Places each container at the middle of an equal slice. With 5 containers and width 600,
        // i = 0 gives x − 240 and i = 4 gives x + 240, 120 apart, which matches each container's
        // WIDTH / COUNTAINER_COUNT.
        return myTr.position.x + (((0.5f + i) / COUNTAINER_COUNT) - 0.5f) * WIDTH;
    }

    // Update is called once per frame
    void Update ()
    {
	}

    void InitializeMeteorPositions()
    {
    }


    void OnDrawGizmos()
    {
        if (myTr == null)
        {
            myTr = transform;
        }
        else
        {
            Gizmos.color = new Color(0, 0, 1, 0.3f);
            Gizmos.DrawWireCube(myTr.position, new Vector3(myTr.localScale.x, 0, myTr.localScale.z));
        }
    }
}
