/*
 * Lists the game's scenes, and each member carries a Description attribute with a display label
 * that can differ from the member name.
 */
using UnityEngine;

using System.ComponentModel;

/// <summary>
/// 定义场景枚举，枚举名字与场景名一致
/// </summary>
public enum SceneEnum
{
    [Description("Main")]
    Main,

    [Description("标题页")]
    Title,
    
    [Description("女主房间")]
    GirlRoom,
    
    [Description("男主房间")]
    BoyRoom,
    
    [Description("酒店走廊")]
    Aisle,
    
    [Description("酒店大堂")]
    Lobby,
    
    [Description("餐厅")]
    Restaurant,
    
    [Description("沙滩")]
    Beach,

    [Description("test")]
    Test,

    [Description("中间房间")]
    CenterRoom,

    [Description("无")]
    None,
}
