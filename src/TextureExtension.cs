/*
 * Texture helpers that work on pixel copies. One reads a render texture back into a new readable
 * texture. The other combines two equal-size textures pixel by pixel into a new one.
 */
using UnityEngine;

public static class TextureExtension
{
    /// <summary>
    /// Copies the render texture's pixels into a new texture.
    /// </summary>
    public static Texture2D ToTexture2D(this RenderTexture renderTexture)
    {
        Texture2D texture = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGBA32, false);
        // The active render texture is saved and put back after the read, so code that relies on
        // the current target keeps it.
        RenderTexture previous = RenderTexture.active;
        RenderTexture.active = renderTexture;
        texture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
        texture.Apply();
        RenderTexture.active = previous;
        return texture;
    }

    /// <summary>
    /// A new texture: over blended onto under by over's alpha. Both must be the same size.
    /// </summary>
    public static Texture2D AlphaBlend(Texture2D under, Texture2D over)
    {
        Color32[] underPixels = under.GetPixels32();
        Color32[] overPixels = over.GetPixels32();
        Color32[] result = new Color32[underPixels.Length];
        for (int i = 0; i < result.Length; i++)
        {
            // Linear blend by over's alpha. For example, under r 200 and over r 100 with alpha
            // 128/255 ≈ 0.502 gives 200 − 100 × 0.502 = 149.8, which the byte cast truncates to
            // 149.
            float alpha = overPixels[i].a / 255f;
            result[i] = new Color32(
                (byte)(underPixels[i].r + (overPixels[i].r - underPixels[i].r) * alpha),
                (byte)(underPixels[i].g + (overPixels[i].g - underPixels[i].g) * alpha),
                (byte)(underPixels[i].b + (overPixels[i].b - underPixels[i].b) * alpha),
                (byte)Mathf.Max(underPixels[i].a, overPixels[i].a));
        }

        Texture2D blended = new Texture2D(under.width, under.height, TextureFormat.RGBA32, false);
        blended.SetPixels32(result);
        blended.Apply();
        return blended;
    }
}
