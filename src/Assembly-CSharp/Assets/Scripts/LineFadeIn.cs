/*
 * Stretches a line renderer between its bottom and top children, with positions fixed once at
 * Start. It then fades the line in as white from alpha 0 at 0.3 per second, about 3.3 s, and stops
 * updating once alpha reaches 1.
 */
using UnityEngine;

public class LineFadeIn : MonoBehaviour
{
  private Transform myTr;
  private Transform topTr;
  private Transform bottomTr;
  private LineRenderer myLineRdr;
  private float alpha;
  private float alphaAddSpeed = 0.3f;
  private Color myColor;

  void Start()
  {
    myTr = transform;
    topTr = myTr.Find("top");
    bottomTr = myTr.Find("bottom");
    myLineRdr = myTr.GetComponent<LineRenderer>();
    myLineRdr.SetPosition(0, bottomTr.position);
    myLineRdr.SetPosition(1, topTr.position);
  }

  void Update()
  {
    if (alpha < 1f)
    {
      myColor = new Color(1.0f, 1.0f, 1.0f, alpha);
      myLineRdr.SetColors(myColor, myColor);
      alpha += alphaAddSpeed * Time.deltaTime;
    }

  }
}
