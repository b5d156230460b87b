/*
 * Inspector values that Start copies into the level stats and dialog flags when debugging.
 */
using UnityEngine;

public class WinScreenDebug : MonoBehaviour
{
	public bool DoHintDlg;
	public bool DoPluginBuyableDlg;
	public bool DoTessDlg;
	public int Points = 2100;
	public float Time = 13.3333f;
	public int Strokes = 1;
	public int Par = 3;
}
