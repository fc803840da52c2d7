/*
 * Backpack item with a fixed name and description; Used stays empty.
 */
using System;

[Serializable]
public class UnknownMedicine : BaseItem
{
    public UnknownMedicine()
    {
        name = "不明药物";
        desc = "在弗莱斯特房间里找到的药瓶，标签被撕掉了。";
    }
}
