// 剧本表的一行；字段顺序即列顺序（ExcelTool按第j列对应第j个字段）
public class GameStep
{
    /// <summary>
    /// A non-empty id starts a block, and the following rows with an empty id belong to it.
    /// </summary>
    public string id;
    public string condition;
    public string name;
    public string chat;
    public string action;
    public string mark;
    public string leftCharacter;
    public string centerCharacter;
    public string rightCharacter;
}
