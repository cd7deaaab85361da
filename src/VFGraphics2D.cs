/*
 * Groups static methods that each take a VFExternalTexture target along with colors, rectangles,
 * points, images, text or a PaintOption; PaintOption and PaintPath are nested classes with no
 * members.
 */
using UnityEngine;


public class VFGraphics2D
{
    #region entryRegion

    public class PaintOption
    {
    }

    public class PaintPath
    {
    }

    #endregion

    public static void FillColor(VFExternalTexture texture, Color color)
    {
    }

    public static void Bitblt(VFExternalTexture source, VFExternalTexture dest, Rect srcRect, Rect destRc)
    {			
    }

    /// <summary>
    /// Takes Bitblt's arguments plus a float alpha.
    /// </summary>
    public static void AlphaBlend(VFExternalTexture source, VFExternalTexture dest, Rect srcRect, Rect destRc, float alpha)
    {			
    }

    public static void DrawText(VFExternalTexture texture, string font, Rect position, PaintOption option)
    {
    }
		 
    public static void CopyImage(VFExternalTexture texture, Texture image)
    {		   		   
    }

    /// <summary>
    /// Overloaded to take either an int resource id or a string path.
    /// </summary>
    public static void LoadImage(VFExternalTexture texture, int resourceid)
    {
    }
    public static void LoadImage(VFExternalTexture texture, string path)
    {
    }

    #region PaintAction
    public static void DrawLine(VFExternalTexture texture, Vector2 start, Vector2 end, PaintOption option)
    {
    }

    public static void DrawRect(VFExternalTexture texture, Rect rc, PaintOption option)
    {
    }

    public static void DrawCircle(VFExternalTexture texture, Rect rc, PaintOption option)
    {
    }
    #endregion
}
