/*
 * Base for UI panels. On Awake it adds a UIBehavior to every object in its hierarchy whose name
 * ends in "_N", this object included, and each UIBehavior registers itself with UIManager under
 * this panel's name. The public helpers then fetch a widget by that panel name plus the widget's
 * name and pass listener setup on to the widget's UIBehavior.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class AbstractUI : MonoBehaviour
{
    private void Awake()
    {
        var items = GetComponentsInChildren<Transform>();
        foreach (var item in items)
        {
            if (item.name.EndsWith("_N"))
            {
                item.gameObject.AddComponent<UIBehavior>();
            }
        }
    }

    #region GetWidget(string UIManager里的代号)
    public GameObject GetWidget(string widgetName)
    {
        return UIManager.Instance.GetWidget(transform.name, widgetName);
    }
    #endregion

    #region GetUIBehavior 获取脚本
    public UIBehavior GetUIBehavior(string widgetName)
    {
        GameObject obj = GetWidget(widgetName);
        return obj.GetComponent<UIBehavior>();
    }
    #endregion

    #region AddButtonClickListener 给按钮添加点击事件
    public void AddButtonClickListener(string widgetName, UnityAction action)
    {
        UIBehavior behavior = GetUIBehavior(widgetName);
        behavior.AddButtonClickListener(action);
    }
    #endregion

    #region 添加鼠标监听事件 PointerDown PointerEnter PointerExit
    public void AddEventInterface(string widgetName, EventTriggerType type, UnityAction<BaseEventData> action)
    {
        UIBehavior behavior = GetUIBehavior(widgetName);
        behavior.AddEventInterface(type, action);
    }
    #endregion

    public void hide()
    {
        // Deactivates the panel's Root_N child rather than this object; UIManager.LoadUI
        // reactivates that same widget when the panel is loaded again.
        UIManager.Instance.GetWidget(transform.name, "Root_N").SetActive(false);
    }
}
