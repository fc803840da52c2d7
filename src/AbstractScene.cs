/*
 * Base MonoBehaviour for a room. On Awake it builds the subclass's survey manager, publishes it
 * and itself on Main, and gives each direct child tagged Survey a SceneTrigger that shares that
 * manager. Each frame it opens the exit dialog on Esc and toggles the backpack on X, freezing the
 * player while the backpack is open. The Jump methods start script blocks, and the public methods
 * can also be reached from script rows through #CALL, because the manager invokes scene methods by
 * name. Brightness is one value applied to child sprites, the player sprite and trigger outlines,
 * and a coroutine fades it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

// 房间基类：剧本引擎、可调查物体、Esc退出框、X背包、音乐与黑场
public abstract class AbstractScene : MonoBehaviour
{
    protected AbstractSurveyManager surveyManager;
    // SetSceneBright最后设置的亮度
    private float bright = 1;

    protected abstract AbstractSurveyManager AddSurveyManager();

    protected void Awake()
    {
        surveyManager = AddSurveyManager();
        Main.surveyManager = surveyManager;
        Main.scene = this;
        // 标记为Survey的子物体可调查
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            if (child.tag != "Survey")
                continue;
            child.AddComponent<SceneTrigger>().surveyManager = surveyManager;
        }
        // 新房间从全亮开始（玩家与高亮材质跨场景保留了上次淡出的亮度）
        SetSceneBright(1);
    }

    protected void Update()
    {
        // Esc 打开退出对话框
        if (Input.GetKeyDown(KeyCode.Escape) && !UIManager.Instance.HasUI("Exit"))
        {
            UIManager.Instance.LoadUI("UI/Exit/Exit", "Exit").AddComponent<ExitController>();
        }
        // X 打开/关闭背包（对话、提示框、退出框打开时不可）
        if (Input.GetKeyDown(KeyCode.X) && GlobalAction.canChangeBackpack && DialogBoxController.INSTANCE == null
            && !UIManager.Instance.HasUI("Alert") && !UIManager.Instance.HasUI("Exit"))
        {
            // The backpack toggles by whether it is already loaded, and the player's move flag is
            // set to the opposite, so closing the backpack lets the player walk again.
            bool open = !UIManager.Instance.HasUI("Backpack");
            if (open)
                UIManager.Instance.LoadUI("UI/Backpack/Backpack", "Backpack");
            else
                UIManager.Instance.DestoryUI("Backpack");
            Main.getPlayer().GetComponent<PlayerController>().move = !open;
        }
    }

    public void Jump(string step)
    {
        surveyManager.StartStep(step);
    }

    public void JumpNoAnime(string step)
    {
        surveyManager.StartStep(step, null, null, false);
    }

    public void Jump(string step, string[] keys, string[] values, bool anime)
    {
        surveyManager.StartStep(step, keys, values, anime);
    }

    public void PlayBgm(string name)
    {
        PlayBgmBy(name, true);
    }

    public void PlayBgmBy(string name, bool fade)
    {
        AudioManager.Instance.PlayBgm(name, fade);
    }

    public void StopAllAudioBy(bool fade)
    {
        AudioManager.Instance.StopAll(fade);
    }

    public void AfterBlackEffect(int dir, UnityAction action)
    {
        AfterBlackEffect(dir, 1, action);
    }

    // dir 1：由当前亮度变黑，-1：由黑变亮，之后执行action
    public void AfterBlackEffect(int dir, float seconds, UnityAction action)
    {
        StartCoroutine(BlackEffect(dir, seconds, action));
    }

    private IEnumerator BlackEffect(int dir, float seconds, UnityAction action)
    {
        float from = bright;
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            // Fading out starts from the last brightness, so starting at 0.6 over 1 second gives
            // 0.3 at t = 0.5. Fading in always ramps up from 0, whatever the current brightness
            // is.
            SetSceneBright(dir == 1 ? from * (1 - t / seconds) : t / seconds);
            yield return null;
        }
        // The loop stops short of t = seconds, so the end value is set exactly here before action
        // runs.
        SetSceneBright(dir == 1 ? 0 : 1);
        if (action != null)
            action();
    }

    // 调整房间、子物体与玩家的亮度（保留alpha）及高亮描边材质
    public void SetSceneBright(float bright)
    {
        this.bright = bright;
        foreach (SpriteRenderer renderer in GetComponentsInChildren<SpriteRenderer>())
            Tint(renderer, bright);
        Tint(Main.getPlayer().GetComponent<SpriteRenderer>(), bright);
        foreach (SceneTrigger trigger in GetComponentsInChildren<SceneTrigger>())
            trigger.SetBorderLightMaterialBright(bright);
    }

    private void Tint(SpriteRenderer renderer, float bright)
    {
        renderer.color = new Color(bright, bright, bright, renderer.color.a);
    }
}
