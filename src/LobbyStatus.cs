/*
 * Lobby state asset. recovey sets the position to (-27.64, -2.5), chat to true and stage to 0.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LobbyStatus", menuName = "LobbyStatus")]
public class LobbyStatus : AbstractStatus
{
    public override void recovey()
    {
        position = new Vector3(-27.64f, -2.5f);
        chat = true;
        stage = 0;
    }
    public bool chat = true;
    public int stage = 0;
}
