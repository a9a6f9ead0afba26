/// <summary>
/// The attribute ids of the data tables.
/// </summary>
public enum AttributeType
{
    Health    = 1, //体质
    Intellect = 2, //智力
    Charm     = 3, //魅力
    Wealth    = 4, //家境
    Mood      = 5, //快乐
    Luck      = 6  //运气
}
