/*
 * Boy room state asset holding the scene's progress flags and the askFail counter. recovey
 * restores all of them, with sleeping back to true and askFail to 0, and returns the position to
 * (-7.4, -1).
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "BoyRoomStatus", menuName = "BoyRoomStatus")]
public class BoyRoomStatus : AbstractStatus
{
    private BoyRoomStatus()
    {
        position = new Vector3(-7.4f, -1f);
    }
    public override void recovey()
    {
        position = new Vector3(-7.4f, -1f);
        sleeping = true;
        finish = false;
        medicine = false;
        strangeSound = false;
        closedBathroom = false;
        askFail = 0;
        chat1ok = false;
        chat2ok = false;
    }
    public bool sleeping = true;
    public bool medicine = false;
    public bool strangeSound = false;
    public bool closedBathroom = false;
    public bool finish = false;
    public bool chat1ok = false;
    public bool chat2ok = false;
    public int askFail = 0;
}
