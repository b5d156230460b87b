/*
 * Serializable data holder describing one level, its stage and its display values.
 */
using UnityEngine;



[System.Serializable]
public class LevelInfo {

  public int Level;

  public int Stage;

  public string Title;

  public string Thumb;

  public int Par;

  public string Hint;

}
