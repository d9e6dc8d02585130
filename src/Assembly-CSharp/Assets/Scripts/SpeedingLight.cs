/*
 * A boost marker with a star sprite and a light sprite. In NONE both sprites fade to zero. In DARK
 * the star pulses, and when a player comes within 15 units in XZ, CharacterManager.BoostInitailize
 * is called for that player and the state moves to FULL. In FULL the sprites fade up and stay lit.
 * The state leaves NONE only when set from outside.
 */
using UnityEngine;

public class SpeedingLight : MonoBehaviour
{
  public enum STATE
  {
    NONE,
    DARK,
    FULL
  }
  // Star 0 Light 1

  private const int a = 0;
  /// <summary>
  /// a and b index players for BoostInitailize, apart from star (0) and light (1), which index the
  /// sprite arrays.
  /// </summary>
  private const int b = 1; // A B Index

  private Transform myTr;
  private int star = 0;

  public STATE myState;
  public Transform aTr;
  public Transform bTr;

  // Lighting

  private bool hasEmittedEnergy;
  private bool isInMyLight;
  private SpriteRenderer[] spriteRdr = new SpriteRenderer[3];
  private float[] alpha = new float[2];
  /// <summary>
  /// The light entry 0 hides the glow while dark; the star entry is overwritten by the pulse every
  /// DARK frame.
  /// </summary>
  private float[] darkAlpha = new float[] { 0.1f, 0.0f };
  private float darkAlphaSet = 0.5f;
  private float darkAlphaA = 0.30f;
  private float darkAlphaW = 5.0f;
  /// <summary>
  /// Full look: star opaque, glow at 0.3.
  /// </summary>
  private float[] fullAlpha = new float[] { 1.0f, 0.3f };
  private Color[] originColor = new Color[2];
  private float alphaLerpSpeed = 0.02f;
  /// <summary>
  /// 2 per second, so a fade from 0 to 1 takes about 0.5 s.
  /// </summary>
  private float alphaAddSpeed = 2f;
  private int light = 1;
  private float chargeRange = 15f;
  private float boostRange = 30f;
  private float connectionRange = 40f;
  private float energyRange = 40f;
  private float randomDepthRange = 10f;
  private float particleCut = 3f;



  void Start()
  {
    aTr = Utility.GetATr();
    bTr = Utility.GetBTr();
    myTr = transform;

    spriteRdr[star] = myTr.Find("StarSprite").GetComponent<SpriteRenderer>();
    spriteRdr[light] = myTr.Find("Light").GetComponent<SpriteRenderer>();

    GetColor(star);
    GetColor(light);
  }

  void GetColor(int i)
  {
    originColor[i] = spriteRdr[i].color;
  }

  void Update()
  {
    float aDist = Vector2.Distance(new Vector2(aTr.position.x, aTr.position.z), new Vector2(myTr.position.x, myTr.position.z));
    float bDist = Vector2.Distance(new Vector2(bTr.position.x, bTr.position.z), new Vector2(myTr.position.x, myTr.position.z));

    switch (myState)
    {
      case STATE.NONE:
        LerAlphaAll(new float[2]);
        break;

      case STATE.DARK:
        LerAlphaAll(darkAlpha);
        // Pulse of 0.5 ± 0.3, applied by the next frame's lerp.
        darkAlpha[star] = darkAlphaSet + darkAlphaA * Mathf.Sin(Time.time * darkAlphaW);

        if (aDist < chargeRange || bDist < chargeRange)
        {

          // Player a wins when both players are in range.
          if (aDist < chargeRange)
          {
            CharacterManager.BoostInitailize(a);
          }
          else
          {
            CharacterManager.BoostInitailize(b);
          }

          myState = STATE.FULL;

        }

        break;

      case STATE.FULL: // play once

        if (!hasEmittedEnergy)
        {
          hasEmittedEnergy = true;
        }

        LerAlphaAll(fullAlpha);
        break;
    }
  }

  private void LerAlphaAll(float[] target)
  {
    LerpAlphaSingle(star, target[star]);
    LerpAlphaSingle(light, target[light]);
  }

  /// <summary>
  /// Rises gradually until it meets or passes the target, then snaps to it. A lower target is set
  /// in one frame.
  /// </summary>
  private void LerpAlphaSingle(int i, float target)
  {
    if (alpha[i] < target)
    {
      alpha[i] += alphaAddSpeed * Time.deltaTime;
    }
    else
    {
      alpha[i] = target;
    }
    spriteRdr[i].color = new Color(originColor[i].r, originColor[i].g, originColor[i].b, alpha[i]);
  }


  private bool CharInLight()
  {
    if (Vector2.Distance(new Vector2(aTr.position.x, aTr.position.z), new Vector2(myTr.position.x, myTr.position.z)) < energyRange * myTr.localScale.x
        || Vector2.Distance(new Vector2(bTr.position.x, bTr.position.z), new Vector2(myTr.position.x, myTr.position.z)) < energyRange * myTr.localScale.x)
    {
      return true;
    }
    else
    {
      return false;
    }

  }

  private void LimitValue(ref float val, float min, float max)
  {
    if (min > max)
    {
      float temp = min;
      min = max;
      max = temp;
    }

    if (val > max)
    {
      val = max;
    }
    else if (val < min)
    {
      val = min;
    }
  }
}
