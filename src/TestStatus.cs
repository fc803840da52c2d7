/*
 * Test state asset. recovey sets the position to (-25.3, -1), newGame to true and open to false.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TestStatus", menuName = "TestStatus")]
public class TestStatus : AbstractStatus
{
    public override void recovey()
    {
        position = new Vector3(-25.3f, -1f);
        newGame = true;
        open = false;
    }
    public bool newGame = true;
    public bool open = false;
}
