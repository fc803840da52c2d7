/*
 * Holds the same fields, defaults and recovery reset as GameStatus: GirlRoom at (-9, -1, 0), not
 * playing, an empty inventory and both counters at zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class Test : ScriptableObject
{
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
