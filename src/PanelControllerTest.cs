/*
 * On start, registers test handlers on this panel: a click on Button_N logs a message, and
 * dragging Drag_N moves that widget to the pointer position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class PanelControllerTest : AbstractUI
{
    void Start()
    {
        AddButtonClickListener("Button_N", delegate { Debug.Log("CLICK"); });
        AddEventInterface("Drag_N", EventTriggerType.Drag, delegate (BaseEventData eventData)
        {
            // The cast assumes Drag events always carry PointerEventData.
            PointerEventData pointerEventData = (PointerEventData)eventData;
            GameObject go = UIManager.Instance.GetWidget(transform.name, "Drag_N");
            go.transform.position = pointerEventData.position;
        });
    }
}
