/*
 * Plays the attached AudioSource whenever something enters its trigger or hits its collider.
 */
using UnityEngine;

public class PlaySoundOnCollide : MonoBehaviour
{
    void OnTriggerEnter()
    {
        GetComponent<AudioSource>().Play();
        
    }
    void OnCollisionEnter()
    {
        GetComponent<AudioSource>().Play();
        
    }

    private void Update()
    {
    }
}
