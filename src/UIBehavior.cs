/*
 * Per-widget helper that AbstractUI attaches to "_N" objects. On Awake it records the starting
 * local y and registers the object with UIManager under its enclosing AbstractUI's name and its
 * own name; it then offers listener wiring and a show toggle.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class UIBehavior : MonoBehaviour
{
    private float defaultY;

    #region Awake 初始化
    private void Awake()
    {
        defaultY = this.transform.localPosition.y;
        UIManager.Instance.RegistGameObject(GetComponentInParent<AbstractUI>().name, transform.name, transform.gameObject);
    }
    #endregion

    #region AddButtonClickListener 添加Button等组件事件
    public void AddButtonClickListener(UnityAction action)
    {
        Button btn = GetComponent<Button>();
        if(btn != null)
        {
            btn.onClick.AddListener(action);
        }
        
    }
    #endregion

    #region AddEventInterface 添加EventTrigger事件
    public void AddEventInterface(EventTriggerType type, UnityAction<BaseEventData> action)
    {
        EventTrigger trigger = gameObject.GetComponent<EventTrigger>();
        // The EventTrigger is reused, and each call appends a new entry, so repeated calls for the
        // same type stack their listeners.
        if (trigger == null)
        {
            trigger = gameObject.AddComponent<EventTrigger>();
        }
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback = new EventTrigger.TriggerEvent();
        entry.callback.AddListener(action);
        trigger.triggers.Add(entry);
    }
    #endregion

    #region OnDestroy 从UIManager的UI字典中销毁绑定的gameObject
    private void OnDestroy()
    {
        UIManager.Instance.UnRegistGameObject(transform.name);
    }
    #endregion

    #region show 显示
    public void show(bool show)
    {
        if (show)
        {
            transform.localPosition = new Vector2(transform.localPosition.x, defaultY);
        }
        else
        {
            // Hiding shifts the widget 3000 units below its recorded y instead of deactivating it,
            // so it stays active and registered.
            transform.localPosition = new Vector2(transform.localPosition.x, defaultY - 3000);
        }
    }
    #endregion
}
