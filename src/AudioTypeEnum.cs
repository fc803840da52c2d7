/// <summary>
/// Audio categories used to group sources: music, effects and voice.
/// </summary>
public enum AudioTypeEnum
{
    /// <summary>
    /// 背景音乐
    /// </summary>
    BGM,

    /// <summary>
    /// 音效
    /// </summary>
    SE,

    /// <summary>
    /// 人声
    /// </summary>
    VOICE,
}
