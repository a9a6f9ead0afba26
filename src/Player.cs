/*
 * Holds one run for the player: survival time, events met, chosen talent ids, and two attribute
 * tables (per-id start floors and current in-game values). A run starts with Init, then
 * ResetPlayerStartAttribute, then InitAttribute, which copies saved attributes into both tables.
 * Talents and ad rewards add to spendable points, which ChangeAttribute spends. RunNext then draws
 * and applies events until one ends the run, reporting changes through PlayerEvent delegates and
 * achievement checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 玩家数据
/// </summary>
public class Player
{
    public int SurvivalTime { get; private set; }

    public List<int> Events      { get; private set; } = new List<int>();
    public int[]     TalentIds = new int[3];

    public PlayerData Data => MonoSingle<UserPrefsManager>.Instance.PlayerData;

    private int _availableAttributeCount;
    public  int AvailableAttributeCount
    {
        get => _availableAttributeCount;
        // Clamps to 0..InitAgnPtMax: with a max of 20, 25 stores 20 and -3 stores 0. It then flags
        // AttributeChange by whether points remain and reports the stored count.
        private set
        {
            Debug.Log("value : " + value);
            if (value > MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.InitAgnPtMax)
            {
                _availableAttributeCount = MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.InitAgnPtMax;
            }
            else if (value < 0)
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

    public bool IsDead { get; private set; }

    public Dictionary<int, int> DefaultAttributesDict => _defaultAttributesDict;
    public Dictionary<int, int> GamingAttributesDict = new Dictionary<int, int>();

    private Dictionary<int, int> _defaultAttributesDict = new Dictionary<int, int>();

    /// <summary>
    /// _talentEffectInit collects points from talent effects with attribute id 7, and _adEffectInit
    /// collects ad points. Both are added back when ResetGamingAttribute recomputes the spendable
    /// count.
    /// </summary>
    private int _talentEffectInit;
    private int _adEffectInit;

    public int this[int id] => GamingAttributesDict[id];

    /// <summary>
    /// Keeps _adEffectInit and _talentEffectInit at 0 before setting points, so earlier bonuses
    /// and a pending direct jump from the previous run are dropped.
    /// </summary>
    public void Init(GameInitValueAndLimit initValueAndLimit)
    {
        Debug.Log("player init");
        SurvivalTime                 = initValueAndLimit.InitTime;
        IsDead               = false;
        _talentEffectInit    = 0;
        _adEffectInit        = 0;
        AvailableAttributeCount = initValueAndLimit.DefaultInitAgnPt;
        Events.Clear();
        _previousEventDirectJump = null;
    }

    public void WatchAd()
    {
        Debug.Log("player watch ad + 5");
        // Kept separately so ResetGamingAttribute restores the bonus; the setter still caps the
        // count at InitAgnPtMax.
        _adEffectInit += 5;
        AvailableAttributeCount += 5;
    }

    public void ResetPlayerStartAttribute()
    {
        //设置初始属性阈值
        void ResetDefault()
        {
            _defaultAttributesDict.Clear();
            for (var i = 1; i <= 6; i++)
            {
                _defaultAttributesDict[i] = 0;
            }
        }
        //设置进入下一个时间段后的初始属性值
        void ResetGaming()
        {
            GamingAttributesDict.Clear();
            for (var i = 1; i <= 6; i++)
            {
                GamingAttributesDict[i] = 0;
            }
        }
        
        // Both tables end with keys 1 to 6 set to 0, which AddAttributeDictLimit needs because it
        // reads attDict[id] directly.
        ResetDefault();
        ResetGaming();
    }

    public void AddTalent(SelectTalentEvent selectTalent)
    {
        void TalentSelectChangeAttribute(int attributeId, int value)
        {
            if (attributeId < 1 || attributeId > 6) return;
            // Each effect is applied to both the floor table and the in-game table, each capped by
            // InitAttributesMax for that id.
            AddAttributeDictLimit(_defaultAttributesDict, attributeId, value,
                                  MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.InitAttributesMax[attributeId].Value);
            AddAttributeDictLimit(GamingAttributesDict,   attributeId, value,
                                  MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.InitAttributesMax[attributeId].Value);
        }

        Debug.Log("get new select talent : " + selectTalent.Talents.Length);
        TalentIds = selectTalent.Talents.Select(talent => talent.Id).ToArray();
        foreach (var talent in selectTalent.Talents)
        {
            // Talents with TalentType 0 or below change nothing.
            if (talent.TalentType > 0)
            {
                foreach (var talentEffect in talent.Effects)
                {
                    if (talentEffect.EffectAttributeId is >= 1 and <= 6)
                    {
                        TalentSelectChangeAttribute(talentEffect.EffectAttributeId, talentEffect.EffectAttributeValue);
                    }
                    else if (talentEffect.EffectAttributeId == 7)
                    {
                        _talentEffectInit += talentEffect.EffectAttributeValue;
                    }
                }
            }
        }
        // Points from id 7 effects join the spendable count here; the running total is also used
        // by ResetGamingAttribute.
        AvailableAttributeCount += _talentEffectInit;
    }

    /// <summary>
    /// Replaces the floor table with the saved attribute values, then copies them into the in-game
    /// table and recomputes spendable points.
    /// </summary>
    public void InitAttribute()
    {
        _defaultAttributesDict.Clear();
        foreach (var attribute in Data.Attributes)
        {
            _defaultAttributesDict.Add(attribute.Key, attribute.Value.Value);
        }

        ResetGamingAttribute();
    }


    //////////////////////////  游戏逻辑
    private void AddAttributeDictLimit(Dictionary<int, int> attDict, int id, int value, int maxValue)
    {
        // Clamps the new value to 0..maxValue and reports the real change as offset. Value 7 plus
        // 5 with max 10 stores 10 with offset 3; value 2 plus -5 stores 0 with offset -2.
        int offset = 0;
        var target = attDict[id] + value;
        if (target > maxValue)
        {
            offset = maxValue - attDict[id];
            attDict[id] = maxValue;
        }
        else if (target < 0)
        {
            offset = -attDict[id];
            attDict[id] = 0;
        }
        else
        {
            attDict[id] += value;
            offset = value;
        }

        SingleBase<PlayerEvent>.Instance.PlayerAttributeChange(id, attDict[id], offset, false);
    }

    public void ResetGamingAttribute()
    {
        // Keys missing from the floor table keep their current in-game value. Spendable points
        // return to the default plus the talent and ad bonuses.
        foreach (var attribute in _defaultAttributesDict)
        {
            GamingAttributesDict[attribute.Key] = attribute.Value;
        }

        AvailableAttributeCount = MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.DefaultInitAgnPt +
                               _talentEffectInit + _adEffectInit;
    }

    public void NoAttributeValue()
    {
        AvailableAttributeCount = 0;
        AttributeChange.MoreAttribute(false);
    }

    private long _lastEventTime;
    private int[] _previousEventDirectJump;
    public void RunNext()
    {
        // Accepts a step only when the timestamp has moved on since the last accepted call, and
        // records the new time only on success; equal timestamps are rejected.
        bool LastTime()
        {
            long current = TimeTool.GetTimeStamp(true);
            if (current - _lastEventTime > 0.5f)
            {
                _lastEventTime = current;
                return true;
            }
            return false;
        }
        
        // Does nothing once dead, while GameState.GameSetting is set, or when called again too
        // soon.
        if (IsDead || GameState.GameSetting || !LastTime()) return;

        EffectEvent effectEvent;
        //有直接跳转事件
        if (_previousEventDirectJump != null && _previousEventDirectJump.Length >= 1)
        {
            // Keeps only the direct-jump ids whose first two attribute conditions both hold for
            // this player.
            var candidateEvents = _previousEventDirectJump
                    .Where(effectEvent => 
                               MonoSingle<LoadAllData>.Instance.EventList.GameEvents[effectEvent].AttributeConditions[0].UpToCondition(this)
                            && MonoSingle<LoadAllData>.Instance.EventList.GameEvents[effectEvent].AttributeConditions[1].UpToCondition(this));
            // If no candidate qualifies, the event is drawn as usual.
            var candidates = candidateEvents.ToArray();
            effectEvent = candidates.Length > 0
                ? MonoSingle<LoadAllData>.Instance.EventList.GameEvents[GetIdByDirectCheck(candidates)]
                : SingleBase<GetNextEvent>.Instance.GetEvent(this);
        }
        else
        {
            effectEvent = SingleBase<GetNextEvent>.Instance.GetEvent(this);
        }

        // The jump list of the event just applied replaces the old one, so it only affects the
        // next call.
        if (EffectPlayer(effectEvent, out _previousEventDirectJump))
        {
            Debug.Log("send play is dead");
            Data.ThroughCount += 1;
            MonoSingle<EventSystemManager>.Instance.Send(new PlayerDeadEvent(this));
            GameState.DiaCanContinue = false;
        }
    }

    public void CheckLoginDayAchievement()
    {
        CheckIsAchievement(this, 5);
    }
    
    /// <summary>
    /// Applies attribute effects capped by PlayingAttributesCanMax, records the event, and returns
    /// true when the event ends the run. Survival time grows and achievement checks run only when
    /// the run goes on.
    /// </summary>
    public bool EffectPlayer(EffectEvent effectEvent, out int[] specificEvent)
    {
        foreach (var effect in effectEvent.AttributeEffects)
        {
            if (effect.Id != 0)
            {
                AddAttributeDictLimit(GamingAttributesDict, effect.Id, effect.Value,
                                      MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.PlayingAttributesCanMax[effect.Id].Value);
            }
        }
        
        SingleBase<PlayerEvent>.Instance.MeetNewEvent(SurvivalTime,effectEvent);
        
        Events.Add(effectEvent.Id);

        if (effectEvent.EndCheck)
        {
            Debug.Log("player is dead");
            specificEvent = effectEvent.DirectJumpEvents;
            IsDead        = true;
            return true;
        }
        //玩家存活
        SurvivalTime += effectEvent.TimeEffect;
        CheckIsAchievement(this, 3, 4, 6, 2);
        specificEvent = effectEvent.DirectJumpEvents;
        return false;
    }

    public int ChangeAttribute(int typeId, int value)
    {
        // A change is applied only if points remain and the new value lies between the floor and
        // InitAttributesMax. With floor 3, value 4 and a change of -2, the result 2 is below the
        // floor, so nothing changes. A negative value refunds points, and the floor is 0 while
        // GameState.FateWheel is set.
        if (AvailableAttributeCount - value >= 0)
        {
            var amount = GamingAttributesDict[typeId] + value;
            //如果不是初始属性修改 则允许减少阈值以下的值
            int low = GameState.FateWheel ? 0 : DefaultAttributesDict[typeId];
            if (amount >= low 
             && amount <= MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.InitAttributesMax[typeId].Value)
            {
                AvailableAttributeCount -= value;

                GamingAttributesDict[typeId] += value;
            }
        }

        // Returns the current value whether or not the change was applied.
        return GamingAttributesDict[typeId];
    }
    
    internal static int GetIdByDirectCheck(int[] effectEventIds)
    {
        var random = new System.Random();
        // Next(0, Length) picks an index from 0 to Length-1, so each id is equally likely; RunNext
        // only calls this with a non-empty array.
        var index = random.Next(0, effectEventIds.Length);
        return effectEventIds[index];
    }


    public void CheckAdIsAchievement()
    {
        CheckIsAchievement(this, 1);
    }
    
    private static void CheckIsAchievement(Player player, params int[] checkTypes)
    {
        // Shows the reached achievements together, then reports each one through UpAchievement.
        var list = AchievementManager.CheckIsReachAchievement(player, checkTypes);
        MonoSingle<AchievementPrompt>.Instance.ShowAchievement(list);
        foreach (var achievement in list)
        {
            SingleBase<PlayerEvent>.Instance.UpAchievement(achievement);
        }
    }
}
