/*
 * Decides whether a collider counts as visible: anything tagged CameraWall always does; otherwise
 * it must be a non-trigger on an active object with an enabled Renderer.
 */
using UnityEngine;

public static class CamUtil
{
    public static bool IsVisible(Collider collider)
    {
        GameObject go = collider.gameObject;
        if (go.tag == "CameraWall") {
            return true;
        }
        if (collider.isTrigger) { return false; }
        if (!go.active) { return false; }
        if (go.GetComponent<Renderer>() == null) { return false; }
        if (!go.GetComponent<Renderer>().enabled) { return false; }
        return true;
    }
}
