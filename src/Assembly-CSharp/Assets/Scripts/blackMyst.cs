/*
 * A black mask that blocks an area until its top LightStar is full. While the mask is locked,
 * player b passing the Bottom child in z claims CharacterManager.isInMyst, and only the mask that
 * claimed it releases it. One second after the top light reaches FULL, the mask unlocks and clears
 * the flag. It then fades its BlackMask sprites at 1 per second and destroys itself once alpha
 * drops below 0.
 */
using UnityEngine;

public class blackMyst : MonoBehaviour
{
  public Transform aTr;
  public Transform bTr;
  public Transform topLight;
  private LightStar topLightScript;
  private Transform myTr;
  private Transform topTr;
  private Transform bottomTr;

  public bool isUnlocked;
  private SpriteRenderer[] blackRdr;
  private bool isInThisMyst;

  // Destroy

  private float alpha = 1f;
  private float alphaReduceSpeed = 1.0f;
  private float unlockDelay = 1.0f;



  void Start()
  {
    myTr = transform;
    bottomTr = myTr.Find("Bottom");
    topLightScript = topLight.GetComponent<LightStar>();
    blackRdr = myTr.Find("BlackMask").GetComponentsInChildren<SpriteRenderer>();
  }

  void Update()
  {
    if (!isUnlocked && topLightScript.myState == LightStar.STATE.FULL)
    {
      if (unlockDelay > 0)
      {
        unlockDelay -= Time.deltaTime;

      }
      else
      {
        isUnlocked = true;
        CharacterManager.isInMyst = false;

      }
    }

    if (isUnlocked)
    {
      alpha -= Time.deltaTime * alphaReduceSpeed;

      // Each renderer's own material is written, so the fade affects only this mask.
      foreach (Renderer r in blackRdr)
      {
        r.material.color = new Color(1f, 1f, 1f, alpha);
      }

      if (alpha < 0)
      {
        Destroy(gameObject);
      }
    }

    if (!isUnlocked && bTr.position.z > bottomTr.position.z)
    {
      if (!CharacterManager.isInMyst)
      {
        isInThisMyst = true;
        CharacterManager.isInMyst = true;
      }

    }
    else
    {
      if (isInThisMyst)
      {
        isInThisMyst = false;
        CharacterManager.isInMyst = false;
      }

    }


  }
}
