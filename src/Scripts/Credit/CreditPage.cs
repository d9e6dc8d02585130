/*
 * A fading page that passes NextPage on to the CreditPageManager on itself or a parent.
 */
using UnityEngine;

public class CreditPage : FadeInAndOutPage
{
    CreditPageManager parentManagerScript;

    void Awake()
    {
        parentManagerScript = GetComponentInParent<CreditPageManager>();
    }

    public void NextPage()
    {
        parentManagerScript.NextPage();
    }
}
