/*
 * Re-parents this object under parentTr once, at Start; a null parentTr moves it to the scene
 * root.
 */
using UnityEngine;

public class ParentObject : MonoBehaviour {
    [SerializeField]
    private Transform parentTr;

    private void Start()
    {
        transform.parent = parentTr;
    }

}
