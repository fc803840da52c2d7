/*
 * Drives a Listen/Ask/Leave menu whose actions come from the caller through BindEvent. Hovering
 * and the Up/Down keys use the same two sprites from the options sheet. Enter or Z invokes the
 * selected button's onClick, so a keyboard choice runs the same callbacks as a click.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OptionsController : AbstractUI
{
	/// <summary>
	/// -1 means no keyboard selection; Up or Down from -1 lands on index 0.
	/// </summary>
	private int select = -1;
	string[] options = { "Listen", "Ask", "Leave" };

	private void Start()
	{
		init();
	}

	private void init()
	{
		for (int i = 0; i < options.Length; i++)
		{
			int op = i;
			var image = UIManager.Instance.GetWidget(this.transform.name, options[op] + "_N");
			AddEventInterface(options[op] + "_N", EventTriggerType.PointerEnter, (BaseEventData eventData) =>
			{
				// Hovering resets the keyboard selection so the next Up or Down restarts at
				// Listen, while the hovered image shows the highlight sprite.
				select = -1;
				image.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Options/options")[1];
			});
			AddEventInterface(options[op] + "_N", EventTriggerType.PointerExit, (BaseEventData eventData) =>
			{
				image.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Options/options")[2];
			});
		}
	}

	/// <summary>
	/// The creator of this UI has to call this; until then this class attaches no actions to the
	/// three buttons.
	/// </summary>
	public void BindEvent(UnityAction listen, UnityAction ask, UnityAction leave)
	{
		AddButtonClickListener("Listen_N", listen);
		AddButtonClickListener("Ask_N", ask);
		AddButtonClickListener("Leave_N", leave);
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
			// Clamps at the last entry: pressing Down while on Leave keeps select at 2.
			select = select >= options.Length - 1 ? options.Length - 1 : select + 1;
		}
		if (pre != select){
			for (int i = 0; i < options.Length; i++)
			{
				var tmpImage = UIManager.Instance.GetWidget(this.transform.name, options[i] + "_N");
				if (i == select)
				{
					tmpImage.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Options/options")[1];
				}
				else
				{
					tmpImage.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("UI/Options/options")[2];
				}
			}
		}
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Z)) //确认
		{
			if (select >= 0)
			{
				var tmpImage = UIManager.Instance.GetWidget(this.transform.name, options[select] + "_N");
				tmpImage.GetComponent<Button>().onClick.Invoke();
			}
		}
	}
}
