/*
 * Replaces the attached sprite with a blurred copy once at Start: the sprite's texture is copied
 * to a temporary render texture, blurred by repeated four-tap blits whose offset widens each pass,
 * read back into a new Texture2D and wrapped in a new sprite. The blur material is static, so all
 * instances share the one built from the first blurShader used.
 */
using UnityEngine;

[AddComponentMenu("Blur/BlurTexture")]
public class SpriteBlur : MonoBehaviour
{
    public Shader blurShader = null;
    public int iterations = 3;
    public float blurSpread = 0.6f;

    /// <summary>
    /// Created lazily on first access and destroyed by any instance's OnDisable; the next access
    /// builds it again.
    /// </summary>
    private static Material m_Material = null;
    protected Material material
    {
        get
        {
            if (m_Material == null)
            {
                m_Material = new Material(blurShader);
                m_Material.hideFlags = HideFlags.DontSave;
            }
            return m_Material;
        }
    }

    protected void OnDisable()
    {
        if (m_Material)
        {
            DestroyImmediate(m_Material);
        }
    }

    protected void Start()
    {
        // Disable if we don't support image effects
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }

        // Disable the image effect if the shader can't
        // run on the users graphics card
        if (!blurShader || !material.shader.isSupported)
        {
            enabled = false;
            return;
        }

        SpriteRenderer spr = GetComponent<Renderer>() as SpriteRenderer;
        spr.sprite = GenerateBlurSprite(spr.sprite);
    }
    protected Sprite GenerateBlurSprite(Sprite origin, bool destroyOld = false)
    {
        Texture tex = origin.texture;
        RenderTexture rt = RenderTexture.GetTemporary(tex.width, tex.height, 16);
        BlurTexture(tex, rt);

        RenderTexture.active = rt;
        Texture2D tex1 = new Texture2D(rt.width, rt.height);
        // The rect covers the whole texture, so a sprite cut from part of a texture comes back as
        // the full texture.
        Rect rect = new Rect(0, 0, tex1.width, tex1.height);
        tex1.ReadPixels(rect, 0, 0);
        tex1.Apply();
        RenderTexture.ReleaseTemporary(rt);

        if (destroyOld) Destroy(tex);

        // Shifts the pivot so the new sprite lines up with the old one; bounds centred on the
        // origin give (0.5, 0.5). Pixels per unit come from rect width over bounds width.
        Vector2 pivot = new Vector2(0.5f, 0.5f) - new Vector2(origin.bounds.center.x / origin.bounds.size.x, origin.bounds.center.y / origin.bounds.size.y);
        return Sprite.Create(tex1, rect, pivot, origin.rect.width / origin.bounds.size.x);
    }

    // Performs one blur iteration.
    public void FourTapCone(RenderTexture source, RenderTexture dest, int iteration)
    {
        // With blurSpread 0.6 the offsets for passes 0, 1 and 2 are 0.3, 0.9 and 1.5, so each pass
        // samples further out.
        float off = blurSpread * 0.5f + iteration * blurSpread;
        Graphics.BlitMultiTap(source, dest, material,
            new Vector2(-off, -off),
            new Vector2(-off, off),
            new Vector2(off, off),
            new Vector2(off, -off)
        );
    }

    // Downsamples the texture to a quarter resolution.
    private void DownSample4x(Texture source, RenderTexture dest)
    {
        float off = 1.0f;
        Graphics.BlitMultiTap(source, dest, material,
            new Vector2(-off, -off),
            new Vector2(-off, off),
            new Vector2(off, off),
            new Vector2(off, -off)
        );
    }

    private void BlurTexture(Texture source, RenderTexture destination)
    {
        // Copy source to a temporary texture of the same size.
        int wid = source.width;
        int hei = source.height;
        RenderTexture rt = RenderTexture.GetTemporary(wid, hei, 0);
        Graphics.Blit(source, rt);

        // Blur the texture
        for (int i = 0; i < iterations; i++)
        {
            RenderTexture rt2 = RenderTexture.GetTemporary(wid, hei, 0);
            FourTapCone(rt, rt2, i);
            // The previous target is released once read, keeping at most two temporaries alive
            // during the loop.
            RenderTexture.ReleaseTemporary(rt);
            rt = rt2;
        }
        Graphics.Blit(rt, destination);
        RenderTexture.ReleaseTemporary(rt);
    }
}
