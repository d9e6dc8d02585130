/*
 * Holds a tower at beginZ from Start, then, once the first player's z passes 2970, moves it along
 * +z at risingSpeed back toward the z it had in Awake. Within the last 10 units the speed decays
 * by 3 per second while it is above 1.
 */
using UnityEngine;

public class EndingTowerRising : MonoBehaviour {

    public Transform prevTower;
    public Transform nextTower;
    public float originalZ;
    public float beginZ;
    readonly int a = 0;
    Transform[] playerTr = new Transform[2];
    readonly int b = 1;
    public float risingSpeed = 10;

    void Awake(){
        // Read in Awake so it captures the scene position before Start moves the tower to beginZ.
        originalZ = transform.position.z;
    }

    void Start () {
        playerTr [a] = Utility.GetATr ();
        playerTr [b] = Utility.GetBTr ();
        transform.position = new Vector3 (transform.position.x, transform.position.y, beginZ);
    }

    void Update () {
        if(playerTr[a].position.z > 2970){
        if ( transform.position.z < originalZ ){
            transform.position += new Vector3(0, 0, Time.deltaTime * risingSpeed);
                if (transform.position.z > originalZ - 10 && risingSpeed > 1)
                    risingSpeed -= Time.deltaTime * 3;
        }
        }
    }
}
