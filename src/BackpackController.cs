/*
 * Backpack panel that lays out the saved game's package items as a two-column grid of cells and
 * lets the player move a focus highlight with the mouse or keyboard. Start loads the cell prefab,
 * builds the grid through Show, then hands the ok and cancle delegates to every cell, so those
 * delegates only take effect if they are set before Start runs. Focus is tracked in select as
 * column then row, with -1 in both meaning nothing is focused. Hover callbacks and Update both
 * write it, and the confirm keys click whichever cell holds focus.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class BackpackController : AbstractUI
{
    // 单元格体
    private GameObject cell;
    // 单元格体列表对象
    private GameObject list;
    // 单例
    public static BackpackController INSTANCE;
    // 确定物体行为委托
    public UnityAction<BaseItem> ok;
    // 取消物体行为委托
    public UnityAction<BaseItem> cancle;

    // 选中二维数组
    private int[] select = new int[2];

    // Start is called before the first frame update
    void Start()
    {
        INSTANCE = this;
        cell = Resources.Load<GameObject>("UI/Backpack/Cell");
        list = UIManager.Instance.GetWidget("Backpack", "List_N");
        Show();
        if (ok != null)
        {
            SetOkAction(ok);
        }
        if (cancle != null)
        {
            SetCancleAction(cancle);
        }
    }

    #region 派出 ok委托
    private void SetOkAction(UnityAction<BaseItem> action)
    {
        int count = list.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            list.transform.GetChild(i).GetComponent<BackpackCellController>().ok = action;
        }
    }
    #endregion

    #region 派出 Cancle委托
    private void SetCancleAction(UnityAction<BaseItem> action)
    {
        int count = list.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            list.transform.GetChild(i).GetComponent<BackpackCellController>().cancle = action;
        }
    }
    #endregion

    #region Show 显示
    public void Show()
    {
        // The item image and info background are hidden by moving them off-screen through
        // UIBehavior.show, not by deactivating them.
        UIManager.Instance.GetWidget("Backpack", "Image_N").GetComponent<UIBehavior>().show(false);
        UIManager.Instance.GetWidget("Backpack", "InfoBg_N").GetComponent<UIBehavior>().show(false);
        int _count = list.transform.childCount;
        // Removes the previous cells so that calling Show again rebuilds the grid from the current
        // package.
        for (int i = 0; i < _count; i++)
        {
            // 清空UI
            GameObject.Destroy(list.transform.GetChild(i).gameObject);
        }
        var package = ScriptableObjectUtil.GetGameStatus().package;
        // 绑定UI数据
        for (int i = 0; i < package.Count; i++)
        {
            // Copies i because the lambdas below would otherwise all share the single loop
            // variable and see its final value.
            int index = i;
            var _cell = GameObject.Instantiate(cell);
            _cell.name = "Cell" + i;
            var pos = Vector3.zero;
            // Even indexes go in the left column and odd ones in the right; each pair shares a row
            // 30 units below the previous one, so index 3 lands at x 90.1, y -34.9.
            if (i % 2 == 0)
            {
                pos.x = 4.6f;
            }
            else
            {
                pos.x = 90.1f;
            }
            pos.y = -4.9f - 30 * (i / 2);
            _cell.transform.localPosition = pos;
            _cell.transform.SetParent(list.transform, false);
            // The cell is named first because UIBehavior's Awake registers it with UIManager under
            // its current name.
            _cell.AddComponent<UIBehavior>();
            _cell.GetComponent<BackpackCellController>().item = package[i];
            BackpackCellController controller = _cell.GetComponent<BackpackCellController>();
            if (i == 0)
            {
                controller.afterInit = () =>
                {
                    controller.SetFocus(true);
                    select[0] = 0;
                    select[1] = 0;
                };
            }
            // Mouse hover clears focus on every cell, focuses this one and converts its index to
            // column and row; index 5 gives column 1 and row (5+1)/2-1 = 2.
            controller.hover = () =>
            {
                for (int j = 0; j < list.transform.childCount; j++)
                {
                    list.transform.Find("Cell" + j).GetComponent<BackpackCellController>().SetFocus(false);
                }
                controller.SetFocus(true);
                select[0] = index % 2 == 0 ? 0 : 1;
                select[1] = select[0] == 0 ? index / 2 : (index + 1) / 2 - 1;
            };
            controller.leave = () =>
            {
                controller.SetFocus(false);
            };
        }
    }
    #endregion

    #region Update 每帧更新
    void Update()
    {
        // 存在提示框时，锁定控制器
        if (AlertController.INSTANCE)
        {
            return;
        }
        // Checks whether any cell is focused. When none is, select is reset to -1 so the next
        // arrow key starts at the first cell instead of moving from a stale position.
        int focus = 0;
        for (int i = 0; i < list.transform.childCount; i++)
        {
            if (list.transform.Find("Cell" + i).GetComponent<BackpackCellController>().GetFocus())
            {
                focus++;
                break;
            }
        }
        if (focus == 0)
        {
            select[0] = -1;
            select[1] = -1;
        }
        // Snapshot used below to redraw focus only when a key actually changed the selection.
        int[] backup = new int[] { select[0], select[1] };
        // 控制器调控选中
        int count = ScriptableObjectUtil.GetGameStatus().package.Count;
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
        {
            if (select[0] >= 0)
            {
                select[0] = 0;
            }
            else
            {
                select[0] = 0;
                select[1] = 0;
            }
        }
        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
        {
            if (select[0] >= 0)
            {
                // Moves right only when this row has a second cell: with 5 items on row 2, (2+1)*2
                // = 6 > 5, so the column stays 0.
                select[0] = (select[1] + 1) * 2 > count ? 0 : 1;
            }
            else
            {
                select[0] = 0;
                select[1] = 0;
            }
        }
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            if (select[1] >= 0)
            {
                select[1] = select[1] == 0 ? 0 : select[1] - 1;
            }
            else
            {
                select[0] = 0;
                select[1] = 0;
            }
        }
        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            if (select[1] >= 0)
            {
                // Clamps to the last row, which is count/2-1 for an even count and (count+1)/2-1
                // for an odd one; 5 items give a last row of 2.
                if (count % 2 == 0)
                {
                    select[1] = select[1] >= count / 2 - 1 ? count / 2 - 1 : select[1] + 1;
                }
                else
                {
                    select[1] = select[1] >= (count + 1) / 2 - 1 ? (count + 1) / 2 - 1 : select[1] + 1;
                }
            }
            else
            {
                select[0] = 0;
                select[1] = 0;
            }
        }
        // count > 0 stops an empty backpack from looking up a cell that doesn't exist.
        if (count > 0 && (select[0] != backup[0] || select[1] != backup[1]))
        {
            // Moving down from the right column into a short last row falls back to the left cell:
            // with 5 items, row 1 column 1 moving down becomes row 2 column 0, so cellIndex is 4.
            if ((select[1] + 1) * 2 > count)
            {
                select[0] = 0;
            }
            int cellIndex = select[0] == 0 ? select[1] * 2 : (select[1] + 1) * 2 - 1;
            for (int i = 0; i < list.transform.childCount; i++)
            {
                list.transform.Find("Cell" + i).GetComponent<BackpackCellController>().SetFocus(false);
            }
            list.transform.Find("Cell" + cellIndex).GetComponent<BackpackCellController>().SetFocus(true);
        }
        // Confirm keys fire the focused cell's Button click, the same path a mouse click takes.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Z))
        {
            for (int i = 0; i < list.transform.childCount; i++)
            {
                BackpackCellController controller = list.transform.Find("Cell" + i).GetComponent<BackpackCellController>();
                if (controller.GetFocus())
                {
                    controller.transform.GetComponent<Button>().onClick.Invoke();
                }
            }
        }
    }
    #endregion
}
