/*
 * Marks a stage button with its stage number. At start it finds its Button and sets the caption to
 * that stage's title.
 */
using UnityEngine;

public class StageTag : MonoBehaviour
{
    public int Stage;
    public GUIText Caption;

    public Button Buddy { get; set; }

    private void Start()
    {
        Buddy = gameObject.GetComponentInFamily<Button>();
        Caption.text = StagesInfo.GetTitle(Stage);
    }
}
