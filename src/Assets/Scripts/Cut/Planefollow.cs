using UnityEngine;

/// <summary>
/// Nothing is read from mychar except its z position; the other fields are not used by the code
/// here.
/// </summary>
public class Planefollow : MonoBehaviour {

    public Transform mychar;
    float currentZ;
    float DiffZ;
    bool recordDiff;


	// Use this for initialization
	void Start () {
        currentZ = transform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
        // The plane moves 0.1 units every frame, not every second, so its speed depends on the
        // frame rate.
        if (mychar.position.z < -1.0f)
        {
            transform.position -= new Vector3(0, 0, 0.1f);
        }

	}
}
