/*
 * Builds a symmetric row of prefab copies under this object. BuildObject and Clear are public and
 * remove children with DestroyImmediate. BuildObject first removes every child, then places one
 * copy at the center. For each i from 1 to number-1 it adds a mirrored pair, offset sideways by
 * 0.5·(1+interval)·i, vertically by yDifInt·0.5·i and in depth by (zDifbase + i·zDifAdd)·i. Each
 * copy gets unit local scale, and all its sprite renderers get the chosen sorting layer and order.
 */
using UnityEngine;

public class PillarGenerator : MonoBehaviour
{
    public enum LAYER : int
    {
        FORE_GROUND = 0,
        DEFAULT,
        CHARACTER,
        MIDGROUND,
        MIDGOURND_DEEP,
        BACKGROUND,
    }

    public GameObject prefab;
    public int number = 1;
    public int interval;
    public int yDifInt = -1;

    private float xDif = 0.5f;
    public float zDifbase = 2f;
    public float zDifAdd = 1f;
    private float zDif;

    private Transform myTr;

    public LAYER sortingLayer = LAYER.MIDGOURND_DEEP;
    public int orderInLayer;

    public void BuildObject()
    {
        myTr = transform;
        // Destroying children while a foreach walks the transform can skip some, so the outer
        // while repeats until none remain.
        while (myTr.childCount > 0)
        {
            foreach (Transform child in myTr)
            {
                DestroyImmediate(child.gameObject);
            }
        }

        if (prefab != null)
        {
            for (int i = 0; i < number; i++)
            {
                // A number of n builds 2n-1 copies (3 gives 5), and a number of 0 or less builds
                // nothing.
                if (i == 0)
                {
                    InstantiateAndSetup();
                }
                else
                {
                    // Example with the defaults base 2 and add 1: i=1 gives a depth of 3 and i=2
                    // gives (2+2)·2 = 8, so the gaps grow with i.
                    zDif = (zDifbase + i * zDifAdd) * i;

                    GameObject go = InstantiateAndSetup();
                    go.transform.localPosition = go.transform.localPosition + new Vector3(xDif * (1 + interval) * i, yDifInt * xDif * i, zDif);
                    go = InstantiateAndSetup();
                    go.transform.localPosition = go.transform.localPosition + new Vector3(-xDif * (1 + interval) * i, yDifInt * xDif * i, zDif);
                }
            }
        }
    }
    private GameObject InstantiateAndSetup()
    {
        // Each copy is created at this object's position, so after parenting its local position
        // starts at zero and BuildObject's offsets are in this object's local space.
        GameObject obj = Instantiate(prefab, myTr.position, Quaternion.identity) as GameObject;
        obj.transform.parent = myTr;
        obj.transform.localScale = Vector3.one;

        SpriteRenderer[] rdrs = obj.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer rdr in rdrs)
        {
            // Unlike the layering components, this writes fixed numeric sortingLayerID values, and
            // DEFAULT sets 0 rather than leaving the layer alone.
            switch (sortingLayer)
            {
                case LAYER.FORE_GROUND:
                    rdr.sortingLayerID = 2;
                    break;
                case LAYER.DEFAULT:
                    rdr.sortingLayerID = 0;
                    break;
                case LAYER.CHARACTER:
                    rdr.sortingLayerID = 5;
                    break;
                case LAYER.MIDGROUND:
                    rdr.sortingLayerID = 3;
                    break;
                case LAYER.MIDGOURND_DEEP:
                    rdr.sortingLayerID = 4;
                    break;
                case LAYER.BACKGROUND:
                    rdr.sortingLayerID = 1;
                    break;
            }
            rdr.sortingOrder = orderInLayer;
        }
        return obj;
    }
    /// <summary>
    /// Removes every child with the same repeated loop that BuildObject runs first.
    /// </summary>
    public void Clear()
    {
        myTr = transform;
        while (myTr.childCount > 0)
        {
            foreach (Transform child in myTr)
            {
                DestroyImmediate(child.gameObject);
            }
        }
    }
}
