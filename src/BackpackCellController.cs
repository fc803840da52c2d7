/*
 * Shows one inventory item as a clickable cell. Start fills in its icon and name and wires the
 * click, hover and exit handlers, and a click opens a confirm dialog whose answer decides whether
 * the item is used. SetFocus updates the cell colour and the shared backpack picture and
 * description. item must be set before Start, and SetFocus needs Start to have run first.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BackpackCellController : AbstractUI
{
    public BaseItem item;
    Color yellow = new Color(1f, 0.90588236f, 0.28627452f);
    Color red = new Color(1f, 0.5137255f, 0.2901961f);
    private GameObject img;
    private GameObject infoBg;
    private GameObject info;

    private bool focus = false;
    private bool canChangeFocus = true;

    public UnityAction<BaseItem> ok;
    public UnityAction<BaseItem> cancle;
    public UnityAction afterInit;
    public UnityAction hover;
    public UnityAction leave;
    void Start()
    {
        img = UIManager.Instance.GetWidget("Backpack", "Image_N");
        info = UIManager.Instance.GetWidget("Backpack", "Info_N");
        infoBg = UIManager.Instance.GetWidget("Backpack", "InfoBg_N");

        gameObject.transform.Find("Icon_N").GetComponent<Image>().sprite = item.icon;
        gameObject.transform.Find("Text_N").GetComponent<Text>().text = item.name;

        AddButtonClickListener(transform.name, () =>
        {
            SetFocus(true);
            // Locks focus while the dialog is open, so SetFocus calls made in the meantime leave
            // this cell highlighted.
            canChangeFocus = false;
            GameObject alert = UIManager.Instance.LoadUI("UI/Alert/Alert", "Alert");
            var ctrl = alert.AddComponent<AlertController>();
            ctrl.tip = "确认使用" + item.name + "?";
            ctrl.ok = () =>
             {
                 item.Used();
                 if (ok != null)
                 {
                     ok(item);
                 }
                 else
                 {
                     UIManager.Instance.DestoryUI("Alert");
                 }
                 // Unlocking must come before SetFocus(false), which does nothing while the lock
                 // is set.
                 canChangeFocus = true;
                 SetFocus(false);
             };
            ctrl.cancle = () =>
             {
                 if (cancle != null)
                 {
                     cancle(item);
                 }
                 else
                 {
                     UIManager.Instance.DestoryUI("Alert");
                 }
                 // Unlocks only when the cell still holds focus, which it does after the
                 // SetFocus(true) above. The highlight stays on.
                 canChangeFocus = focus;
             };
        });

        AddEventInterface(transform.name, EventTriggerType.PointerEnter, (BaseEventData eventData) =>
        {
            hover();
        });
        AddEventInterface(transform.name, EventTriggerType.PointerExit, (BaseEventData eventData) =>
        {
            leave();
        });

        if(afterInit!=null)
        {
            afterInit();
        }
    }

    public void SetFocus(bool focus)
    {
        // Acts only when unlocked and the value changes, so repeated calls do not reload the
        // shared picture and text.
        if (canChangeFocus && this.focus != focus)
        {
            this.focus = focus;
            gameObject.GetComponent<Image>().color = focus ? red : yellow;
            infoBg.GetComponent<UIBehavior>().show(focus);
            img.GetComponent<UIBehavior>().show(focus);
            // The picture and description are set on unfocus as well, while their panels are
            // hidden.
            img.GetComponent<Image>().sprite = item.img;
            info.GetComponent<Text>().text = item.desc;
        }
    }

    public bool GetFocus()
    {
        return focus;
    }
    
}
