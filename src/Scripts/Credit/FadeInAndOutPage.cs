/*
 * Each frame, sets every child sprite's alpha to alphaMod × SpriteAlphaMax and every child text
 * mesh to white at alphaMod × TextAlphaMax, so one value fades the whole page.
 */
using UnityEngine;

public class FadeInAndOutPage : MonoBehaviour
{
    [SerializeField] protected float SpriteAlphaMax = 1f;
    [SerializeField] protected float TextAlphaMax = 0.3f;

    protected SpriteRenderer[] spriteRdrs;
    protected TextMesh[] textMeshes;

    public float alphaMod = 0f;
	// Use this for initialization
	void Start()
	{
		spriteRdrs = GetComponentsInChildren<SpriteRenderer> ();
		textMeshes = GetComponentsInChildren<TextMesh> ();
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		// Example: alphaMod 0.5 with the default maxima gives sprites 0.5 and text 0.15.
		for( int i = 0; i < spriteRdrs.Length ; i++ ){
			Utility.SetAlpha( ref spriteRdrs[i], alphaMod * SpriteAlphaMax );
		}

		for( int i = 0; i < textMeshes.Length ; i++ ){
			textMeshes[i].color = new Color (1f, 1f, 1f, alphaMod * TextAlphaMax);
		}

		
	}
}
