/*
 * Beach scene state asset. recovey sets chat back to true, finish to false and the position to
 * (-27.64, -2.5).
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BeachStatus", menuName = "BeachStatus")]
public class BeachStatus : AbstractStatus
{
    private BeachStatus()
    {
        position = new Vector3(-27.64f, -2f);
    }
    public override void recovey()
    {
        position = new Vector3(-27.64f, -2.5f);
        chat = true;
        finish = false;
    }
    public bool chat = true;
    public bool finish = false;
}
