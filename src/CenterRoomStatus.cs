/*
 * Center room state that records distinct info strings and marks collected once nine have been
 * gathered. recovey empties the list and resets checkBed.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "CenterRoomStatus", menuName = "CenterRoomStatus")]
public class CenterRoomStatus : AbstractStatus
{
    private CenterRoomStatus()
    {
        position = new Vector3(0f, -1f, 0f);
    }

    public void collectInfo(string info)
    {
        if (!hasInfo(info))
        {
            infos.Add(info);
        }
        // Duplicates are never added, so gathering the same string twice still counts once. The
        // ninth distinct string sets collected.
        if (infos.Count == 9)
        {
            collected = true;
        }
    }

    public bool hasInfo(string info)
    {
        for(int i=0;i<infos.Count;i++)
        {
            if(infos[i].Equals(info))
            {
                return true;
            }
        }
        return false;
    }

    public override void recovey()
    {
        position = new Vector3(0f, -1f, 0f);
        collected = false;
        infos.Clear();
        checkBed = 0;
    }
    public List<string> infos;
    public bool collected = false;
    public int checkBed = 0;
}
