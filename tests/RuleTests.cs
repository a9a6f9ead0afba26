/*
 * Checks game rules against a game booted once per process. The Booted fixture points the
 * persistent data path at a fresh temp directory, registers and builds the scenes, and pumps
 * frames until the scene-load end event fires; it deletes the directory on dispose. The "booted"
 * collection runs these tests one at a time against that shared static state. Game code is driven
 * through Booted.OnHost. Most tests change singletons (saved player data, the event container, the
 * event table, GameState flags) and put back what they read in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The game booted once in this process, as the start boots it, for the rule tests. The engine and the game keep
/// static state, so these tests run alone (after the parallel ones) and set what they read.
/// </summary>
public sealed class Booted : IDisposable
{
    /// <summary>
    /// The field initializer runs before the constructor body, so the directory exists by the time
    /// the environment variable names it. Dispose later deletes the whole tree recursively.
    /// </summary>
    private readonly string _dir = Directory.CreateTempSubdirectory("rules").FullName;

    public Booted()
    {
        // This is set before any scene is built, and it names the same directory that Dispose
        // removes.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _dir);
        // The flag is captured by the handler and by the loop condition. The handler is attached
        // only after Build, so it sees the load that Build starts.
        bool loaded = false;
        OnHost(() =>
        {
            Host.RegisterScene("Gaming", Scenes.Gaming);
            Host.Build(Scenes.Boot);
            MonoSingle<SceneLoad>.Instance.SceneLoadEndEvent += () => loaded = true;
            // At most 300 calls of Host.Run(0.1f). The loop stops on the first frame after the
            // handler sets the flag.
            for (int i = 0; i < 300 && !loaded; i++)
            {
                Host.Run(0.1f);
            }
            // One more half second of frames runs whether or not the load ended. The assertion
            // below then fails the fixture if the loop ran out.
            Host.Run(0.5f);
        });
        // A failing assertion in the fixture constructor fails every test in the collection.
        Assert.True(loaded, "the Gaming scene did not load");
    }

    /// <summary>
    /// Runs game code on the frame loop's context (a frame first), so that what it awaits comes back on later
    /// frames; the test's own context is put back afterwards.
    /// </summary>
    public static void OnHost(Action action)
    {
        // The context is captured before RunFrame, because the frame loop may install its own. The
        // finally restores it even when an assertion inside the action throws.
        var context = SynchronizationContext.Current;
        try
        {
            Host.RunFrame();
            action();
        }
        finally
        {
            // Without this, later test code would keep running on the frame loop's context.
            SynchronizationContext.SetSynchronizationContext(context);
        }
    }

    public void Dispose() => Directory.Delete(_dir, true);
}

/// <summary>
/// The name matches the [Collection("booted")] on RuleTests. ICollectionFixture makes xUnit build
/// one Booted for the whole collection and dispose it after the last test.
/// </summary>
[CollectionDefinition("booted", DisableParallelization = true)]
public class BootedCollection : ICollectionFixture<Booted>
{
}

/// <summary>
/// The rules that a game rests on: the choice of events, the attribute rules of a life, achievements, login days,
/// level-up, and how a panel under a pop-up is paused or hidden.
/// </summary>
[Collection("booted")]
public class RuleTests
{
    /// <summary>
    /// Read through the singleton on every access, so it always reflects the loaded data.
    /// </summary>
    private static GameInitValueAndLimit Limits => MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit;

    private static PlayerData Saved => MonoSingle<UserPrefsManager>.Instance.PlayerData;

    /// <summary>
    /// Every property is left at its default. Event fills both condition slots with this when no
    /// conditions are given.
    /// </summary>
    private static readonly RandomCondition Always = new RandomCondition();

    /// <summary>
    /// Builds a condition on attribute 1, the attribute the event tests set through NewPlayer.
    /// </summary>
    private static RandomCondition Health(TimeConditionType type, int min, int max) =>
        new RandomCondition { AttributeId = 1, ConditionType = type, MinValue = min, MaxValue = max };

    /// <summary>
    /// Every built event can be drawn (CanUse is true) and advances the player by one week
    /// (TimeEffect 1). It has no talents and no jumps unless given. Because effects is a params
    /// array, it is an empty array, not null, when no effects are passed.
    /// </summary>
    private static EffectEvent Event(int id, int weight, TimeConditionType time = TimeConditionType.None, int min = 0,
        int max = 0, RandomCondition[] conditions = null, TalentCondition[] talents = null, int[] jumps = null,
        params PlayerAttribute[] effects) => new EffectEvent
    {
        Id = id, Dialogue = "事件" + id, CanUse = true, TimeEffect = 1,
        TimeCondition = new TimeCondition { ConditionType = time, MinTime = min, MaxTime = max },
        AttributeConditions = conditions ?? new[] { Always, Always }, TalentConditions = talents ?? new TalentCondition[0],
        AttributeEffects = effects, DirectJumpEvents = jumps ?? new int[0], Weight = weight
    };

    /// <summary>A player at a week, every attribute at 5, not yet started by PlayerManager.</summary>
    private static Player NewPlayer(int week)
    {
        // Attributes 1 to 6 are set; attribute 0 is left out of the dictionary.
        var player = new Player();
        for (int i = 1; i <= 6; i++)
        {
            player.GamingAttributesDict[i] = 5;
        }
        Week(player, week);
        return player;
    }

    /// <summary>
    /// SurvivalTime is set by reflection on the property found by name. This lets a test place a
    /// player at any week without running events.
    /// </summary>
    private static void Week(Player player, int week) => typeof(Player).GetProperty(nameof(Player.SurvivalTime)).SetValue(player, week);

    /// <summary>
    /// Event 1 carries the condition under test. Event 2 sits at week 12 only, and the None row
    /// shows event 1 is still found there. For Specify 3,4 the weeks are 3 plus multiples of 4: 3,
    /// 7, 11, 15, and 39 = 3 + 4 × 9, while 40 is not.
    /// </summary>
    [Theory]
    [InlineData(TimeConditionType.None, 0, 0, "0 1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16 39 40")]
    [InlineData(TimeConditionType.Equal, 4, 0, "4")]
    [InlineData(TimeConditionType.LessOrEqual, 0, 3, "0 1 2 3")]
    [InlineData(TimeConditionType.GreaterOrEqual, 8, 0, "8 9 10 11 12 13 14 15 16 39 40")]
    [InlineData(TimeConditionType.Interval, 2, 5, "2 3 4 5")]
    [InlineData(TimeConditionType.Specify, 3, 4, "3 7 11 15 39")]
    public void EventsFallInTheWeeksOfTheirTimeCondition(TimeConditionType type, int min, int max, string weeks)
    {
        var container = new EventContainer();
        container.AddEffectEvent(Event(1, 1, type, min, max));
        container.AddEffectEvent(Event(2, 1, TimeConditionType.Equal, 12));
        container.GroupAllDay();
        // Weeks 0 to 16 and then 39 and 40 are sampled, in that order, which is the order of the
        // expected strings.
        var found = Enumerable.Range(0, 17).Append(39).Append(40).Where(w => container.GetDayEvents(w).Any(e => e.Id == 1));
        Assert.Equal(weeks, string.Join(" ", found));
    }

    /// <summary>
    /// Attribute 3 is 5. Equal and GreaterOrEqual compare with MinValue, LessOrEqual with MaxValue,
    /// and Interval with both ends inclusive, so [2,5] holds and [6,9] does not. Attribute 0 is
    /// absent from the player, and its row still expects the condition to hold.
    /// </summary>
    [Theory]
    [InlineData(0, TimeConditionType.Equal, 9, 9, true)]
    [InlineData(3, TimeConditionType.Equal, 5, 0, true)]
    [InlineData(3, TimeConditionType.Equal, 4, 0, false)]
    [InlineData(3, TimeConditionType.LessOrEqual, 0, 5, true)]
    [InlineData(3, TimeConditionType.LessOrEqual, 0, 4, false)]
    [InlineData(3, TimeConditionType.GreaterOrEqual, 5, 0, true)]
    [InlineData(3, TimeConditionType.GreaterOrEqual, 6, 0, false)]
    [InlineData(3, TimeConditionType.Interval, 2, 5, true)]
    [InlineData(3, TimeConditionType.Interval, 6, 9, false)]
    public void AttributeConditionsCompareTheCurrentValue(int attribute, TimeConditionType type, int min, int max, bool holds)
    {
        var player = NewPlayer(1);
        player.GamingAttributesDict[3] = 5;
        var condition = new RandomCondition { AttributeId = attribute, ConditionType = type, MinValue = min, MaxValue = max };
        Assert.Equal(holds, condition.UpToCondition(player));
    }

    [Fact]
    public void TheNextEventKeepsTalentAndAttributeConditionsAndWeights()
    {
        // Week 60 holds these and, of the game's events, at most endings of weight 1.
        var events = new[]
        {
            Event(6001, 100, TimeConditionType.Equal, 60, talents: new[] { new TalentCondition { TalentId = 1, ConditionType = TalentConditionType.Must } }),
            Event(6002, 100, TimeConditionType.Equal, 60, talents: new[] { new TalentCondition { TalentId = 1, ConditionType = TalentConditionType.Not } }),
            Event(6003, 100, TimeConditionType.Equal, 60, talents: new[] { new TalentCondition { TalentId = 2, ConditionType = TalentConditionType.Possible } }),
            Event(6004, 100, TimeConditionType.Equal, 60),
            Event(6005, 100, TimeConditionType.Equal, 60, conditions: new[] { Health(TimeConditionType.Equal, 9, 0), Always }),
            Event(6006, 100, TimeConditionType.Equal, 60, conditions: new[] { Always, Health(TimeConditionType.GreaterOrEqual, 6, 0) }),
            Event(6007, 100, TimeConditionType.Equal, 60, conditions: new[] { Health(TimeConditionType.Interval, 4, 6), Health(TimeConditionType.LessOrEqual, 0, 5) }),
        };
        foreach (var e in events)
        {
            SingleBase<EventContainer>.Instance.AddEffectEvent(e);
        }
        SingleBase<EventContainer>.Instance.GroupAllDay();
        // Attribute 1 is 5. So 6005 (equal to 9) and 6006 (at least 6) fail, while 6007 holds: 5
        // lies in [4,6] and is at most 5.
        var player = NewPlayer(60);
        Dictionary<int, int> Draw(params int[] talents)
        {
            player.TalentIds = talents;
            // Draws of the game's own events are ignored; only ids 6001 to 6007 are counted.
            var counts = Enumerable.Range(6001, 7).ToDictionary(id => id, _ => 0);
            for (int i = 0; i < 4000; i++)
            {
                int id = SingleBase<GetNextEvent>.Instance.GetEvent(player).Id;
                if (counts.ContainsKey(id)) counts[id]++;
            }
            return counts;
        }

        // With talent 1, 6001 (Must) appears and 6002 (Not) does not. Having talent 2 makes 6003
        // come up about twice as often as 6004 (ratio 1.6 to 2.5). Without it the two come up
        // about equally (0.75 to 1.33).
        var carried = Draw(1, 2, 0);
        Assert.Equal(new[] { 6001, 6003, 6004, 6007 }, carried.Where(c => c.Value > 0).Select(c => c.Key));
        Assert.InRange(carried[6003] / (double)carried[6004], 1.6, 2.5);
        var free = Draw(3, 4, 5);
        Assert.Equal(new[] { 6002, 6003, 6004, 6007 }, free.Where(c => c.Value > 0).Select(c => c.Key));
        Assert.InRange(free[6003] / (double)free[6004], 0.75, 1.33);
    }

    [Fact]
    public void DirectJumpsReachUnusableEventsWhoseConditionsHoldAndTapsWait()
    {
        // Unusable events are in no week's draw.
        var table = MonoSingle<LoadAllData>.Instance.EventList.GameEvents;
        // The game's table must hold at least one unusable event. None of them may appear in the
        // draws of weeks 0 to 29.
        Assert.Contains(table.Values, e => !e.CanUse);
        Assert.All(Enumerable.Range(0, 30), w => Assert.DoesNotContain(SingleBase<EventContainer>.Instance.GetDayEvents(w), e => !e.CanUse));

        // A weight of a million makes 7001 the draw of week 70 whatever else the game holds there.
        // It jumps to 7002 and then 7003.
        var start = Event(7001, 1_000_000, TimeConditionType.Equal, 70, jumps: new[] { 7002, 7003 });
        var chain = new[]
        {
            Event(7002, 1, conditions: new[] { Health(TimeConditionType.GreaterOrEqual, 99, 0), Always }),
            Event(7003, 1, jumps: new[] { 7004 }),
            Event(7004, 1)
        };
        SingleBase<EventContainer>.Instance.AddEffectEvent(start);
        SingleBase<EventContainer>.Instance.GroupAllDay();
        var player = NewPlayer(70);
        try
        {
            // The chain goes only into the table, marked unusable, and not into the container. So
            // it can be reached only through a jump.
            foreach (var e in chain)
            {
                e.CanUse = false;
                table[e.Id] = e;
            }
            // Sleeps until just past the next whole second of Game.Now. For example, at 100.3 it
            // sleeps 0.72 s and wakes at 101.02. The two calls that follow then fall within one
            // second, and only the first adds an event.
            Thread.Sleep(TimeSpan.FromSeconds(1.02 - Game.Now % 1));
            Booted.OnHost(() => player.RunNext());
            Booted.OnHost(() => player.RunNext());
            Assert.Equal(new[] { 7001 }, player.Events);
            Thread.Sleep(1100);
            // While GameSetting is set, a call adds nothing. It also does not use up the wait: the
            // call right after it, with no sleep, runs.
            GameState.GameSetting = true;
            Booted.OnHost(() => player.RunNext());
            Assert.Single(player.Events);
            GameState.GameSetting = false;
            // 7002 is skipped because its condition needs attribute 1 at 99 or more, so the jump
            // goes to 7003. The next call follows 7003's jump to 7004. Three events of one week
            // each take the player from 70 to 73.
            Booted.OnHost(() => player.RunNext());
            Thread.Sleep(1100);
            Booted.OnHost(() => player.RunNext());
            Assert.Equal(new[] { 7001, 7003, 7004 }, player.Events);
            Assert.Equal(73, player.SurvivalTime);

            // A new life drops a jump still pending.
            Week(player, 70);
            Thread.Sleep(1100);
            // This draws 7001 again, leaving a jump to 7003 pending. Init must clear both that
            // jump and the event list, or the next call would give 7003.
            Booted.OnHost(() => player.RunNext());
            Booted.OnHost(() => player.Init(Limits));
            Week(player, 70);
            Thread.Sleep(1100);
            Booted.OnHost(() => player.RunNext());
            Assert.Equal(new[] { 7001 }, player.Events);

            // A jump none of whose targets' conditions hold gives the week's draw.
            start.DirectJumpEvents = new[] { 7002 };
            SingleBase<EventContainer>.Instance.AddEffectEvent(Event(7005, 1_000_000, TimeConditionType.Equal, 71));
            SingleBase<EventContainer>.Instance.GroupAllDay();
            Booted.OnHost(() => player.Init(Limits));
            Week(player, 70);
            Thread.Sleep(1100);
            Booted.OnHost(() => player.RunNext());
            Thread.Sleep(1100);
            Booted.OnHost(() => player.RunNext());
            Assert.Equal(new[] { 7001, 7005 }, player.Events);
        }
        finally
        {
            GameState.GameSetting = false;
            foreach (var e in chain)
            {
                table.Remove(e.Id);
            }
        }
    }

    [Fact]
    public void PlayerAttributesKeepCapsFloorsAndFreePoints()
    {
        // Builds a talent of the given type with one effect on one attribute.
        Talent Talent(int type, int attribute, int value) => new Talent
        {
            TalentType = type, Effects = new[] { new EffectAttribute { EffectAttributeId = attribute, EffectAttributeValue = value } }
        };
        var player = new Player();
        // The cap of attribute 2 and the free points expected after the talent that adds 5.
        // Attribute 4's saved start value is kept so the finally can restore it.
        int cap = Limits.InitAttributesMax[2].Value, points = Limits.DefaultInitAgnPt + 5;
        var saved = Saved.Attributes[4].Value;
        Booted.OnHost(() =>
        {
            try
            {
                player.Init(Limits);
                player.ResetPlayerStartAttribute();
                Saved.Attributes[4].Value = 3;
                // The saved start value of 3 becomes both the default and the current value of
                // attribute 4.
                player.InitAttribute();
                Assert.Equal((3, 3), (player.DefaultAttributesDict[4], player[4]));
                // The expected tuple shows the following. A type-1 talent raising attribute 2 by
                // cap + 5 stops at the cap. The effect on attribute 7 adds 5 free points. The
                // type-0 talent leaves attribute 1 at 0 at this stage.
                player.AddTalent(new SelectTalentEvent { Talents = new[] { Talent(1, 2, cap + 5), Talent(1, 7, 5), Talent(0, 1, 3) } });
                Assert.Equal((cap, cap, 0, points), (player.DefaultAttributesDict[2], player[2], player[1], player.AvailableAttributeCount));

                // An attribute can't go above its cap or below its default. Attribute 2's default
                // is now the cap, so both steps leave it there. Attribute 4 moves between 3 and 4,
                // and attribute 1 between 0 and 1. Each point given back returns to the free pool.
                Assert.Equal(cap, player.ChangeAttribute(2, 1));
                Assert.Equal(cap, player.ChangeAttribute(2, -1));
                Assert.Equal(4, player.ChangeAttribute(4, 1));
                Assert.Equal(3, player.ChangeAttribute(4, -1));
                Assert.Equal(3, player.ChangeAttribute(4, -1));
                Assert.Equal(1, player.ChangeAttribute(1, 1));
                Assert.Equal(0, player.ChangeAttribute(1, -1));
                Assert.Equal(0, player.ChangeAttribute(1, -1));
                Assert.Equal(points, player.AvailableAttributeCount);

                Assert.Equal((cap, cap), (player.ChangeAttribute(3, cap), player.ChangeAttribute(6, cap)));
                int left = points - 2 * cap;
                // An amount above the free points is refused whole, not partly applied. For
                // example, with 20 free points and a cap of 8, left is 4: asking 5 gives 0 and
                // asking 4 gives 4. With no points left, a raise of 1 returns 0.
                Assert.Equal(0, player.ChangeAttribute(5, left + 1));
                Assert.Equal(left, player.ChangeAttribute(5, left));
                Assert.Equal((0, 0), (player.ChangeAttribute(1, 1), player.AvailableAttributeCount));

                player.WatchAd();
                Assert.Equal(5, player.AvailableAttributeCount);
                player.ResetGamingAttribute();
                // Resetting returns every spent point, points + 5 in all after the ad, but keeps
                // attribute 2 at its talent-raised default.
                Assert.Equal((0, cap, points + 5), (player[3], player[2], player.AvailableAttributeCount));
                player.WatchAd();
                player.WatchAd();
                player.WatchAd();
                // Three more ads meet the ceiling InitAgnPtMax.
                Assert.Equal(Limits.InitAgnPtMax, player.AvailableAttributeCount);

                // While the fate wheel is on, attribute 2 may go below its default.
                GameState.FateWheel = true;
                Assert.Equal(cap - 1, player.ChangeAttribute(2, -1));
                GameState.FateWheel = false;

                // In a life the caps are higher and the floor is 0.
                player.EffectPlayer(Event(1, 1, effects: new PlayerAttribute(3, 50)), out _);
                Assert.Equal(Limits.PlayingAttributesCanMax[3].Value, player[3]);
                player.EffectPlayer(Event(2, 1, effects: new PlayerAttribute(3, -99)), out _);
                Assert.Equal(0, player[3]);

                player.Init(Limits);
                Assert.Equal(Limits.DefaultInitAgnPt, player.AvailableAttributeCount);
            }
            finally
            {
                GameState.FateWheel = false;
                Saved.Attributes[4].Value = saved;
            }
        });
    }

    [Theory]
    [InlineData(1, new[] { 0 }, 3, new[] { 2 })]
    [InlineData(2, new[] { 0 }, 5, new[] { 4 })]
    [InlineData(3, new[] { 1, 2 }, 3, new[] { 5, 2 })]
    [InlineData(4, new[] { 101, 102 }, 2, new[] { 2, 1 })]
    [InlineData(5, new[] { 0 }, 3, new[] { 2 })]
    [InlineData(6, new[] { 1, 2 }, 3, new[] { 1, 0 })]
    public void AchievementsAreReachedWhenEveryCountedValueIsThere(int type, int[] limits, int unlock, int[] below)
    {
        // Player values are set below the unlock value: 2 ads, 2 login days, week InitTime + 4,
        // attribute 2 at 2, events 101, 101 and 102, and talents 1, 5 and 0. Each reach action
        // lifts only the counted value of its type. In row 3, attribute 1 is already 5, above 3,
        // but the achievement waits for attribute 2. In row 6, talent 1 counts 1 and talent 2
        // counts 0 until the talents change.
        var player = NewPlayer(Limits.InitTime);
        var data = Saved;
        var keep = (data.AllAchievements, data.AchievementProgress, data.WatchAdCount, data.LoginDayCount);
        var achievement = new Achievement { Id = 99, Type = type, Name = "测试", Describe = "&", UnlockValue = unlock, EffectValue = 1, TypeLimit = limits };
        Action reach = type switch
        {
            1 => () => data.WatchAdCount++,
            2 => () => Week(player, Limits.InitTime + unlock),
            3 => () => player.GamingAttributesDict[2] = unlock,
            4 => () => player.Events.Add(102),
            5 => () => data.LoginDayCount++,
            _ => () => player.TalentIds = new[] { 5, 2, 1 }
        };
        data.WatchAdCount = 2;
        data.LoginDayCount = 2;
        Week(player, Limits.InitTime + 4);
        player.GamingAttributesDict[2] = 2;
        player.Events.AddRange(new[] { 101, 101, 102 });
        player.TalentIds = new[] { 1, 5, 0 };
        try
        {
            // Only this one achievement is offered, so the checks can report nothing else. The
            // original collections are restored by reference in the finally.
            data.AllAchievements = new Dictionary<int, Dictionary<int, Achievement>> { [type] = new Dictionary<int, Achievement> { [99] = achievement } };
            data.AchievementProgress = new List<AchievementProgress>
            {
                new AchievementProgress { TypeId = type, AchiId = 99, Progress = new Dictionary<int, int>() }
            };
            // The progress object is read before the checks. The assertions after the checks show
            // that they update this same object.
            var progress = data.GetAchievementProgress(type, 99);
            Assert.Empty(AchievementManager.CheckIsReachAchievement(player, 1, 2, 3, 4, 5, 6));
            Assert.Equal(below, limits.Select(id => progress[id]));
            Assert.False(progress.IsGetAward);

            reach();
            // A check over the other five types neither reports the achievement nor awards it. The
            // check of its own type reports it once, marks the award, and removes it from the
            // offered set, so a second check is empty.
            Assert.Empty(AchievementManager.CheckIsReachAchievement(player, Enumerable.Range(1, 6).Where(t => t != type).ToArray()));
            Assert.Equal(new[] { achievement }, AchievementManager.CheckIsReachAchievement(player, type));
            Assert.True(progress.IsGetAward);
            Assert.Empty(data.AllAchievements[type]);
            Assert.Empty(AchievementManager.CheckIsReachAchievement(player, type));
        }
        finally
        {
            (data.AllAchievements, data.AchievementProgress, data.WatchAdCount, data.LoginDayCount) = keep;
        }
    }

    [Fact]
    public void LoginDaysStayWithinADay()
    {
        using var game = new Game();
        var save = Game.NewSave();
        // Game.Now counts in seconds, so 23 × 3600 puts the last login 23 hours back, under a day.
        long stamp = (long)Game.Now - 23 * 3600;
        save["LastLoginTimestamp"] = stamp;
        game.Save = save;
        game.Start();
        game.Quit();
        // The count is expected to read 1 and the stored timestamp to keep the old stamp after a
        // start and quit.
        Assert.Equal((1, stamp), ((int)game.Save["LoginDayCount"], (long)game.Save["LastLoginTimestamp"]));
    }

    /// <summary>
    /// Level 0 needs 5 experience: 5 gives level 1, 0 left and 2 points, while 4 stays put even
    /// with the ad reward. From level 1, 35 gives level 2 with 25 left, so that step costs 10, and
    /// it grants 3 points.
    /// </summary>
    [Theory]
    [InlineData(0, 5, false, 1, 0, 2)]
    [InlineData(0, 4, true, 0, 4, 0)]
    [InlineData(1, 35, false, 2, 25, 3)]
    public void LevelUpNeedsTheExperienceAndCarriesTheRest(int level, int experience, bool ad, int newLevel, int left, int points)
    {
        var data = Saved;
        var keep = (data.Level, data.ExperienceValue, data.AvailableAgnPtValue);
        MonoSingle<UIManager>.Instance.TryGetUI(out UpLevel upLevel);
        MonoSingle<UIManager>.Instance.TryGetUI(out FateWheel wheel);
        // The level-up button sits under the wheel at Bg/LevelUp. It is interactable only when the
        // experience reaches the next level's requirement, both before and after the level-up.
        var button = wheel.transform.Find("Bg/LevelUp").GetComponent<UnityEngine.UI.Button>();
        try
        {
            (data.Level, data.ExperienceValue, data.AvailableAgnPtValue) = (level, experience, 0);
            Booted.OnHost(() =>
            {
                wheel.RefreshAfterUpdateLevel(data);
                Assert.Equal(newLevel > level, button.interactable);
                upLevel.OnShow();
                if (ad)
                {
                    upLevel.OnGetReward();
                }
                upLevel.OnHide();
            });
            Assert.Equal((newLevel, left, points), (data.Level, data.ExperienceValue, data.AvailableAgnPtValue));
            Assert.Equal(left >= MonoSingle<LoadAllData>.Instance.LevelData.Levels[newLevel].NextLevelExperienceValue, button.interactable);
        }
        finally
        {
            // Half a second of frames runs on the host before the saved values are put back.
            Booted.OnHost(() => Host.Run(0.5f));
            (data.Level, data.ExperienceValue, data.AvailableAgnPtValue) = keep;
        }
    }

    [Theory]
    [InlineData(NextOperate.Show, true)]
    [InlineData(NextOperate.Close, false)]
    public void APanelUnderAPopUpIsPausedOrHidden(NextOperate operate, bool stays)
    {
        MonoSingle<UIManager>.Instance.TryGetUI(out MainMenu menu);
        // The boot leaves the main menu showing.
        Assert.True(menu.IsShowing);
        Booted.OnHost(() =>
        {
            // Pausing with Show keeps the panel visible and clickable (alpha 1, raycasts on).
            // Pausing with Close hides it (alpha 0, raycasts off). Half a second of frames runs
            // before the state is read.
            menu.OnPause(operate);
            Host.Run(0.5f);
        });
        Assert.Equal((stays, stays ? 1f : 0f, stays), (menu.IsShowing, menu.CanvasGroup.alpha, menu.CanvasGroup.blocksRaycasts));
        Booted.OnHost(() =>
        {
            // Resuming restores the shown, visible, clickable state after either kind of pause.
            menu.OnResume(operate);
            Host.Run(0.5f);
        });
        Assert.Equal((true, 1f, true), (menu.IsShowing, menu.CanvasGroup.alpha, menu.CanvasGroup.blocksRaycasts));
    }
}
