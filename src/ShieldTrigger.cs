/*
 * Disables a shield collider so the ball can pass. This happens when the ball enters this active
 * trigger while the PassShield plugin is on, and an object can be destroyed at the same moment.
 */
using UnityEngine;

internal class ShieldTrigger : EffectorBase
{
    public Collider TheShield;
    public GameObject DestroyOnTrigger;

    // Use this for initialization
    void Start()
    {
        if (TheShield == null && transform.parent != null)
        {
            // When no shield is assigned, it falls back to the parent's collider.
            TheShield = transform.parent.GetComponent<Collider>();
        }
        if (TheShield == null)
        {
            Debug.LogError("Shield not found for ShieldTrigger (gameobject name = " + gameObject.name + ")");
        }
        if (GetComponent<Collider>() == null)
        {
            Debug.LogError("ShieldTrigger needs a collider");
        }
        else if (!GetComponent<Collider>().isTrigger)
        {
            Debug.LogError("ShieldTrigger needs a trigger collider");
        }
    }

    private void Update()
    {
        UpdateActive();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (DetectBallEnter(other) && _isActive && PluginDatas.IsActive(PluginKind.PassShield))
        {
            if (TheShield != null)
            {
                // The shield is only disabled, not removed, and nothing here turns it back on.
                TheShield.enabled = false;
            }
            if (DestroyOnTrigger != null)
            {
                Destroy(DestroyOnTrigger);
            }
        }
    }
}
