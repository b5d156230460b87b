/// <summary>
/// Static flags and a scene name kept as global transition state.
/// </summary>
public class LevelTransition {
	public static bool ReturnToLevel = false;
	public static bool ComicLoad = false;
	public static string NextLevel = "Comic_2";
}
