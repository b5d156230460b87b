/*
 * Builds the stats table at start. It clones a sample row for each level and fills in the best
 * stroke-par medal, best time, best strokes and par, stacks the rows downward by YSpacing, then
 * destroys the sample.
 */
using UnityEngine;

public class StatsPage : MonoBehaviour
{
    public StatsRow SampleRow;
    public Texture2D[] Medals;
    public float YSpacing = 0.05f;

    void Start()
    {
        int levelCount = LevelsInfo.MaxLevel;
        for (int level = 1; level <= levelCount; level++)
        {
            ScoreMode parType = ScoreMode.StrokesPar;
            int medalEarned = GameStats.GetPreviousBestMedal(level, parType);
            float time = GameStats.GetLevelTimeP(FLB.Best, level);
            int strokes = GameStats.GetLevelStrokesP(FLB.Best, level);
            int par = LevelsInfo.GetPar(level);

            // Instantiate with the sample row as a base.
            GameObject go = (GameObject)Instantiate(SampleRow.gameObject);
            StatsRow item = go.GetComponent<StatsRow>();
            item.Level.text = level.ToString();
            // The medal value indexes Medals directly, so the array needs one entry for each
            // possible medal value.
            item.Medal.texture = Medals[medalEarned];
            // A stored zero means no best is recorded and is shown as "--".
            item.BestTime.text = time == 0 ? "--" : string.Format("{0:f2}", time);
            item.BestStrokes.text = strokes == 0 ? "--" : strokes.ToString();
            item.Par.text = par.ToString();
            go.transform.parent = SampleRow.transform.parent;
            Vector3 v = go.transform.localPosition;
            // The row for level 1 keeps the sample's height. With the default spacing, level 3
            // sits 2 * 0.05 = 0.1 lower.
            v.y -= (level - 1) * YSpacing;
            go.transform.localPosition = v;
        }

        // Destroy the sample.
        Destroy(SampleRow.gameObject);
    }
}
