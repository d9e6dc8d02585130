using UnityEngine;

/// <summary>
/// this class changes the building lighting state from covered to dark when parent sublevel is given the green light
/// </summary>
public class RevealInvisibleBuilding : MonoBehaviour
{
    LightUpBuilding buildingScript;
    public Transform previousSubLv;
    Level3SublevelManager lvScript;

    void Start()
    {
        buildingScript = GetComponent<LightUpBuilding>();
        lvScript = previousSubLv.GetComponent<Level3SublevelManager>();
    }

    void Update()
    {
        if (lvScript.SublevelActivated && buildingScript.myState == LightUpBuilding.STATE.NONE)
        {
            buildingScript.ToDark();
            enabled = false;
        }
    }
}
