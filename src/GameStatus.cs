/*
 * Global save state: the current scene, player position, playing flag, inventory and two counters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "GameStatus", menuName = "GameStatus")]
public class GameStatus : ScriptableObject
{
    /// <summary>
    /// Starts a fresh run in GirlRoom at (-9, -1, 0) with a new empty inventory list. Any list held
    /// elsewhere keeps the old items.
    /// </summary>
    public void recovery()
    {
        playerScene = SceneEnum.GirlRoom;
        player = new Vector3(-9f, -1f, 0f);
        playing = false;
        package = new List<BaseItem>();
        psychologicalBarrier = 0;
        score = 0;
    }
    public SceneEnum playerScene = SceneEnum.GirlRoom;
    public Vector3 player = new Vector3(-9f, -1f, 0f);
    public bool playing = false;
    public List<BaseItem> package = new List<BaseItem>();
    public int psychologicalBarrier = 0;
    public int score = 0;
}
