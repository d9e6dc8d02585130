/*
 * Applies an inspector-chosen sorting layer and order to this object's MeshRenderer once, in
 * Awake. Each enum value maps to a sorting layer name. DEFAULT leaves the renderer's current layer
 * untouched, but the order is still set. Changing the fields after Awake has no effect.
 */
using UnityEngine;

public class MeshRendererLayering : MonoBehaviour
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

    private Renderer rdr;

    public LAYER sortingLayer = LAYER.DEFAULT;
    public int orderInLayer = 0;


    void Awake()
    {
        rdr = GetComponent<MeshRenderer>();

        switch (sortingLayer)
        {
            case LAYER.FORE_GROUND:
                rdr.sortingLayerName = "Foreground";
                break;
            case LAYER.DEFAULT:
                break;
            case LAYER.CHARACTER:
                rdr.sortingLayerName = "Character";
                break;
            case LAYER.MIDGROUND:
                rdr.sortingLayerName = "Midground";
                break;
            case LAYER.MIDGOURND_DEEP:
                rdr.sortingLayerName = "Midground_Deep";
                break;
            case LAYER.BACKGROUND:
                rdr.sortingLayerName = "Background";
                break;
        }
        rdr.sortingOrder = orderInLayer;
    }
}
