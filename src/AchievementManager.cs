using System.Collections.Generic;
using System.Linq;

public static class AchievementManager
{
    /// <summary>
    /// Updates the progress of every achievement of these types still in the player's list, one
    /// value per TypeLimit id; those reached (every value at least UnlockValue, type 6 every talent
    /// carried) are marked, removed from the list and returned.
    /// </summary>
    public static List<Achievement> CheckIsReachAchievement(Player player, params int[] types)
    {
        var reached = new List<Achievement>();
        foreach (var type in types)
        {
            if (!player.Data.AllAchievements.TryGetValue(type, out var achievements)) continue;
            foreach (var achievement in achievements.Values)
            {
                var progress = player.Data.GetAchievementProgress(type, achievement.Id);
                foreach (var id in achievement.TypeLimit)
                {
                    progress.Progress[id] = GetProgress(player, type, id);
                }

                var unlockValue = type == 6 ? 1 : achievement.UnlockValue;
                if (achievement.TypeLimit.All(id => progress[id] >= unlockValue))
                {
                    progress.IsGetAward = true;
                    reached.Add(achievement);
                }
            }
        }
        // Removed after the loops, as a dictionary cannot change while it is enumerated.
        reached.ForEach(player.Data.RemoveAwardAchievement);
        return reached;
    }

    private static int GetProgress(Player player, int type, int id)
    {
        switch (type)
        {
            case 1:  return player.Data.WatchAdCount;
            case 2:  return player.SurvivalTime - MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.InitTime;
            case 3:  return player[id];
            case 4:  return player.Events.Count(eventId => eventId == id);
            case 5:  return player.Data.LoginDayCount;
            default: return player.TalentIds.Contains(id) ? 1 : 0;
        }
    }
}
