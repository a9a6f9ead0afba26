/// <summary>
/// Holds one attribute's name; AttributeList keys these by attribute id.
/// </summary>
public class AttributeItem
{
    //属性名
    public string Name;
}
