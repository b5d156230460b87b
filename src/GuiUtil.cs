/*
 * Builds and adjusts overlay elements that use Unity's legacy GUITexture and GUIText components,
 * with each new element made a child of a parent GameObject. Textures can be sized in screen
 * pixels through pixelInset or in screen fractions through transform scale, and
 * GetTruePixelLocation turns either form back into a screen pixel rectangle. Alpha and base colour
 * are set separately, and each setter keeps the channel it does not change. Fraction conversions
 * divide by the current Screen size, so their results depend on the resolution when they are
 * called.
 */
using System.Linq;

using UnityEngine;

class GuiUtil
{
    public GuiUtil()
    {
    }

    /// <summary>
    /// If a GUITexture is already present it is reused, so calling this twice does not add a second
    /// one. Location becomes the pixel inset around the transform's position.
    /// </summary>
    public static GameObject AddGuiTexture(GameObject gameObject, Rect Location, Texture2D texture2d)
    {

        if (gameObject.GetComponent<GUITexture>() == null)
        {
            gameObject.AddComponent(typeof(GUITexture));
        }
        gameObject.GetComponent<GUITexture>().texture = texture2d;
        gameObject.GetComponent<GUITexture>().pixelInset = Location;

        gameObject.ExtSetActiveRecursively(true);

        return gameObject;
    }

    /// <summary>
    /// Build a texture go with the given parameters in SCREEN-PIXEL SPACE .
    /// z comes from the depth ordering of the go's passed in. So childGo is
    /// on top of parentGo.
    /// </summary>
    public static GameObject CreateTextureGo(GameObject parent,
                                             string name,
                                             Rect Location,
                                             float z,
                                             Texture2D texture)
    {
        GameObject go = new GameObject(name);

        go.AddComponent(typeof(GUITexture));
        go.GetComponent<GUITexture>().texture = texture;
        go.GetComponent<GUITexture>().pixelInset = Location;

        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(0.0f, 0.0f, z);
        // Zero scale means the element's size comes only from the pixel inset.
        // GetTruePixelLocation adds scale times screen size on top of the inset width, so any
        // non-zero scale would enlarge the element.
        go.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

        return go;
    }

    /// <summary>
    /// Build a texture go with the given parameters in normalized SCREEN space (0..1)
    /// z comes from the depth ordering of the go's passed in. So childGo is
    /// on top of parentGo.
    /// 
    /// </summary>
    public static GameObject CreateTextureGo01(GameObject parent,
                                               string name,
                                               Rect Location,
                                               float z,
                                               Texture2D texture)
    {
        GameObject go = new GameObject(name);

        go.AddComponent(typeof(GUITexture));
        go.GetComponent<GUITexture>().texture = texture;
        // This zeroes the inset, so size comes only from localScale, which is the reverse of
        // CreateTextureGo.
        go.GetComponent<GUITexture>().pixelInset = new Rect(0.0f, 0.0f, 0.0f, 0.0f);

        go.transform.parent = parent.transform;

        Vector2 screenPos = Geometry.GetCenter2(Location);

        Vector2 pos01 = GetScreen01(screenPos);

        // Pixel size becomes a screen fraction: a 200 by 150 Location on an 800 by 600 screen
        // gives a scale of (0.25, 0.25).
        Vector2 scale = GetScreen01(new Vector2(Location.width, Location.height));

        Vector3 posVec3 = pos01;
        posVec3.z = z;
        // Position is set in world space after parenting, so the parent's offset does not move the
        // element. Scale is local, so a scaled parent still multiplies it.
        go.transform.position = posVec3;
        go.transform.localScale = scale;

        return go;
    }

    /// <summary>
    /// goText must already carry a GUIText, because every GetComponent result here is used without
    /// a null check.
    /// </summary>
    public static GameObject AddGuiText(GameObject gameObject,
                                        Font font,
                                        int fontSize,
                                        GameObject goText,
                                        string text,
                                        Vector2 location,
                                        TextAlignment textAlignment,
                                        bool absolute)
    {               
        goText.GetComponent<GUIText>().pixelOffset = location;
        goText.GetComponent<GUIText>().text = text;
        goText.GetComponent<GUIText>().alignment = textAlignment;

        // The anchor is made to match the alignment, so location marks the bottom right, bottom
        // centre or bottom left of the text. Any other alignment leaves the anchor unchanged.
        if (textAlignment == TextAlignment.Right)
        {
            goText.GetComponent<GUIText>().anchor = TextAnchor.LowerRight;
        }
        else if (textAlignment == TextAlignment.Center)
        {
            goText.GetComponent<GUIText>().anchor = TextAnchor.LowerCenter;
        }
        else if (textAlignment == TextAlignment.Left)
        {
            goText.GetComponent<GUIText>().anchor = TextAnchor.LowerLeft;
        }

        goText.GetComponent<GUIText>().font = font;
        goText.GetComponent<GUIText>().fontSize = fontSize;
        goText.GetComponent<GUIText>().fontStyle = FontStyle.Normal;
        goText.GetComponent<GUIText>().material = null;

        goText.transform.parent = gameObject.transform;

        // Placing the text one unit above the parent's z puts it after the parent in depth order,
        // so it is drawn over the parent's texture.
        goText.transform.localPosition = new Vector3(0.0f, 0.0f, 1.0f);

        return goText;
    }

    public static void SetAlpha(GameObject goTexture, float a)
    {
        // A null GameObject only logs a warning. A GameObject with no GUITexture still reaches the
        // overload below, which reads its colour.
        if (goTexture == null)
        {
            Debug.LogWarning("Null go texture");
            return;
        }

        SetAlpha(goTexture.GetComponent<GUITexture>(), a);
    }

    public static void SetAlpha(GUITexture guiTexture, float a)
    {
        // Color is a struct, so it is copied, changed and written back as a whole.
        Color color = guiTexture.color;
        color.a = a;
        guiTexture.color = color;
    }

    public static void SetAlpha(Material material, float a)
    {
        Color color = material.color;
        color.a = a;
        material.color = color;
    }

    public static void SetFontColor(GUIText text, Color color)
    {
        // Copying the material first means the new colour reaches only this text, not other texts
        // that share the original material.
        text.material = new Material(text.material);
        text.material.color = color;
    }

    public static void SetBaseColor(GameObject goTexture, Color color)
    {
        if (goTexture == null)
        {
            Debug.LogWarning("Null go texture");
            return;
        }

        SetBaseColor(goTexture.GetComponent<GUITexture>(), color);
    }

    public static void SetBaseColor(GUITexture guiTexture, Color color)
    {
        // The current alpha is kept, so SetBaseColor does not undo an earlier SetAlpha call.
        color.a = guiTexture.color.a;
        guiTexture.color = color;
    }

    public static Vector2 GetScreen01(Vector2 pixel)
    {
        // For example, 400 px on an 800 px wide screen gives 0.5. A zero-sized screen would divide
        // by zero.
        return new Vector2(pixel.x / Screen.width,
                           pixel.y / Screen.height);
    }

    public static Rect GetScreen01(Rect pixelRect)
    {
        float width = Screen.width;
        float height = Screen.height;

        return new Rect(pixelRect.xMin / width,
                        pixelRect.yMin / height,
                        pixelRect.width / width,
                        pixelRect.height / height);
    }

    /// <summary>
    /// Returns a non-negative x,y,w,h return rect always centered
    /// at the same x,y,
    /// </summary>
    public static Rect GetNormalized(Rect r)
    {
        // Each negative extent is flipped so the rectangle covers the same area. For x=10 and
        // w=-4, the result is x=6 and w=4.
        float yMin = r.yMin;
        float xMin = r.xMin;
        float width = r.width;
        float height = r.height;

        if (width < 0.0f)
        {
            xMin += width;
            width = -width;
        }

        if (height < 0.0f)
        {
            yMin += height;
            height = -height;
        }

        return new Rect(xMin,
                        yMin,
                        width,
                        height);
    }

    public static Rect GetTruePixelLocation(GUITexture guiTexture)
    {
        // Uses the normalised, non-negative form by default.
        return GetTruePixelLocation(guiTexture, true);
    }

    public static Rect GetTruePixelLocation(GUITexture guiTexture, bool normalizeRect)
    {
        Rect pixelInset = guiTexture.pixelInset;
        Vector2 pos01 = guiTexture.transform.position;

        Vector2 scale = GoFamily.GetRootScale(guiTexture.gameObject);

        // Worked case: position (0.5, 0.5) on 800 by 600, root scale 0, inset (-20, -10, 40, 20).
        // Position is (400, 300) + (20, 10) + (-20, -10), which is (400, 300). The size is 40 by
        // 20, so the corner is (380, 290).
        Vector2 position = new Vector2(Screen.width * pos01.x, Screen.height * pos01.y);
        position += new Vector2(pixelInset.width / 2, pixelInset.height / 2);
        position += new Vector2(pixelInset.xMin, pixelInset.yMin);

        // The size adds the fraction scale taken as pixels to the inset size, which covers both
        // the pixel-based and the fraction-based creation methods above.
        float width = scale.x * Screen.width + pixelInset.width;
        float height = scale.y * Screen.height + pixelInset.height;

        Vector2 pos = position - new Vector2(width, height) / 2.0f;

        Rect r = new Rect(pos.x, pos.y, width, height);

        if (normalizeRect)
        {
            r = GetNormalized(r);
        }

        return r;
    }
}
