/*
 * Per-scene state asset for the aisle, made from the asset menu. recovey sets every flag back to
 * false, stage to 0 and the position to the same point the constructor sets.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AisleStatus", menuName = "AisleStatus")]
public class AisleStatus : AbstractStatus
{
    private AisleStatus()
    {
        position = new Vector3(-25.3f, -1.5f);
    }
    public override void recovey()
    {
        position = new Vector3(-25.3f, -1.5f);
        trySecondDoor = false;
        tryThreeDoor = false;
        leave = false;
        atDoor = false;
        chatWith = false;
        canEnterRoom2 = false;
        stage = 0;
    }
    public bool trySecondDoor = false;
    public bool tryThreeDoor = false;
    public bool atDoor = false;
    public bool chatWith = false;
    public bool leave = false;
    public bool canEnterRoom2 = false;
    public int stage = 0;
}
