/*
 * Holds the saved player state: counters, spendable points, per-achievement progress and the six
 * starting attributes. Init builds a fresh state from the loaded configuration, with one unclaimed
 * progress entry for each achievement in a copy of the achievement table. The lookup and removal
 * helpers then work on these collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAttribute
{
    //属性id
    public int Id;
    //值
    public int Value;

    public PlayerAttribute(int id, int value)
    {
        this.Id    = id;
        this.Value = value;
    }
}

public class PlayerData
{
    public int Level;
    public int LoginDayCount;
    /// <summary>
    /// 存活次数
    /// </summary>
    public int ThroughCount;
    /// <summary>
    /// 观看广告次数
    /// </summary>
    public int WatchAdCount;

    public long LastLoginTimestamp;
    /// <summary>
    /// 总属性点
    /// </summary>
    private int _availableAttributeCount;

    /// <summary>
    /// Clamps negatives to 0 with no upper bound, so -4 stores 0. It then flags AttributeChange and
    /// reports the stored count.
    /// </summary>
    public             int AvailableAgnPtValue
    {
        get => _availableAttributeCount;
        set
        {
            if (value < 0)
            {
                _availableAttributeCount = 0;
            }
            else
            {
                _availableAttributeCount = value;
            }

            if (_availableAttributeCount > 0)
            {
                AttributeChange.MoreAttribute(true);
            }
            else
            {
                AttributeChange.MoreAttribute(false);
            }
            //强行解耦

            SingleBase<PlayerEvent>.Instance.RemainingAttributeCountChange(_availableAttributeCount);
        }
    }

    public int ExperienceValue;
    public List<AchievementProgress> AchievementProgress;

    /// <summary>
    /// 全部成就
    /// </summary>
    public Dictionary<int, Dictionary<int, Achievement>> AllAchievements;
    /// <summary>
    /// 玩家属性
    /// </summary>
    public Dictionary<int, PlayerAttribute> Attributes;

    public void Init()
    {
        ThroughCount  = 0;
        LoginDayCount = 1;
        AllAchievements = MonoSingle<LoadAllData>.Instance.Achievements.Achievements.Copy();
        AchievementProgress = new List<AchievementProgress>();
        foreach (var allAchievement in AllAchievements)
        {
            foreach (var achievement in allAchievement.Value)
            {
                // One entry per achievement, with empty progress and the award not yet collected.
                this.AchievementProgress.Add(new AchievementProgress()
                {
                    TypeId = allAchievement.Key,
                    AchiId = achievement.Key,
                    Progress = new Dictionary<int, int>(),
                    IsGetAward = false
                });
            }
        }
        // Ids 1 to 6 are filled from InitAttributes; these are the entries Player.InitAttribute
        // later copies into its floor table.
        Attributes = new Dictionary<int, PlayerAttribute>
        {
            [1] = MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.InitAttributes[1],
            [2] = MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.InitAttributes[2],
            [3] = MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.InitAttributes[3],
            [4] = MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.InitAttributes[4],
            [5] = MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.InitAttributes[5],
            [6] = MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.InitAttributes[6]
        };
    }
    
    
    /// <summary>
    /// Linear search that returns the first entry matching both type and id, or null when none
    /// does.
    /// </summary>
    public AchievementProgress GetAchievementProgress(int type, int id)
    {
        foreach (var achievementProgress in AchievementProgress)
        {
            if (achievementProgress.TypeId == type && achievementProgress.AchiId == id)
            {
                return achievementProgress;
            }
        }
        return null;
    }
    
    public void RemoveAwardAchievement(Achievement achievement)
    {
        // Removes only from AllAchievements and leaves the matching entry in AchievementProgress.
        // Throws KeyNotFoundException if the type key is missing.
        AllAchievements[achievement.Type].Remove(achievement.Id);
    }
}
