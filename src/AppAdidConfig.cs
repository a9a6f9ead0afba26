using System.Collections.Generic;

public class AppAdidConfig
{
    /// <summary>
    /// 渠道 -> 广告位 -> 广告代码位id
    /// </summary>
    public Dictionary<SDKChannelType, Dictionary<string, string>> ChannelAdIds;
}
