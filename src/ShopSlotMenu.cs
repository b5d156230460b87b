/*
 * Fills one shop slot from a PluginInfo. It shows the plugin's next level you can buy, with that
 * level's button art, title, optional description and coin cost, or a max-level label when no
 * level is left. Configure stores the info as the Memo of both buttons, so a click on either one
 * reports the same PluginInfo through PluginClickedEvent, once Start has subscribed to the
 * buttons. Clear blanks the texts and hides the plugin button.
 */
using UnityEngine;

public class ShopSlotMenu : MonoBehaviour
{
    public Button PluginButton;
    public Button PluginFrameButton;
    public GUIText TextTitle;
    public GUIText TextDescription;
    public GUIText TextCost;
    public int CoinsCost;
    public GUITexture CoinImage;
    public string MaxLevelInfo = "Max Level";

    public event PluginClickedHandler PluginClickedEvent;
    public PluginInfo Info { get; private set; }

    // Use this for initialization
    public void Start()
    {
        PluginButton.ButtonClickedEvent += OnPluginClicked;
        PluginFrameButton.ButtonClickedEvent += OnPluginClicked;
    }

    /// <summary>
    /// Both buttons send their clicks here. The Memo cast relies on Configure having run first, and
    /// nothing is raised when no handler is subscribed.
    /// </summary>
    private void OnPluginClicked(Button button, bool on)
    {
        if (PluginClickedEvent != null)
        {
            PluginClickedEvent((PluginInfo)button.Memo);
        }
    }

    public void Configure(PluginInfo info)
    {
        Debug.Log("Configuring shop slot for " + info.Kind);
        this.Info = info;
        int availLevel = PluginLookup.GetPluginAvailLevelP(info.Kind);
        // Example: with level 2 available and MaxLevel 3, nextLevel is 3 and more levels remain.
        // With level 3 available it would be 4, so it is clamped to 3 and buying is switched off.
        int nextLevel = availLevel + 1;
        bool moreLevels = true;

        if (nextLevel > info.MaxLevel)
        {
            Debug.Log("next level is " + nextLevel + " but max level is " + info.MaxLevel);
            nextLevel = info.MaxLevel;
            moreLevels = false;
        }

        Debug.Log("Next level for " + info.Kind + " is " + nextLevel);
        PluginButton.Memo = info;
        PluginFrameButton.Memo = info;
        PluginFrameButton.ButtonEnabled = true;
        // ButtonImages holds an off/on pair for each level, counted from one, so level 3 uses
        // indexes 4 and 5.
        Texture2D buttonImageOff = info.ButtonImages[nextLevel * 2 - 2];
        Texture2D buttonImageOn = info.ButtonImages[nextLevel * 2 - 1];
        PluginButton.gameObject.ExtSetActiveRecursively(true);
        PluginButton.OffTexture = buttonImageOff;
        PluginButton.OnTexture = buttonImageOn;
        PluginButton.DisabledTexture = buttonImageOff;
        PluginButton.SetLook();
        TextTitle.text = info.Title + " " + nextLevel;

        if (TextDescription != null)
        {
            TextDescription.text = info.Description;
        }

        if (moreLevels)
        {
            // Cost is indexed from zero, so level 3 costs Cost[2].
            CoinsCost = info.Cost[nextLevel - 1];
            TextCost.text = CoinsCost.ToString();
            CoinImage.gameObject.active = true;
            PluginButton.ButtonEnabled = true;
            PluginFrameButton.ButtonEnabled = true;
        }
        else
        {
            // -1 marks a slot that has nothing left to buy.
            CoinsCost = -1;
            TextCost.text = MaxLevelInfo;
            CoinImage.gameObject.active = false;
            PluginButton.ButtonEnabled = false;
            PluginFrameButton.ButtonEnabled = false;
        }
    }

    public void Clear()
    {
        PluginButton.gameObject.ExtSetActiveRecursively(false);
        PluginFrameButton.ButtonEnabled = false;
        TextTitle.text = string.Empty;

        if (TextDescription != null)
        {
            TextDescription.text = string.Empty;
        }

        TextCost.text = string.Empty;
        CoinImage.gameObject.active = false;
    }
}
