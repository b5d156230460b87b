/*
 * Shows a GUITexture panel with an optional caption held in a child GUIText object. MyInit adds
 * the texture and rebuilds the caption. It runs in Awake and again on every Update while the
 * application is not playing. Start applies colours and line spacing through SetLook. SetCaption
 * and SetLocation change the text and the placement afterwards.
 */
using UnityEngine;

//
// Support full-sized text blocks for reading.
//
public class TextBlock : MonoBehaviour
{
    public string Caption;

    public float TextOffset;
    public int TextVAdjust;

    public float LineSpacing;

    public Font Font;
    public int FontSize;

    public Color OnColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    public Color OffColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);

    public Rect Location;

    public TextAlignment TextAlignment = TextAlignment.Center;

    public Texture2D OnTexture;

    Texture2D _clearTexture;

    /// <summary>
    /// GameObject returned by GuiUtil.AddGuiText. It stays null when Caption is empty, so SetLook
    /// and SetCaption check it first.
    /// </summary>
    GameObject _goCenterText;

    /// <summary>
    /// Text material colour recorded in HandleCaption while playing and reapplied by SetLook.
    /// </summary>
    Color _colorTextEnabled;

    // Control
    public object Memo { get; set; }

    private void Awake()
    {
        MyInit();
    }

    private void MyInit()
    {
        // GUI Texture
        GuiUtil.AddGuiTexture(gameObject, Location, OnTexture);

        // Has a caption?
        HandleCaption();
    }

    public void SetLook()
    {
        // The material colour is touched only while playing, which is the same condition under
        // which _colorTextEnabled was recorded.
        if (Application.isPlaying && _goCenterText != null)
        {
            _goCenterText.GetComponent<GUIText>().material.color = _colorTextEnabled;
        }

        if (_goCenterText != null)
        {
            _goCenterText.GetComponent<GUIText>().lineSpacing = LineSpacing;
        }

        GetComponent<GUITexture>().texture = OnTexture;
        GetComponent<GUITexture>().color = OnColor;
    }

    public void SetCaption(string text)
    {
        if (_goCenterText != null)
        {
            _goCenterText.GetComponent<GUIText>().text = text;
        }
        else
        {
            Debug.LogError("No GUI text object for setting " + text);
        }
    }

    /// <summary>
    /// Name used to find an existing caption child. For example, an object named "Intro" looks for
    /// "ButtonText_Intro".
    /// </summary>
    public string GoTextName
    {
        get
        {
            return "ButtonText_" + ButtonName;
        }
    }

    public string ButtonName
    {
        get
        {
            return gameObject.name;
        }
    }

    public void HandleCaption()
    {
        // A zero x scale marks the block as unused, and that flag is passed on to
        // GuiUtil.AddGuiText.
        bool isUnused = gameObject.transform.localScale.x == 0;

        if (!string.IsNullOrEmpty(Caption))
        {
            Font myFont = Font;

            GameObject goText = null;
            // Every descendant except the caption object is destroyed immediately, so repeated
            // MyInit calls do not pile up extra children. If several descendants match, the last
            // one found is kept.
            foreach (GameObject go in GoFamily.GetDescendantsOfGameObject(gameObject))
            {
                if (go.name == GoTextName)
                {
                    goText = go;
                }
                else
                {
                    DestroyImmediate(go);
                }
            }

            if (goText == null)
            {
                goText = new GameObject(GoTextName);
                goText.AddComponent(typeof(GUIText));
            }
            goText.layer = gameObject.layer;
            if (goText.GetComponent<FontScaler>() == null)
            {
                goText.AddComponent<FontScaler>();
            }

            // Game pane location/size in screen percentages
            float yLoc = Location.yMin + Location.height / 2;
            float xLoc = Location.xMin + Location.width / 2;

            // After this reset, centred text sits at x 0, and every alignment uses only
            // textVAdjust as its vertical offset.
            xLoc = yLoc = 0;

            // Scales the adjustment against a 1024-pixel screen height. TextVAdjust 10 on a
            // 768-high screen gives 7.5.
            float textVAdjust = TextVAdjust * (Screen.height/1024F);

            if (TextAlignment == TextAlignment.Center)
            {
                _goCenterText = GuiUtil.AddGuiText(gameObject, myFont, FontSize,
                    goText, Caption, new Vector2(xLoc, yLoc+textVAdjust), TextAlignment.Center, isUnused);
            }
            else if (TextAlignment == TextAlignment.Left)
            {
                // Left-aligned text starts TextOffset inside Location's left edge, and
                // right-aligned text ends TextOffset inside its right edge.
                _goCenterText = GuiUtil.AddGuiText(gameObject, myFont, FontSize,
                    goText, Caption, new Vector2(Location.xMin+TextOffset, yLoc+textVAdjust), TextAlignment.Left, isUnused);
            }
            else if (TextAlignment == TextAlignment.Right)
            {
                _goCenterText = GuiUtil.AddGuiText(gameObject, myFont, FontSize,
                    goText, Caption, new Vector2(Location.xMax-TextOffset, yLoc+textVAdjust), TextAlignment.Right, isUnused);
            }

            if (Application.isPlaying)
            {
                _colorTextEnabled = _goCenterText.GetComponent<GUIText>().material.color;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        SetLook();
    }

    // Update is called once per frame
    void Update()
    {
        if (!Application.isPlaying)
        {
            MyInit();
        }
    }

    /// <summary>
    /// Only the texture inset moves. The caption is not placed again here.
    /// </summary>
    public void SetLocation(Rect r)
    {
        Location = r;
        gameObject.GetComponent<GUITexture>().pixelInset = Location;
    }
}
