/*
 * Destroys this object in Awake on low-processor devices, high ones, or both, as the two flags
 * select.
 */
using UnityEngine;

public class KillOnSelectedDevices : MonoBehaviour
{
    public bool KillIfHigh = false;
    public bool KillIfLow = true;

    void Awake()
    {
        if (KillIfLow && OSUtil.IsLowProcessor) {
            Destroy(gameObject);
        }
        if (KillIfHigh && !OSUtil.IsLowProcessor) {
            Destroy(gameObject);
        }
    }
}
