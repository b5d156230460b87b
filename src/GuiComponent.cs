/*
 * A base class for GUITexture widgets that picks which component handles each mouse or key event.
 * Every subscriber to an event gets the same args. SetMouseTarget or SetKeyTarget replaces
 * args.Handler when this component ranks better, so the last one left after all subscribers run
 * wins. Modal beats non-modal, and otherwise a higher or equal Z wins. Hit tests map the
 * GUITexture's pixel rect through the layer's mapping in the static _transforms, then through an
 * optional PixelTransform, and may also check texture alpha.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiComponent : MonoBehaviour , IGuiComponent {
    private bool _isModal = false;
    /// <summary>
    /// When not zero, a hit also needs the texture pixel under the pointer to have alpha at or
    /// above this value.
    /// </summary>
    public float TextureAlphaThreshold = 0f; // default doesnt check


    /// <summary>
    /// Static, so one mapping per layer is shared by every component on that layer.
    /// </summary>
    public static Dictionary<int,RectTransform> _transforms = new Dictionary<int, RectTransform>();
    
    internal RectTransform PixelTransform { get; set; }
    
    /// <summary>
    /// The layer mapping is applied before PixelTransform; reversing the order would move the hit
    /// rect.
    /// </summary>
    protected Rect TruePixelLocation {
        get { 
            Rect r = GuiUtil.GetTruePixelLocation(GetComponent<GUITexture>());
            RectTransform xormer;
            if (_transforms.TryGetValue(gameObject.layer, out xormer)) {
                r = xormer.MapAtoB(r);
            }
            if (PixelTransform != null) {
                r = PixelTransform.MapAtoB(r);
            }
            return r;
        }
    }
    
    public float Z { get { return gameObject.transform.localPosition.z; } }
    
    protected virtual bool RespondToEvents { get { return enabled && gameObject.activeInHierarchy; } }
    
    public KeyCode KeyCode;
    public string KeyChar;
    
    
    public IGuiComponent Parent { get; set; }
    public bool IsModal {
        // True if set here or on any ancestor in the Parent chain.
        get { return _isModal || Parent != null && Parent.IsModal;}
        set {
            _isModal = value;
        }
    }
    
    public void SetChildrensParent() {
        // Every IGuiComponent that GoFamily.GetScriptsInFamily returns, other than this one, gets
        // this as Parent, so its IsModal follows this component's.
        List<IGuiComponent> descendents = GoFamily.GetScriptsInFamily<IGuiComponent>(gameObject);
        IGuiComponent me = this;
        foreach (IGuiComponent descendent in descendents) {
            if (descendent != me) {
                descendent.Parent = this;
            }
        }
    }
    
    public bool IsBetterTargetThan(IGuiComponent otherComponent) {
        if (otherComponent == null) { return true;}
        bool oIsModal = otherComponent.IsModal;
        bool iAmModal = IsModal;
        if (oIsModal && !iAmModal) { return false; }    // don't replace modal with non modal
        if (!oIsModal && iAmModal) { return true; }     // late modal takes priority
        // A tie in Z returns true, so among equal Z the component checked last becomes the
        // handler.
        return (Z >= otherComponent.Z);                 // late exact Z gets to be handler
    }
    
    protected void SetKeyTarget(KeyEventArgs args) {
        if (RespondToEvents && KeyCode == args.Key && IsBetterTargetThan(args.Handler)) {
            Debug.Log((name + " probably handling key " + args.Key));
            args.Handler = this;
        }
    }
    

    protected void SetMouseTarget (MouseEventArgs args) {
        if (RespondToEvents && IsBetterTargetThan(args.Handler)) {
            // Only the component's own flag lets it take events anywhere on screen; a child that
            // is modal only through Parent still needs a hit.
            if (_isModal) {
                args.Handler = this;
            }
            else if (TruePixelLocation.Contains(args.Point) && IsTextureVisibleAt(args.Point)) {
                args.Handler = this;
            }
        }
    }
    
    protected bool IsTextureVisibleAt (Vector2 mousePoint) {
        if (TextureAlphaThreshold == 0) { return true; }
        // The rect is mapped the same way as TruePixelLocation, then into texture pixel space to
        // sample the pixel under the pointer.
        Rect r = GuiUtil.GetTruePixelLocation(GetComponent<GUITexture>(),false); // ignore pixelwidth - just get screen pix
        RectTransform xormer;
        if (_transforms.TryGetValue(gameObject.layer, out xormer)) {
            r = xormer.MapAtoB(r);
        }
        if (PixelTransform != null) {
            r = PixelTransform.MapAtoB(r);
        }
        try {
            Texture2D tex = GetComponent<GUITexture>().texture as Texture2D;
            Rect texR = new Rect(0,0,tex.width,tex.height);
            RectTransform aXormer = new RectTransform(r, texR);
            Vector2 texPoint = aXormer.MapAtoB(mousePoint);
            Color c = tex.GetPixel((int)texPoint.x,(int)texPoint.y);
            Debug.Log("Pixel is alpha " + c.a + " at " + texPoint);
            return c.a >= TextureAlphaThreshold;
        }
        catch (System.Exception e) {
            Debug.LogError(e.ToString());
            return false;
        }
    }
    
    public string Name { get { return name; } }
    
    public Vector2 MouseToScreen(Vector2 mouse) {
        RectTransform xormer;
        if (_transforms.TryGetValue(gameObject.layer, out xormer)) {
            mouse = xormer.MapBtoA(mouse);
        }
        // Divides by screen size after undoing the layer mapping, so (480, 320) on a 960 by 640
        // screen gives (0.5, 0.5).
        Vector2 ret = new Vector2(mouse.x / Screen.width, mouse.y / Screen.height);
        return ret;
    }
}
