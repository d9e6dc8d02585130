using UnityEngine;

public class TestLv3Spin : MonoBehaviour {

    public float XspinSpeed;
    public float YspinSpeed = 30;
    public float ZspinSpeed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Rates are in degrees per second around local axes, defaulting to 30 around y.
        transform.Rotate(Time.deltaTime * XspinSpeed, Time.deltaTime * YspinSpeed, Time.deltaTime * ZspinSpeed);
	}
}
