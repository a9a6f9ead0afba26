/*
 * Looks up one achievement by type, then by id, and reports a miss as false instead of throwing.
 */
using System.Collections.Generic;

public class AchievementContainer
{
    /// <summary>
    /// 类型 -> id -> 成就
    /// </summary>
    public Dictionary<int, Dictionary<int, Achievement>> Achievements;

    public bool GetAchievement(int type, int id, out Achievement achievement)
    {
        // Set first because the out parameter must be assigned even when the type lookup fails.
        achievement = null;
        return Achievements.TryGetValue(type, out var achievements) && achievements.TryGetValue(id, out achievement);
    }
}
