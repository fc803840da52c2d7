/*
 * Builds a vertical menu from infos, one Cell prefab instance per entry, and lets the player pick
 * one by mouse or keyboard. Hovering and the Up/Down keys share the select index and the same two
 * sprites. Choosing an entry, by click or by Enter/Z invoking that cell's button, runs its action
 * and destroys the InfoList UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InfoListController : AbstractUI
{
	public static InfoListController INSTANCE;
	private GameObject cell;
	/// <summary>
	/// Keyboard-highlighted index; -1 means none, and Up or Down from -1 both land on 0.
	/// </summary>
	private int select = -1;
	private GameObject list;
	public List<InfoItem> infos;

	private void Start()
	{
		INSTANCE = this;
		cell = Resources.Load<GameObject>("UI/InfoList/Cell");
		list = UIManager.Instance.GetWidget("InfoList", "List_N");
		init();
	}

	public void init()
	{
		// infos must be set before Start; when empty, the existing cells stay in place and nothing
		// is built.
		if (infos.Count == 0)
			return;
		int count = list.transform.childCount;
		for (int i = 0; i < count; i++)
			Destroy(list.transform.GetChild(i).gameObject);
		// Spreads cells of about 60 units evenly in a 240-unit band; with 3 items space is
		// (240-183)/4 = 14.25, so the cells sit at 105.75, 31.5 and -42.75.
		float space = (float)(240 - infos.Count * 61) / (infos.Count + 1);
		float pos = 120 - space;
		for (int i = 0; i < infos.Count; i++)
		{
			int index = i;
			var cellObject = Instantiate(cell);
			cellObject.transform.name = "Cell" + i;
			// The new instance has no parent yet, so this becomes its local position once
			// SetParent keeps local values, placing it relative to List_N.
			cellObject.transform.position = new Vector2(0, pos);
			cellObject.transform.SetParent(list.transform, false);
			pos -= space + 60;
			cellObject.transform.Find("Text").GetComponent<Text>().text = infos[index].name;
			UIBehavior behavior = cellObject.AddComponent<UIBehavior>();
			behavior.AddEventInterface(EventTriggerType.PointerEnter, (BaseEventData eventData) =>
			{
				// Hovering clears the keyboard selection, so the next Up or Down starts again from
				// the first cell.
				select = -1;
				cellObject.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/InfoList/infos")[1];
			});
			behavior.AddEventInterface(EventTriggerType.PointerExit, (BaseEventData eventData) =>
			{
				cellObject.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/InfoList/infos")[2];
			});
			behavior.AddButtonClickListener(() =>
			{
				infos[index].action();
				UIManager.Instance.DestoryUI("InfoList");
			});
		}
	}

	private void Update()
	{
		int pre = select;
		if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)) //移动到上一个选项
		{
			select = select <= 0 ? 0 : select - 1;
		}
		if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)) //移动到下一个选项
		{
			select = select >= infos.Count - 1 ? infos.Count - 1 : select + 1;
		}
		if (pre != select){
			for (int i = 0; i < infos.Count; i++)
			{
				var list = UIManager.Instance.GetWidget(this.transform.name, "List_N");
				// Cells are found by the Cell + index names given in init.
				var tmpImage = list.transform.Find("Cell" + i).gameObject;
				if (i == select)
				{
					tmpImage.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/InfoList/infos")[1];
				}
				else
				{
					tmpImage.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/InfoList/infos")[2];
				}
			}
		}
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Z)) //确认
		{
			if (select >= 0){
				var tmpImage = UIManager.Instance.GetWidget(this.transform.name, "List_N").transform.Find("Cell" + select).gameObject;
				tmpImage.GetComponent<Button>().onClick.Invoke();
			}
		}
	}
}
