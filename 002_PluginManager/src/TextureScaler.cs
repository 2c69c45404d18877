using UnityEngine;

/// <summary>
/// Scales a texture in place to the given size.
/// </summary>
public static class TextureScaler
{
    public static void scale(Texture2D tex, int width, int height, FilterMode mode = FilterMode.Bilinear)
    {
        tex.filterMode = mode;
        tex.Resize(width, height);
        tex.Apply();
    }
}
