/*
 * Fades the attached CanvasGroup from 0 to 1 over about half a second each time the object is
 * enabled. It uses unscaled time so the fade still runs when Time.timeScale is 0. OnDisable resets
 * the alpha so the next enable fades in again.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class FadeInAndOutiOSUI : MonoBehaviour
{
    CanvasGroup myCanvasGroup;

    float alphaMod = 0;

	// Use this for initialization
	void Awake ()
    {
        myCanvasGroup = GetComponent<CanvasGroup>();
	}

    void Start()
    {
    }

	// Update is called once per frame
	void Update ()
    {
        if (alphaMod < 1)
        {
            alphaMod += 2 * Time.unscaledDeltaTime;
        }
        else
        {
            alphaMod = 1;
        }

        myCanvasGroup.alpha = alphaMod;
    }

    void OnDisable()
    {
        alphaMod = 0;

        myCanvasGroup.alpha = 0;
    }
}
