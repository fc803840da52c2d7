/*
 * Dialog panel that plays a scripted story one step at a time, taking each step from
 * Main.surveyManager. Start shows the first step through BindEvent and places the box and side
 * portraits, either directly or, when their move flags are set, by letting Update slide and fade
 * them in. Each frame EmitStory checks for a click or confirm key over this panel and calls
 * TypeWord. TypeWord either finishes the line still being typed or advances to the next step and
 * redraws the speaker name, text, marks and the three portrait slots. active gates that input, and
 * Continue reopens it and advances at once.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

/**
 * 对话框
 */
public class DialogBoxController : AbstractUI
{
    // 单例对象
    public static DialogBoxController INSTANCE;
    // 翻转X轴
    private const string REVERSE_X = "#reverseX";

    /// <summary>
    /// When set before Start, the box is left where it is and Update slides it up to y 150 while
    /// fading it in, clearing the flag on arrival. leftMove and rightMove do the same for the side
    /// portraits.
    /// </summary>
    public bool boxMove = false;
    public bool leftMove = false;
    public bool rightMove = false;

    /// <summary>
    /// Clearing this stops clicks and keys from advancing the story; Continue sets it back.
    /// </summary>
    public bool active = true;
    // 标记对象
    public Dictionary<string, GameObject> marks = new Dictionary<string, GameObject>();

    private GameObject box;
    private GameObject left;
    private GameObject right;
    /// <summary>
    /// Target x of the side portraits, scaled from a 1920-wide layout in Start.
    /// </summary>
    private float leftPos;
    private float rightPos;
    private DialogBoxController() { }

    #region Start 启动
    private void Start()
    {
        // The product and the division are done in integer math before the float assignment, so a
        // 1280-wide screen gives 400*1280/1920 = 266 rather than 266.67, and rightPos 1000.
        leftPos = 400 * Screen.width / 1920;
        rightPos = 1500 * Screen.width / 1920;
        Main.getPlayer().GetComponent<PlayerController>().Idle();
        INSTANCE = this;
        BindEvent();
        box = UIManager.Instance.GetWidget("DialogBox", "Bg_N");
        left = UIManager.Instance.GetWidget("DialogBox", "Left_N");
        right = UIManager.Instance.GetWidget("DialogBox", "Right_N");
        if (!boxMove)
        {
            // Without the slide-in, the box is placed at its final height and half transparency
            // straight away.
            box.transform.position = new Vector2(box.transform.position.x, 150);
            SetImgAlpha(box, 0.5f);
        }
        if (!leftMove)
        {
            left.transform.position = new Vector2(leftPos, left.transform.position.y);
        }
        if (!rightMove)
        {
            right.transform.position = new Vector2(rightPos, right.transform.position.y);
        }
    }
    #endregion

    #region Update 每帧更新
    private void Update()
    {
        if (boxMove)
        {
            if (box.transform.position.y < 150)
            {
                // Rises 1000 units per second while alpha grows by deltaTime*0.01, capped at 0.5.
                // On arrival it snaps to exactly 150 and 0.5 so the last frame can't overshoot.
                float y = box.transform.position.y + Time.deltaTime * 1000;
                SetImgAlpha(box, box.GetComponent<Image>().color.a + Time.deltaTime * 0.01f, 0.5f);
                if (y >= 150)
                {
                    y = 150;
                    boxMove = false;
                    SetImgAlpha(box, 0.5f, 0.5f);
                }
                box.transform.position = new Vector2(box.transform.position.x, y);
            }
        }
        if (leftMove)
        {
            if (left.transform.position.x < leftPos)
            {
                // Portraits move 2000 units per second toward their target and are clamped on the
                // frame they reach it.
                float x = left.transform.position.x + Time.deltaTime * 2000;
                SetImgAlpha(left, left.GetComponent<Image>().color.a + Time.deltaTime * 0.01f);
                if (x >= leftPos)
                {
                    x = leftPos;
                    leftMove = false;
                    SetImgAlpha(left, 1);
                }
                left.transform.position = new Vector2(x, left.transform.position.y);
            }
        }
        if (rightMove)
        {
            if (right.transform.position.x > rightPos)
            {
                float x = right.transform.position.x - Time.deltaTime * 2000;
                SetImgAlpha(right, right.GetComponent<Image>().color.a + Time.deltaTime * 0.01f);
                if (x <= rightPos)
                {
                    x = rightPos;
                    rightMove = false;
                    SetImgAlpha(right, 1);
                }
                right.transform.position = new Vector2(x, right.transform.position.y);
            }
        }
        EmitStory();
    }
    #endregion

    private void SetImgAlpha(GameObject o, float alpha)
    {
        SetImgAlpha(o, alpha, 1);
    }
    /// <summary>
    /// Keeps the RGB and sets alpha to the smaller of alpha and max; the two-argument overload caps
    /// it at 1.
    /// </summary>
    private void SetImgAlpha(GameObject o, float alpha, float max)
    {
        var img = o.GetComponent<Image>();
        img.color = new Color(img.color.r, img.color.g, img.color.b, Math.Min(alpha, max));
    }

    #region BindEvent 绑定事件
    private void BindEvent()
    {
        TypeWord();
    }
    #endregion

    #region EmitStory 发布剧本
    /// <summary>
    /// 发布剧本
    /// </summary>
    private void EmitStory()
    {
        if (!(Input.GetKeyDown(KeyCode.Mouse0)
            || Input.GetKeyDown(KeyCode.Return)
            || Input.GetKeyDown(KeyCode.Z)
            || Input.GetKeyDown(KeyCode.KeypadEnter)))
        {
            return;
        }
        bool contain = false;
        // The raycast uses the mouse position even for keyboard presses, so Enter or Z only
        // advance the story while the pointer is over this panel or one of its children.
        GameObject uiObj = ClickUI();
        foreach (Transform child in GetComponentsInChildren<Transform>())
        {
            if (child.gameObject == uiObj)
            {
                contain = true;
                break;
            }
        }
        if (contain && active)
        {
            // Exceptions from a malformed step, such as a bad mark entry, are logged so the dialog
            // keeps running.
            try
            {
                TypeWord();
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }
    #endregion

    public GameObject ClickUI()
    {
        PointerEventData point = new PointerEventData(EventSystem.current);
        point.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        var list = new List<RaycastResult>();
        EventSystem.current.RaycastAll(point, list);
        if (list.Count > 0)
        {
            // Only the first hit is returned; null means the pointer is over no UI.
            return list[0].gameObject;
        }
        else
        {
            return null;
        }
    }

    #region Continue 继续游戏
    /// <summary>
    /// 继续游戏
    /// </summary>
    public void Continue()
    {
        active = true;
        TypeWord();
    }
    #endregion

    #region TypeWord 输出文字
    public void TypeWord()
    {
        // While the typewriter is still typing, a press only completes the line (Finish below),
        // and the next press advances.
        if (!TypewriterEffect.INSTANCE.active)
        {
            // 解决NO_VOICE bug
            GameStep current = Main.surveyManager.GetStep(Main.surveyManager.GetNow());
            GameStep next = Main.surveyManager.GetStep(Main.surveyManager.GetNow() + 1);
            // When the current and next steps are both #VOICE= actions, the playing voice is
            // stopped before the next step starts.
            if (current != null && current.action.StartsWith("#VOICE=") && next != null && next.action.StartsWith("#VOICE="))
            {
                AudioManager.Instance.StopAllVoice();
            }

            // 对话动作
            GameStep step = Main.surveyManager.Step();
            // A null step leaves the display untouched.
            if (step == null)
            {
                return;
            }
            var nameText = UIManager.Instance.GetWidget("DialogBox", "Name_N").GetComponent<Text>();
            if (step.name.Length > 0)
            {
                nameText.text = "【" + step.name + "】";
            }
            else
            {
                nameText.text = "";
            }
            if (step.chat.Length > 0)
            {
                // 文本内容
                string[] chat = Regex.Split(step.chat, "#OR#", RegexOptions.IgnoreCase);
                // #OR#随机发言实现
                int randomIndex = new System.Random().Next(chat.Length);
                // A chat of "Hi#or#Hello" splits case-insensitively into two lines, and one of
                // them is picked at random for this step.
                TypewriterEffect.INSTANCE.setTypeWord(chat[randomIndex]);
            }

            // 标记功能实现
            if (marks.Count > 0)
            {
                // Marks from the previous step are destroyed, so the dictionary only ever holds
                // the current step's marks.
                foreach (KeyValuePair<string, GameObject> item in marks)
                {
                    Destroy(item.Value);
                }
                marks.Clear();
            }
            if (step.mark.Length > 0)
            {
                var parent = UIManager.Instance.GetWidget("DialogBox", "Bg_N");
                var split = step.mark.Split(new string[] { "#AND#" }, StringSplitOptions.None);
                for (int i = 0; i < split.Length; i++)
                {
                    // Each #AND# entry is key$text$x$y. For example, "a$Look$100$200" makes an
                    // inactive text object keyed "a" at (100, 200); because the position is set
                    // before parenting with false, it ends up local to Bg_N. A repeated key makes
                    // Dictionary.Add throw.
                    var parts = split[i].Split('$');
                    var mark = Instantiate(Resources.Load<GameObject>("UI/DialogBox/Text"));
                    mark.transform.position = new Vector2(float.Parse(parts[2]), float.Parse(parts[3]));
                    mark.transform.SetParent(parent.transform, false);
                    mark.GetComponent<Text>().text = parts[1];
                    mark.SetActive(false);
                    marks.Add(parts[0], mark);
                }
            }

            // 人物标签控制
            Color color = Main.getPlayer().GetComponent<SpriteRenderer>().color;
            // The player's sprite tint is reused as the base color for all three portraits.
            var left = UIManager.Instance.GetWidget("DialogBox", "Left_N").GetComponent<ReverseImage>();
            // 正在说话则强调，否则变色+缩小
            left.GetComponentInParent<Transform>().localScale = Vector3.one;
            // The sprite path drops every "!" and anything after the first '#'. So
            // "!aki/smile#reverseX" loads Character/aki/smile, is flipped horizontally and,
            // because it starts with "!", counts as talking and is scaled to 1.02.
            if (step.leftCharacter.Length > 0)
            {
                left.color = CharacterLight(step.name, step.leftCharacter, color, 1);
                left.sprite = Resources.Load<Sprite>("Character/" + step.leftCharacter.Replace("!", "").Split('#')[0]);
                left.FlipHorizontal = step.leftCharacter.Contains(REVERSE_X);
                if (isTalking(step.name, step.leftCharacter))
                    left.GetComponentInParent<Transform>().localScale = new Vector3(1.02f, 1.02f, 1f);
            }
            else
            {
                // An empty slot gets alpha 0, which hides whatever sprite it still holds.
                left.color = CharacterLight(step.name, step.leftCharacter, color, 0);
            }

            var center = UIManager.Instance.GetWidget("DialogBox", "Center_N").GetComponent<ReverseImage>();
            // 正在说话则强调，否则变色+缩小
            center.GetComponentInParent<Transform>().localScale = Vector3.one;
            if (step.centerCharacter.Length > 0)
            {
                center.color = CharacterLight(step.name, step.centerCharacter, color, 1);
                center.sprite = Resources.Load<Sprite>("Character/" + step.centerCharacter.Replace("!", "").Split('#')[0]);
                center.FlipHorizontal = step.centerCharacter.Contains(REVERSE_X);
                if (isTalking(step.name, step.centerCharacter))
                    center.GetComponentInParent<Transform>().localScale = new Vector3(1.02f, 1.02f, 1f);
            }
            else
            {
                center.color = CharacterLight(step.name, step.rightCharacter, color, 0);
            }

            var right = UIManager.Instance.GetWidget("DialogBox", "Right_N").GetComponent<ReverseImage>();
            // 正在说话则强调，否则变色+缩小
            right.GetComponentInParent<Transform>().localScale = Vector3.one;
            if (step.rightCharacter.Length > 0)
            {
                right.color = CharacterLight(step.name, step.rightCharacter, color, 1);
                right.sprite = Resources.Load<Sprite>("Character/" + step.rightCharacter.Replace("!", "").Split('#')[0]);
                right.FlipHorizontal = step.rightCharacter.Contains(REVERSE_X);
                if (isTalking(step.name, step.rightCharacter))
                    right.GetComponentInParent<Transform>().localScale = new Vector3(1.02f, 1.02f, 1f);
            }
            else
            {
                right.color = CharacterLight(step.name, step.rightCharacter, color, 0);
            }

            // 隐藏角色
            if (step.leftCharacter.Length == 0 && step.centerCharacter.Length == 0 && step.rightCharacter.Length == 0)
            {
                // With no portraits at all, the visibility of the player and the boy is left as it
                // was.
                return;
            }
            Main.ShowBoy(false);
            Main.ShowPlayer(false);
        }
        else
        {
            TypewriterEffect.INSTANCE.Finish();
        }
    }
    #endregion

    /// <summary>
    /// alpha is 1 for a filled slot and 0 for an empty one. Non-speakers get their RGB
    /// scaled by 0.8.
    /// </summary>
    private Color CharacterLight(string name, string character, Color color, int alpha)
    {
        // With a white tint (1,1,1), the speaker keeps full brightness while the others become
        // (0.8,0.8,0.8).
        if (isTalking(name, character))
        {
            return new Color(color.r, color.g, color.b, alpha);
        }
        return new Color(color.r * 0.8f, color.g * 0.8f, color.b * 0.8f, alpha);
    }

    private bool isTalking(string name, string character)
    {
        // A leading "!" marks the speaker explicitly. Otherwise, a speaker name paired in this
        // fixed table with the sprite's folder prefix, such as "aki/", also counts.
        return character.StartsWith("!") ||
            name == "千鹤 璃" && character.StartsWith("aki/") ||
            name == "弗莱斯特" && character.StartsWith("forrestal/") ||
            name == "妮娜" && character.StartsWith("nina/") ||
            name == "浅见 染" && character.StartsWith("asami/") ||
            name == "波吉亚" && character.StartsWith("bogia/");
    }

    public void Show(bool show)
    {
        // Toggles the panel's Root_N widget rather than this object.
        UIManager.Instance.GetWidget("DialogBox", "Root_N").SetActive(show);
    }
}
