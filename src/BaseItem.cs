/*
 * Serializable backpack item: the constructor sets clazz to the runtime type name, sprites are
 * loaded by clazz on each property read, and Used does nothing unless overridden.
 */
using System;
using UnityEngine;

// 背包物品；存档只保留name、desc、clazz（读回来都是BaseItem），所以用clazz区分物品
[Serializable]
public class BaseItem
{
    public string name;
    public string desc;
    public string clazz;

    public BaseItem()
    {
        clazz = GetType().Name;
    }

    // 图标 Resources/Item/<clazz>/icon
    public Sprite icon { get { return Resources.Load<Sprite>("Item/" + clazz + "/icon"); } }

    // 大图 Resources/Item/<clazz>/img
    public Sprite img { get { return Resources.Load<Sprite>("Item/" + clazz + "/img"); } }

    public virtual void Used()
    {
    }
}
