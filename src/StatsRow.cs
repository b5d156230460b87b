/*
 * Holds the text and medal fields of one stats row, which StatsPage fills in.
 */
using UnityEngine;

public class StatsRow : MonoBehaviour
{
    public GUIText Level;
    public GUITexture Medal;
    public GUIText BestTime;
    public GUIText BestStrokes;
    public GUIText Par;
}
