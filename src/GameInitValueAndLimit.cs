using System.Collections.Generic;

/// <summary>
/// 公共配置: the start week, the free points and the attribute caps, keyed by attribute id.
/// </summary>
public class GameInitValueAndLimit
{
    public int InitTime;
    public int DefaultInitAgnPt;
    public int InitAgnPtMax;
    public Dictionary<int, PlayerAttribute> InitAttributes;
    public Dictionary<int, PlayerAttribute> InitAttributesMax;
    public Dictionary<int, PlayerAttribute> PlayingAttributesCanMax;
}
