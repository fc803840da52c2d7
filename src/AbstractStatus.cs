/*
 * Base for per-room saved state: a player position plus a recovey hook.
 */
using UnityEngine;

public abstract class AbstractStatus : ScriptableObject
{

    public Vector3 position;

    public abstract void recovey();
}
