/*
 * Darkens the LightUpBuilding on the same object once the game reaches stage III, then disables
 * itself so ToDark runs only once.
 */
using UnityEngine;

public class HiddenifLv2 : MonoBehaviour
{
    private LightUpBuilding buildingScript;

    void Start()
    {
        buildingScript = GetComponent<LightUpBuilding>();
    }

    void Update()
    {
        if (CharacterManager.gameStage == CharacterManager.STAGE.III)
        {
            buildingScript.ToDark();
            enabled = false;
        }

    }
}
