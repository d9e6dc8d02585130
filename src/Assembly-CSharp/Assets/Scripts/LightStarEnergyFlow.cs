/*
 * Every 2.7 to 3.3 s, sends one energy flow from the child bottom to the child top, but only if
 * the on-screen check passes. The timer restarts whether or not a flow is sent, and it first fires
 * on the opening frame.
 */
using UnityEngine;

public class LightStarEnergyFlow : MonoBehaviour
{
  private Transform topTr;
  private Transform bottomTr;
  private Transform myTr;
  private float energyFlowTimer;
  public float energyFlowTime = 3f;
  public float timeAddMod = 0.5f;

  void Start()
  {
    myTr = transform;
    topTr = myTr.Find("top");
    bottomTr = myTr.Find("bottom");
  }

  void Update()
  {
    if (energyFlowTimer <= 0)
    {
      energyFlowTimer = energyFlowTime * Random.Range(0.9f, 1.1f);

      if (Utility.WithinScreen(myTr.position, 2f))
      {
        EmitEnergyFlow.Emit(bottomTr, topTr, 0f, 1, 1f, 1f);
      }

    }

    energyFlowTimer -= Time.deltaTime;
  }
}
