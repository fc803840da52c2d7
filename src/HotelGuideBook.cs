/*
 * Backpack item with a fixed name and description; Used stays empty.
 */
using System;

[Serializable]
public class HotelGuideBook : BaseItem
{
    public HotelGuideBook()
    {
        name = "酒店指南";
        desc = "放在房间桌上的酒店指南，写着各楼层的设施与用餐时间。";
    }
}
