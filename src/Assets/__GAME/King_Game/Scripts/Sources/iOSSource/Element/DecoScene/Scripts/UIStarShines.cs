/*
 * Makes a UI star twinkle and turn. Alpha swings between 0.9 and 1.0 with a random phase per star,
 * and the image rotates by -3 degrees per second about z.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStarShines : MonoBehaviour
{
    Image myImage;
    Color myColor;

    float phi;

    float alpha = 1;

    // Use this for initialization
    void Start()
    {
        myImage = GetComponent<Image>();
        // The image's own RGB is kept, and only alpha is overwritten each frame.
        myColor = myImage.color;

        // The random phase keeps stars from pulsing in sync.
        phi = Random.Range(0f, 10f);
    }

    // Update is called once per frame
    void Update()
    {
        alpha = 0.95f + 0.05f * Mathf.Sin(phi + Time.time * 5);

        myColor.a = alpha;

        myImage.color = myColor;

        myImage.rectTransform.Rotate(0, 0, -3 * Time.deltaTime);
    }
}
