/// <summary>
/// Two underline placements: along the bottom or through the center.
/// </summary>
public enum UnderLineType
{
    Bottom,
    Center
}
