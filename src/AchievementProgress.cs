/*
 * Holds one achievement's value for each TypeLimit id and whether its award was taken.
 */
using System.Collections.Generic;

public class AchievementProgress : IData
{
    public int TypeId;
    public int AchiId;
    /// <summary>
    /// TypeLimit id -> value
    /// </summary>
    public Dictionary<int, int> Progress;
    public bool IsGetAward;

    /// <summary>
    /// Ids never recorded read as 0.
    /// </summary>
    public int this[int id] => Progress.TryGetValue(id, out var value) ? value : 0;
}
