/// <summary>
/// An attribute condition of an event. Attribute id 0 always holds; otherwise the player's current
/// value is compared as a time condition compares the week.
/// </summary>
public class RandomCondition
{
    public int AttributeId;
    public TimeConditionType ConditionType;
    public int MinValue;
    public int MaxValue;

    public bool UpToCondition(Player player)
    {
        return AttributeId == 0 || IsMeet(ConditionType, player[AttributeId], MinValue, MaxValue);
    }

    /// <summary>
    /// None always holds. Specify holds every max steps from min, for example min 3 and max 4 give
    /// 3, 7, 11.
    /// </summary>
    public static bool IsMeet(TimeConditionType type, int value, int min, int max)
    {
        switch (type)
        {
            case TimeConditionType.Equal:          return value == min;
            case TimeConditionType.LessOrEqual:    return value <= max;
            case TimeConditionType.GreaterOrEqual: return value >= min;
            case TimeConditionType.Interval:       return value >= min && value <= max;
            case TimeConditionType.Specify:        return value >= min && (value - min) % max == 0;
            default:                               return true;
        }
    }
}
