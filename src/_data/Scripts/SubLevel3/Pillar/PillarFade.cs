/*
 * When the game reaches stage V, disables this object's Lv3FinishedLightUp once, then fades the
 * sprite to transparent at alphaSp per second.
 */
using UnityEngine;

public class PillarFade : MonoBehaviour
{
    SpriteRenderer myRdr;
    Color myColor;
    bool isOff;
    float alpha = 1;
    public float delay;
    public float alphaSp = 1f;

    void Start()
    {
        myRdr = GetComponent<SpriteRenderer>();
        myColor = myRdr.color;
    }

    void Update()
    {
        if (CharacterManager.gameStage == CharacterManager.STAGE.V && !isOff)
        {
            isOff = true;
            // Needs a Lv3FinishedLightUp on the same object; isOff makes the lookup happen once.
            Lv3FinishedLightUp pillarController = GetComponent<Lv3FinishedLightUp>();
            pillarController.enabled = false;
        }

        if (isOff)
        {
            // With alphaSp 1 the sprite is clear after one second; the clamp keeps alpha within
            // 0..1.
            alpha -= alphaSp * Time.deltaTime;
            Utility.LimitValue(ref alpha, 0, 1);
            Utility.SetAlpha(ref myRdr, alpha);
        }

    }



}
