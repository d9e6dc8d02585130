/*
 * Plays the thank-you or the title animation depending on showThank, then reveals pages one at a
 * time by enabling the child Animator at each new index.
 */
using UnityEngine;

public class CreditPageManager : MonoBehaviour
{
    CreditPage[] pageScripts;
    Animator[] pageAnimators;
    public int page = 0;


    /// <summary>
    /// Static and read in Awake, so it must be set before this scene loads.
    /// </summary>
    public static bool showThank = false;

    [SerializeField]
    Animator ThanksAnimator;
    [SerializeField]
    Animator TitleAnimator;

    void Awake()
    {
        if (showThank)
        {
            ThanksAnimator.enabled = true;
        }
        else
        {
            ThanksAnimator.gameObject.SetActive(false);
            TitleAnimator.enabled = true;
        }
    }

    void Start()
    {
        pageScripts = GetComponentsInChildren<CreditPage>();
        pageAnimators = GetComponentsInChildren<Animator>();
    }

    void Update()
    {

    }

    public void NextPage()
    {
        // With three animators, successive calls enable [1], then [2], and the third call only
        // logs.
        page++;
        if (page < pageAnimators.Length)
        {
            pageAnimators[page].enabled = true;
        }
        else
        {
            Debug.Log("Credit Finished");
        }
    }
}
