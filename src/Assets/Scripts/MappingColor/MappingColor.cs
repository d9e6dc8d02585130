/*
 * Copies the target sprite renderer's color, alpha included, onto this object's renderer every
 * frame.
 */
using UnityEngine;

// 將targetRdr的color映射到自己身上
public class MappingColor : MonoBehaviour {
    [SerializeField]
    private SpriteRenderer targetRdr;
    private SpriteRenderer myRdr;

    private void Awake() {
        myRdr = GetComponent<SpriteRenderer>();
    }

    private void Update() {
        myRdr.color = targetRdr.color;
    }
}
