/*
 * Script engine for one room. The constructor loads spreadsheet rows under StreamingAssets/Survey
 * into GameSteps. StartStep picks the first block whose id matches and whose condition holds
 * against the status object's public fields. It records the block's range in now and end, then
 * either advances at once for a #CALL block or opens or reuses the dialog box. Each Step call then
 * moves one row, runs #CALL and #VOICE actions and closes the dialog past the block's end. keys
 * and values are kept between StartStep and Copy for placeholder substitution.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

// 房间的剧本引擎：表格按块划分，块从有id的行开始，到下一个有id的行为止
public class AbstractSurveyManager
{
    private List<GameStep> steps;
    private AbstractStatus status;
    private AbstractScene scene;
    // 当前显示的行、当前块的最后一行
    private int now = -1;
    private int end = -1;
    private string[] keys;
    private string[] values;

    public AbstractSurveyManager(string file, AbstractStatus status, AbstractScene scene)
    {
        this.status = status;
        this.scene = scene;
        steps = new ExcelTool(Path.Combine(Application.streamingAssetsPath, "Survey", file)).ConvertToList<GameStep>();
    }

    public GameStep GetStep(int i)
    {
        return i >= 0 && i < steps.Count ? steps[i] : null;
    }

    public int GetNow()
    {
        return now;
    }

    public void StartStep(string step)
    {
        StartStep(step, null, null, true);
    }

    // 开始第一个条件成立的同名块；values替换chat/action中的{key}；以#CALL开头的块不开对话框
    public void StartStep(string step, string[] keys, string[] values, bool anime)
    {
        int start = -1;
        // The loop stops at the first hit, so when several blocks share an id, the earliest one
        // whose condition holds wins.
        for (int i = 0; i < steps.Count && start < 0; i++)
        {
            if (steps[i].id == step && Check(steps[i].condition))
                start = i;
        }
        if (start < 0)
        {
            Debug.Log("未找到剧本：" + step);
            return;
        }
        end = start;
        // end grows over the following rows with an empty id. For example, ids A, '', '', B with A
        // at 0 give end = 2.
        while (end + 1 < steps.Count && string.IsNullOrEmpty(steps[end + 1].id))
            end++;
        // now starts one row before the block, so the first Step call lands on start.
        now = start - 1;
        this.keys = keys;
        this.values = values;
        if (steps[start].action.StartsWith("#CALL="))
        {
            Step();
            return;
        }
        GameObject box = UIManager.Instance.LoadUI("UI/DialogBox/DialogBox", "DialogBox");
        DialogBoxController controller = box.GetComponent<DialogBoxController>();
        // If the returned box already has a controller, the block goes on through Continue and the
        // anime flags stay as they were. Only a new controller receives them.
        if (controller == null)
        {
            // 新对话框：Start时显示第一行
            controller = box.AddComponent<DialogBoxController>();
            controller.boxMove = anime;
            controller.leftMove = anime;
            controller.rightMove = anime;
        }
        else
        {
            controller.Continue();
        }
    }

    // 前进一行：块结束时关闭对话框返回null；#CALL行调用场景方法返回null（方法用Continue交还控制）
    public GameStep Step()
    {
        now++;
        // Past the block's last row the dialog is removed and the player, boy and movement come
        // back. Later calls take this path again, because now only grows.
        if (now > end)
        {
            UIManager.Instance.DestoryUI("DialogBox");
            Main.ShowPlayer(true);
            Main.ShowBoy(true);
            Main.getPlayer().GetComponent<PlayerController>().move = true;
            return null;
        }
        // Rows are copied so that placeholder substitution never changes the loaded table.
        GameStep step = Copy(steps[now]);
        if (step.action.StartsWith("#CALL="))
        {
            if (DialogBoxController.INSTANCE)
                DialogBoxController.INSTANCE.active = false;
            Call(step.action.Substring("#CALL=".Length));
            return null;
        }
        if (step.action.StartsWith("#VOICE="))
            AudioManager.Instance.Play(step.action.Substring("#VOICE=".Length));
        return step;
    }

    // "Method" 或 "Method(arg)"：按名字调用场景的公有方法
    private void Call(string call)
    {
        string name = call.Trim();
        string arg = null;
        int p = name.IndexOf('(');
        if (p >= 0)
        {
            // Everything after '(' is the argument, with trailing ')' trimmed. 'Open(door)' gives
            // name Open and arg door, and the argument is always passed as one string.
            arg = name.Substring(p + 1).TrimEnd(')');
            name = name.Substring(0, p).Trim();
        }
        foreach (MethodInfo method in scene.GetType().GetMethods())
        {
            // Only public methods are seen, matched by name and by 0 or 1 parameter, and the first
            // match is invoked.
            if (method.Name == name && method.GetParameters().Length == (arg == null ? 0 : 1))
            {
                method.Invoke(scene, arg == null ? null : new object[] { arg });
                return;
            }
        }
        Debug.Log("未找到方法：" + call);
    }

    // 条件：空，或 字段=值（不区分大小写）
    private bool Check(string condition)
    {
        if (string.IsNullOrWhiteSpace(condition))
            return true;
        // 'flag = yes' splits into 'flag ' and ' yes', and both are trimmed. A value containing
        // '=' gives more than two parts and fails. A bool field prints as True, so 'done=true'
        // matches.
        string[] pair = condition.Split('=');
        FieldInfo field = status.GetType().GetField(pair[0].Trim());
        if (field == null || pair.Length != 2)
            return false;
        string value = Convert.ToString(field.GetValue(status), CultureInfo.InvariantCulture);
        return string.Equals(value, pair[1].Trim(), StringComparison.OrdinalIgnoreCase);
    }

    // 复制一行，chat与action中的{key}换成对应的值
    private GameStep Copy(GameStep source)
    {
        GameStep step = new GameStep();
        foreach (FieldInfo field in typeof(GameStep).GetFields())
        {
            string text = (string)field.GetValue(source);
            if (keys != null && values != null && (field.Name == "chat" || field.Name == "action"))
            {
                for (int i = 0; i < keys.Length && i < values.Length; i++)
                    text = text.Replace("{" + keys[i] + "}", values[i]);
            }
            field.SetValue(step, text);
        }
        return step;
    }
}
