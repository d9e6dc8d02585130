using UnityEngine;

public class Coloumn : MonoBehaviour {

    public Transform char1;
    public Transform char2;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Past z 440, this follows both characters' x midpoint and char1's z. Y is kept.
        if (char2.position.z > 440)
        {
            transform.position = new Vector3((char1.position.x + char2.position.x) / 2, transform.position.y, char1.position.z);
        }
	}
}
