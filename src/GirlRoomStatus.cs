/*
 * Girl room state asset. recovey returns the position to the origin at height -1, sets newGame
 * back to true and turns both other flags off.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GirlRoomStatus", menuName = "GirlRoomStatus")]
public class GirlRoomStatus : AbstractStatus
{
    private GirlRoomStatus()
    {
        position = new Vector3(0f, -1f, 0f);
    }
    public override void recovey()
    {
        position = new Vector3(0f, -1f, 0f);
        newGame = true;
        pickGuide = false;
        openCurtain = false;
    }
    public bool newGame = true;
    public bool pickGuide = false;
    public bool openCurtain = false;
}
