/*
 * Base for components that take a write-only Blocking flag.
 */
using UnityEngine;

public abstract class BlockCamera : MonoBehaviour 
{
    public abstract bool Blocking
    {
        set;
    }
}
