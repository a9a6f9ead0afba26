public class Achievement
{
    public int    Id;
    //1 广告 2 存活周数 3 属性 4 事件 5 登录天数 6 天赋
    public int    Type;
    public string Name;
    /// <summary>
    /// "&" marks where the progress counter goes.
    /// </summary>
    public string Describe;
    public int    UnlockValue;
    //奖励属性点
    public int    EffectValue;
    /// <summary>
    /// The attribute, event or talent ids counted; types without ids list one placeholder id.
    /// </summary>
    public int[]  TypeLimit;
}
