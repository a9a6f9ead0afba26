namespace ByteDance.Union
{
    /// <summary>
    /// default(AdLoadType) is 0, which matches none of the named members.
    /// </summary>
    public enum AdLoadType
    {
        Unknown = -1,   // 未知
        PreLoad = 1,    // 预加载
        Load = 3        // 即时加载
    }
}
