// 全局行为开关
public class GlobalAction
{
    // 是否允许打开/关闭背包
    public static bool canChangeBackpack = true;
}
