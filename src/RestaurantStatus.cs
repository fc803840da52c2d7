/*
 * Restaurant state asset holding one finish flag. recovey clears it and returns the position to
 * (-27.64, -2).
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RestaurantStatus", menuName = "RestaurantStatus")]
public class RestaurantStatus : AbstractStatus
{
    private RestaurantStatus()
    {
        position = new Vector3(-27.64f, -2f);
    }
    public override void recovey()
    {
        position = new Vector3(-27.64f, -2f);
        finish = false;
    }
    
    public bool finish = false;
}
