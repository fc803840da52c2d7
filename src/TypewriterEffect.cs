/*
 * setTypeWord clears the text and starts revealing. Update adds two characters a frame until the
 * count reaches the length, then Finish shows the whole string and clears active. INSTANCE refers
 * to whichever one awoke last.
 */
using UnityEngine;
using UnityEngine.UI;

// 打字机效果：挂在对话框的Text_N上，每帧输出几个字
public class TypewriterEffect : MonoBehaviour
{
    public static TypewriterEffect INSTANCE;
    // 正在打字
    public bool active = false;
    // 每帧输出的字数
    private const int charsPerFrame = 2;
    private string words = "";
    private int shown;
    private Text text;

    void Awake()
    {
        INSTANCE = this;
        text = GetComponent<Text>();
    }

    public void setTypeWord(string words)
    {
        this.words = words;
        shown = 0;
        text.text = "";
        active = true;
    }

    void Update()
    {
        if (!active)
            return;
        shown += charsPerFrame;
        // A 5-character line shows 2, then 4, then all 5 characters on the third frame.
        if (shown >= words.Length)
            Finish();
        else
            text.text = words.Substring(0, shown);
    }

    // 立即显示全文
    public void Finish()
    {
        text.text = words;
        active = false;
    }
}
