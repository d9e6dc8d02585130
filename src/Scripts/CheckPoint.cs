/*
 * Caches its own transform at start and tests a private activation flag each frame.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
    bool isActivated;
    Transform myTr;

    void Start()
    {
        myTr = transform;
    }
    void Update()
    {
        if (isActivated)
        {
        }
    }
}
