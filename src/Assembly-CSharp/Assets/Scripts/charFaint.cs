/*
 * Resets the shared static faint timer to its one-second length when this component starts.
 */
using UnityEngine;

public class charFaint : MonoBehaviour
{
  public static readonly float faintTime = 1f;
  public static float faintTimer;

  void Start()
  {
    faintTimer = faintTime;
  }

  void Update()
  {

  }




}
