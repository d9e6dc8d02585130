/*
 * Scrolls the mesh's main texture along u at sp per second, and the offset keeps accumulating
 * without wrapping.
 */
using UnityEngine;

public class windTextureWrap : MonoBehaviour {

    Material myMat;

    public float sp = 0.01f;
    float offset;


	void Start ()
    {
        myMat = GetComponent<MeshRenderer>().material;
    }
	

	void Update ()
    {
        offset += sp * Time.deltaTime;

        myMat.SetTextureOffset("_MainTex", new Vector2(offset, 0f));
	}
}
