/*
 * Runs the ending of a hole once the ball enters this trigger. It stops the clock, saves the hole
 * points, snaps and freezes the ball just below the trigger, and starts a sequence chosen by
 * WinStyle. The Normal, Explosion and EndGame styles, and Tork after it records that bot, lower
 * the tee tube, start the ball's bot unfolding, and raise tube and ball 30 units. They then end
 * the level as won or load a comic. The Tess style flies the camera to fixed transforms, zooms,
 * fades to a texture, records the unlock and loads the comic.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Selects which branch of the switch in OnTriggerEnter runs; Tork marks its bot as owned and then
/// takes the EndGame branch.
/// </summary>
public enum WinStyle
{
    Normal,
    Explosion,
    Tess,
    Tork,
    EndGame,
}

public class InTheHole : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static InTheHole TheHole;
    /// <summary>
    /// Becomes true when the ball is accepted into the hole and is not reset anywhere here.
    /// </summary>
    public bool IsInTheHole { get; private set; }

    public GameObject NormalHoleEffects;
    /// <summary>
    /// Inactive from Awake on; StartMadeItEffects turns it on only for a hole in one, after
    /// WaitForBallAnim seconds.
    /// </summary>
    public GameObject MadeItEffects;
    /// <summary>
    /// TubeDescends moves its local y down to yEnd, then TubeAscends moves it 30 units up in world
    /// space.
    /// </summary>
    public GameObject TeeTube;
    public WinStyle WinStyle;
    /// <summary>
    /// Comic scene loaded after a special win; when null or empty, DoNormalWin ends the level as
    /// won instead.
    /// </summary>
    public string SpecialWinComics;
    /// <summary>
    /// The Tess camera moves to SpecialCameraLookFrom while turning to face SpecialCameraLookAt.
    /// </summary>
    public Transform SpecialCameraLookAt;
    public Transform SpecialCameraLookFrom;
    public Texture2D SpecialFadeOutTexture;
    /// <summary>
    /// Seconds the tube takes to descend, and also the delay before the hole-in-one effects appear.
    /// </summary>
    public float WaitForBallAnim = 1.5f;
    public float TubeAscentWait = 1f;
    public float TubeAscentTime = 3.0f;
    public float TubeAscentAcceleration = 10f;
    /// <summary>
    /// Local y of the tube when the descent ends.
    /// </summary>
    public float yEnd = -0.2f;
    /// <summary>
    /// Tess timeline: wait PanWait, pan for PanTime, then zoom for ZoomTime; with the defaults the
    /// pan runs from 2 to 7 s and the zoom from 7 to 9 s.
    /// </summary>
    public float SpecialCameraPanWait = 2f;
    public float SpecialCameraPanTime = 5f;
    public float SpecialCameraZoomTime = 2f;
    public float SpecialCameraZoomEndFov = 10f;
    public float SpecialFadeOutTime = 2f;

    void Awake()
    {
        TheHole = this; // won't work if more than one of these at once
        MadeItEffects.active = false;
        
        // destroy winbot camera lock if the bot is already owned
        if (GameStats.GetHasBotIdP(BotId.Tess) && !InTheHoleDebug.DoTessWinS && SpecialCameraLookAt != null)
        {
        	Destroy (SpecialCameraLookAt.gameObject);
			SpecialCameraLookAt = null;
		}
    }

    void TriggerExplosion()
    {
        //Tigger explosion in Camera object
        GameObject cameraGO = (MainCam.Camera).gameObject;
        CameraShake camShake = cameraGO.GetComponent<CameraShake>();
        StartCoroutine(camShake.explode());
    }

    private void OnTriggerEnter(Collider col)
    {
        // Only objects carrying a Ball component count; when the tutorial rejects the BallInHole
        // transition, nothing changes.
        if (col.gameObject.GetComponent<Ball>() == null)
            return;
        if (!Tutorial.Transition(GameEvent.BallInHole))
        {
            return;
        }
        Tutorial.MarkAsDone();

        // stopwatch
        GameStats.TheGameStats.StopClock();

        // some level info is saved by the game as the scene starts switching out
        GameStats.TheGameStats.AddHolePoints();
        // Stats are written before any ending sequence starts, so they are saved before the scene
        // begins to change.
        GameStats.TheGameStats.Write();

        // The level is over... get to its postlude
        WinScreen.FinishedLevelS = true;
        IsInTheHole = true;
        Destroy(NormalHoleEffects);

        CameraBallFollow.TheCameraBallFollow.AllowBallHide = true;
    	// Facing is set to point from the camera to the ball and then locked, so it stays fixed
    	// through the sequence.
    	Ball.TheBall.Facing = (Ball.TheBall.transform.position - CameraBallFollow.TheCameraBallFollow.transform.position).normalized;
        Ball.TheBall.FacingLocked = true;

        // make it effects if hole in one
        if (GameStats.TheGameStats.Strokes == 1)
        {
            StartCoroutine(StartMadeItEffects(WaitForBallAnim));
        }

        // The freeze runs now and again one frame later, which reapplies the snapped position and
        // zero velocity if anything moved the ball in between.
        FreezeBall();
        StartCoroutine(FreezeBallAfterOneFrame());
        // From here the camera follows the hole's parent rather than the ball.
        CameraBallFollow.TheCameraBallFollow.Target = transform.parent;

        switch (this.WinStyle)
        {
            case WinStyle.Normal:
                StartCoroutine(DoNormalWin(SpecialWinComics));
                break;

            case WinStyle.Explosion:
                StartCoroutine(DoNormalWin(SpecialWinComics));
                TriggerExplosion();
                break;

            case WinStyle.EndGame:
                StartCoroutine(DoNormalWin(SpecialWinComics));
                break;

            case WinStyle.Tess:
                // The Tess sequence plays only when Tess is not yet owned, or when the debug flag
                // forces it; otherwise a normal win with no comic runs.
                if (!GameStats.GetHasBotIdP(BotId.Tess) || InTheHoleDebug.DoTessWinS)
                {
                    GameStats.SetHasBotIdP(BotId.Tess, true);
                    StartCoroutine(DoTessWin());
                }
            	else
            	{
            		StartCoroutine(DoNormalWin(null));
            	}
                break;

            case WinStyle.Tork:
                if (!GameStats.GetHasBotIdP(BotId.Tork))
                {
                    GameStats.SetHasBotIdP(BotId.Tork, true);
                }
            	// After recording Tork as owned, the EndGame ending plays.
            	goto case WinStyle.EndGame;
        }
    }

    private IEnumerator StartMadeItEffects(float delay)
    {
        yield return new WaitForSeconds(delay);
        MadeItEffects.active = true;
    }

    /// <summary>
    /// Plays this object's audio, waits for the descent, starts the bot unfolding, and waits for
    /// the rise. It then ends the level as won, or sets PostScene as the scene that follows the
    /// comic and loads the comic.
    /// </summary>
    private IEnumerator DoNormalWin(string specialWinComics)
    {
        GetComponent<AudioSource>().Play();
        Ball theBall = Ball.TheBall;
        // Tween theBall down in the tentacles
        yield return StartCoroutine(TubeDescends(WaitForBallAnim));

        BotFold botFold = GoFamily.GetScriptInFamily<BotFold>(theBall.gameObject);
        botFold.StartUnfolding();

        // Pop the tube up like a wacky beast
        yield return StartCoroutine(TubeAscends(TubeAscentTime));
        if (string.IsNullOrEmpty(specialWinComics))
        {
            GameStateController.DoEndLevel(LevelEndState.Won);
        }
        else
        {
            WinScreen.FinishedLevelS = true;
            GameStateController.PostComicLevelP = "PostScene";
            GameStateController.LoadComicScene(SpecialWinComics);
        }
    }

    /// <summary>
    /// Eases the tube's local y from its current value to yEnd. The loop body always runs at least
    /// once, and clamping makes the last frame land exactly on yEnd. For example, starting at time
    /// 10 with 1.5 s, the end is 11.5; a frame at 11.6 clamps t to 1, places the tube at yEnd, and
    /// the loop exits.
    /// </summary>
    IEnumerator TubeDescends(float seconds)
    {
        Vector3 startPos = TeeTube.transform.localPosition;
        float descentStart = Time.time;
        float descentEnd = Time.time + seconds;
        float yStart = startPos.y;
        float time;
        do {
            time = Time.time;
            float t = Geometry.GetLerp(descentStart, descentEnd, time);
            t = Mathf.Clamp01(t);
            t = Geometry.GetLerpCos(t);
            Vector3 curPos = startPos; // important to keep other coordinates the same
            curPos.y = Geometry.DoLerp(yStart, yEnd, t);
            TeeTube.transform.localPosition = curPos;
            yield return null;
        } while (time < descentEnd);
    }

    /// <summary>
    /// Unparents the ball mesh so it can rise on its own, then moves mesh and tube up 30 units in a
    /// straight line. Each frame adds deltaTime / TubeAscentTime to t, so 3 s at 60 fps takes about
    /// 180 frames. The loop's last frame has t just under 1, so the final lines snap both objects
    /// to the full offset.
    /// </summary>
    IEnumerator TubeAscends(float seconds)
    {
        Ball theBall = Ball.TheBall;
        Ball.TheBall.BallMesh.transform.parent = null;
        Vector3 down = theBall.transform.position;
        Vector3 delta = Vector3.up * 30f;
        Vector3 tubeStart = TeeTube.transform.position;
        float t = 0;
        while (t < 1)
        {
            theBall.BallMesh.transform.position = down + delta * t;
            TeeTube.transform.position = tubeStart + delta * t;

            t += Time.deltaTime / TubeAscentTime;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        theBall.BallMesh.transform.position = down + delta;
        TeeTube.transform.position = tubeStart + delta;
    }
    
    /// <summary>
    /// Flags the new Tess and fixes every phase time from now. It waits out the pan delay, stops
    /// camera following, and eases the camera's position and rotation to the look-from pose. It
    /// then eases the field of view to SpecialCameraZoomEndFov and finishes with finishSpecial.
    /// </summary>
    private IEnumerator DoTessWin()
    {
		GameStats.JustGotTessP = true;
		
		float startTime = Time.time;
        float startPanTime = startTime + SpecialCameraPanWait;
        float endPanTime = startPanTime + SpecialCameraPanTime;
        float startZoomTime = endPanTime;
        float endZoomTime = startZoomTime + SpecialCameraZoomTime;
        float startFadeTime = endZoomTime;
        float endFadeTime = startFadeTime + SpecialFadeOutTime;
		var camera = CameraBallFollow.TheCameraBallFollow.gameObject;
        // The final rotation is worked out once from the two marker transforms at the start of the
        // sequence.
        Vector3 finalLookVector = SpecialCameraLookAt.position - SpecialCameraLookFrom.position;
        Quaternion cameraEndRotation = Quaternion.LookRotation(finalLookVector);
        while (Time.time < startPanTime)
        {
            yield return null;
        }
        CameraBallFollow.TheCameraBallFollow.StopFollowing();
        // The starting pose is read only after following stops, so the pan begins from where the
        // camera really is.
        var cameraStartPosition = camera.transform.position;
        var cameraStartRotation = camera.transform.rotation;
        while (true)
        {
            float t = Mathf.InverseLerp(startPanTime, endPanTime, Time.time);
            t = Mathf.Clamp01(t);
            t = Geometry.GetLerpCos(t);
            camera.transform.position = Vector3.Lerp(cameraStartPosition, SpecialCameraLookFrom.position, t);
            camera.transform.rotation = Quaternion.Slerp(cameraStartRotation, cameraEndRotation, t);
            yield return null;
            // The break comes after the yield, so the frame with t at 1 shows the final pose
            // before the zoom starts.
            if (t >= 1f) break;
        }
		print ("+++++++HERES WHERE YOU TRIGGER UI CREDIT");

        float startFov = camera.GetComponent<Camera>().fieldOfView;
        while (true)
        {
            float t = Mathf.InverseLerp(startZoomTime, endZoomTime, Time.time);
            t = Mathf.Clamp01(t);
            t = Geometry.GetLerpCos(t);
            camera.GetComponent<Camera>().fieldOfView = Mathf.Lerp(startFov, SpecialCameraZoomEndFov, t);
            yield return null;
            if (t >= 1f) break;
        }
		yield return StartCoroutine (finishSpecial ());
        yield return null;
	}
	
	/// <summary>
	/// Adds a GUITexture at the viewport centre (0.5, 0.5) with a large z and fades its alpha from
	/// 0 to 1 over SpecialFadeOutTime. It then records the Tess unlock and loads the comic, with
	/// PostScene to follow it.
	/// </summary>
	public IEnumerator finishSpecial ()
	{
		float startTime = Time.time;
        float startFadeTime = startTime;
        float endFadeTime = startFadeTime + SpecialFadeOutTime;

        GameObject texGo = new GameObject();
        var tex = texGo.AddComponent<GUITexture>();
        tex.transform.position = new Vector3(.5f, .5f, 1000f);
        tex.texture = SpecialFadeOutTexture;
        // Starts fully transparent; only the alpha changes during the fade.
        tex.color = new Color(0.5f, 0.5f, 0.5f, 0f);

        while (true)
        {
            float t = Mathf.InverseLerp(startFadeTime, endFadeTime, Time.time);
            t = Mathf.Clamp01(t);
            tex.color = new Color(0.5f, 0.5f, 0.5f, t);
            yield return null;
            if (t >= 1f) break;
        }

        Achievements.TheAchievements.RecordUnlockBot(BotId.Tess);
		
        // Load the tess comic
        GameStateController.PostComicLevelP = "PostScene";
        GameStateController.LoadComicScene(SpecialWinComics);
	}
	
	/// <summary>
	/// Runs the same fade as finishSpecial, then opens the ChooseBot GUI level instead of a comic.
	/// </summary>
	public IEnumerator finishSpecialBot ()
	{
		float startTime = Time.time;
        float startFadeTime = startTime;
        float endFadeTime = startFadeTime + SpecialFadeOutTime;

        GameObject texGo = new GameObject();
        var tex = texGo.AddComponent<GUITexture>();
        tex.transform.position = new Vector3(.5f, .5f, 1000f);
        tex.texture = SpecialFadeOutTexture;
        tex.color = new Color(0.5f, 0.5f, 0.5f, 0f);

        while (true)
        {
            float t = Mathf.InverseLerp(startFadeTime, endFadeTime, Time.time);
            t = Mathf.Clamp01(t);
            tex.color = new Color(0.5f, 0.5f, 0.5f, t);
            yield return null;
            if (t >= 1f) break;
        }

        // Load the level select screen to get a new bot
        GameStateController.LoadGuiLevel("ChooseBot");
	}

    IEnumerator FreezeBallAfterOneFrame()
    {
        yield return null;
        FreezeBall();
    }

    /// <summary>
    /// Clears velocity and makes the rigidbody kinematic only if it is not already kinematic. On
    /// every call it sets the ball upright and 1.2 units below this trigger.
    /// </summary>
    void FreezeBall()
    {
        Ball theBall = Ball.TheBall;
        if (!theBall.GetComponent<Rigidbody>().isKinematic)
        {
            theBall.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            theBall.GetComponent<Rigidbody>().velocity = Vector3.zero;
            theBall.GetComponent<Rigidbody>().isKinematic = true;
        }
        theBall.transform.rotation = Quaternion.identity;
        theBall.transform.position = transform.position + Vector3.down * 1.2f;
        Debug.LogWarning("Ball FROZEN eulers: " + theBall.transform.rotation.eulerAngles);
    }
}
