/*
 * Kills the ball when it leaves a MustNotExit zone or enters a MustNotEnter zone. A death is
 * counted in GameStats, plays the zone's sound and spawns an optional effect where the ball was.
 * It then asks BallHit to undo the hit and to flag the last position.
 */
using UnityEngine;

public class PlayZone : MonoBehaviour
{
    public enum ZoneType
    {
        MustNotExit,
        MustNotEnter
    }

    private BallHit _ballHit;

    public ZoneType TypeOfZone = ZoneType.MustNotExit;
    public GameObject ShowOnDeath;

    private void Start()
    {
        // The scene's single BallHit is looked up once here, and DoDeath relies on it.
        _ballHit = (BallHit)FindObjectOfType(typeof (BallHit));
    }

    private void OnTriggerEnter(Collider other)
    {
        if (TypeOfZone == ZoneType.MustNotEnter)
        {
            var ball = other.gameObject.GetComponent<Ball>();
            if (ball != null)
            {
                DoDeath(ball);
            }
        }
    }

        private void OnTriggerExit(Collider other)
        {
            if (TypeOfZone == ZoneType.MustNotExit)
            {
                var ball = other.gameObject.GetComponent<Ball>();
                if (ball != null)
                {
                    DoDeath(ball);
                }
            }
        }

    private void DoDeath(Ball ball)
    {
        if (ball != null)
        {
            // While the ball stays kinematic, further zone events return here, so one death is not
            // counted twice.
            if (ball.GetComponent<Rigidbody>().isKinematic)
            {
                // Already dead
                return;
            }

            GameStats.TheGameStats.AddDeath();

            Debug.Log("Kill Zone hit -- returning to start");

            if(GetComponent<AudioSource>()!=null)
            {
                Debug.Log("Playing sound " + GetComponent<AudioSource>().clip.name);
                GetComponent<AudioSource>().Play();
            }

            if (ShowOnDeath != null)
            {
                GameObject go = Instantiate(ShowOnDeath);
                // The effect is parented to the zone but placed at the ball's world position.
                go.transform.parent = this.transform;
                go.transform.position = ball.transform.position;
            }

            _ballHit.UndoHit();


            // Tell BallHit to log a fault, since we probably fell off the screen
            BallHit.TheBallHit.LastPositionMaybeNotViable();
        }
    }

    private void Update()
    {
    }
}
