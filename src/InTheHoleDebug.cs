/*
 * Copies the inspector DoTessWin flag into a static that InTheHole reads.
 */
using UnityEngine;

public class InTheHoleDebug : MonoBehaviour
{
    public static bool DoTessWinS;
    public bool DoTessWin;

    void Awake()
    {
        DoTessWinS = DoTessWin;
    }
}
