/*
 * Plays the game end to end, one xUnit fact per player action, and checks what the screen shows,
 * what the save and prefs hold and what the game prints. Each test makes a Game in a using block
 * and calls Start. It then drives the game with Do command strings such as "click Path", "tap",
 * "wait seconds", "hold", "slide" and "show", and reads the returned dump with Text, Texts and
 * Lines. Expected values are recomputed from the same JSON tables the game reads, through Data and
 * Talent, so the checks follow the tables rather than fixed numbers. Saves and prefs can be edited
 * between a Quit and the next Start to test loading.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using static Game;

/// <summary>
/// One test for each thing a player does, played through the start program as a player would: here the start-up,
/// the pages before a life and the save; LifeTests plays whole lives. Two classes, so that two games (each in its own
/// data folder) run side by side.
/// </summary>
public class PageTests
{
    /// <summary>
    /// Covers three starts: a fresh one, one that loads an edited save, and one on a save that
    /// fails to parse. Each phase ends with Quit so the next Start reads what was written.
    /// </summary>
    [Fact]
    public void StartUpMakesTheSaveShowsTheMenuAndReadsTheSaveLater()
    {
        using var game = new Game();
        game.Start();
        string show = game.Show();
        // Text gives the text shown at a path in the dump, or null when nothing is shown there,
        // which is how the loading screen's absence is checked next.
        Assert.Equal("主菜单", Text(show, "MainMenu/Bg/Title"));
        Assert.Null(Text(show, "LoadingCanvas/Text"));
        // A fresh save counts the first login day as 1 and holds six attributes, the six rows the
        // distribute pages use below.
        Assert.Equal(1, (int)game.Save["LoginDayCount"]);
        Assert.Equal(6, game.Save["Attributes"].Count());

        // The tables fill the cards; the ad ids of the channel load the page's ads.
        string start = game.Do("click Start", "click Card1/Select");
        // Do runs its commands in order and returns what was printed, so a log line can be
        // asserted directly.
        Assert.Contains("ad reward video 102000002 loaded", start);
        // Talent looks the flipped card's name up in the talent table; a non-null result shows the
        // card was filled from that table.
        Assert.NotNull(Talent(Text(game.Show(), "Card1/Select/Back/Name")));
        game.Quit();

        // Save is read and written as a whole JObject, so the edits only reach the game once the
        // copy is assigned back before Start.
        JObject save = game.Save;
        save["Level"] = 1;
        save["ExperienceValue"] = 4;
        game.Save = save;
        game.Start();
        show = game.Do("click Wheel", "show");
        Assert.Null(Text(show, "AchievementPrompt/Title"));
        Assert.Equal("LV.1", Text(show, "FateWheel/Bg/Level"));
        // The bar is checked as the fill fraction the dump prints, here for the 4 experience just
        // loaded at level 1.
        Assert.Equal("fill 0.4", Text(show, "FateWheel/Bg/ExpBar"));
        game.Quit();
        // Quitting kept the loaded experience rather than resetting it.
        Assert.Equal(4, (int)game.Save["ExperienceValue"]);

        // A save that is not JSON is made anew.
        File.WriteAllText(Path.Combine(game.Dir, "SaveFile.es3"), "{\"playerdata\":\"{\\\"Level\\\":1,\"}");
        game.Start();
        Assert.Equal("主菜单", Text(game.Show(), "MainMenu/Bg/Title"));
        game.Quit();
        Assert.Equal((0, 1), ((int)game.Save["Level"], (int)game.Save["LoginDayCount"]));
    }

    /// <summary>
    /// Starts with agreed: false so the agreement page shows first; buttons behind it answer
    /// refused in the output while it is open.
    /// </summary>
    [Fact]
    public void AgreementComesFirstThenTapTapSignInClosesIt()
    {
        using var game = new Game(agreed: false);
        game.Start();
        string show = game.Show();
        Assert.Equal("用户协议", Text(show, "UserAgreement/Bg/Title"));
        // The sign-in button stays disabled until the agreement is ticked.
        Assert.Contains("not interactable", Text(show, "UserAgreement/Bg/TapLogin"));
        Assert.Contains("refused", game.Do("click Start"));
        Assert.Contains("refused", game.Do("click TapLogin"));

        // Agree toggles: the first click stores 1 in the prefs and the second clears the key, so
        // sign-in is refused again.
        game.Do("click Agree");
        Assert.Equal(1, (int)game.Prefs["UserAgreement"]);
        game.Do("click Agree");
        Assert.Null(game.Prefs["UserAgreement"]);
        Assert.Contains("refused", game.Do("click TapLogin"));

        // Ticking once more and signing in closes the page and shows the sign-in tip.
        game.Do("click Agree", "click TapLogin");
        show = game.Show();
        Assert.Contains("TapTap 登录成功", Texts(show, "TipSlider(Clone)/Text"));
        Assert.Null(Text(show, "UserAgreement/Bg/Title"));
        Assert.Equal("天赋抽卡", Text(game.Do("click Start", "show"), "TalentSelect/Bg/Title"));
        game.Quit();

        // The second start, with the pref still set, goes straight past the agreement.
        game.Start();
        show = game.Show();
        Assert.Null(Text(show, "UserAgreement/Bg/Title"));
        Assert.Equal("天赋抽卡", Text(game.Do("click Start", "show"), "TalentSelect/Bg/Title"));
        game.Quit();
        Assert.Equal(1, (int)game.Prefs["UserAgreement"]);
    }

    /// <summary>
    /// The first Select click on a card turns it over, and later clicks keep or drop it, with at
    /// most three kept at once.
    /// </summary>
    [Fact]
    public void TalentCardsAreDealtFlippedKeptAndDescribed()
    {
        using var game = new Game();
        game.Start();
        game.Do("click Start");
        // Next before three cards are kept is refused with a tip; Texts returns every tip text in
        // the dump.
        Assert.Contains("天赋点未全部选择", Texts(game.Do("click Next", "show"), "TipSlider(Clone)/Text"));

        // None of these first clicks counts as a keep, since the keep tips below start at 1/3.
        for (int i = 1; i <= 6; i++)
        {
            game.Do($"click Card{i}/Select");
        }
        string show = game.Show();
        var names = Enumerable.Range(1, 6).Select(i => Text(show, $"Card{i}/Select/Back/Name")).ToList();
        // Six distinct names: a deal holds no duplicate talents.
        Assert.Equal(6, names.Distinct().Count());
        for (int i = 1; i <= 6; i++)
        {
            // The front of each card shows the table's EffectDescribe for its talent.
            Assert.Equal((string)Talent(names[i - 1])["EffectDescribe"], Text(show, $"Card{i}/Select/Back/Effect"));
        }

        for (int i = 1; i <= 3; i++)
        {
            // Second clicks keep cards 1 to 3, and each tip gives the running count.
            Assert.Contains($"已经选择天赋 {i}/3", Texts(game.Do($"click Card{i}/Select", "show"), "TipSlider(Clone)/Text"));
        }
        // A fourth keep is refused, so Card4 stays unmasked, the null at the end of the expected
        // list.
        show = game.Do("click Card4/Select", "show");
        Assert.Contains("已经选择了3个天赋", Texts(show, "TipSlider(Clone)/Text"));
        Assert.Equal(new[] { "已选", "已选", "已选", null }, Enumerable.Range(1, 4).Select(i => Text(show, $"Card{i}/Select/Mask")));

        // Clicking a kept card drops it, which frees the slot for card 4.
        show = game.Do("click Card1/Select", "click Card4/Select", "show");
        Assert.Null(Text(show, "Card1/Select/Mask"));
        Assert.Equal("已选", Text(show, "Card4/Select/Mask"));

        // Info opens the long Describe text only under its own card; holding Select for one second
        // opens the same text for card 6.
        show = game.Do("click Card5/Info", "show");
        Assert.Equal((string)Talent(names[4])["Describe"], Text(show, "Card5/Description/Text"));
        Assert.Null(Text(show, "Card6/Description/Text"));
        show = game.Do("hold Card6/Select 1", "show");
        Assert.Equal((string)Talent(names[5])["Describe"], Text(show, "Card6/Description/Text"));

        // With three kept, Next replaces the talent page with the attribute page.
        show = game.Do("click Next", "show");
        Assert.Equal("属性分配", Text(show, "GameAttributeChange/Bg/Title"));
        Assert.Null(Text(show, "TalentSelect/Bg/Title"));
        game.Quit();
    }

    /// <summary>
    /// poolOne holds the names of talents with RandomWeight 1. After the nth ad refresh, at least
    /// min(n, poolOne size) of the six dealt cards must come from it. After seven refreshes, the ad
    /// dialog no longer opens.
    /// </summary>
    [Fact]
    public void RewardAdDealsPoolOneCardsUntilSevenRefreshes()
    {
        var poolOne = Data("talents")["Talents"].Where(t => (int)t["RandomWeight"] == 1).Select(t => (string)t["Name"]).ToList();
        using var game = new Game();
        game.Start();
        game.Do("click Start");
        for (int refresh = 1; refresh <= 7; refresh++)
        {
            // Only the first refresh checks the dialog title and that watching the ad, plus half a
            // second, closes it.
            if (refresh == 1)
            {
                Assert.Equal("观看广告刷新天赋", Text(game.Do("click Refresh", "show"), "RefreshTalentAd/Bg/Title"));
                Assert.Null(Text(game.Do("click WatchAd", "wait 0.5", "show"), "RefreshTalentAd/Bg/Title"));
            }
            else
            {
                game.Do("click Refresh", "click WatchAd", "wait 0.5");
            }
            // Deals are checked after refreshes 1 and 3. For example, at refresh 3 with five
            // pool-one talents, at least three of the six names must be pool-one.
            if (refresh == 1 || refresh == 3)
            {
                for (int i = 1; i <= 6; i++)
                {
                    game.Do($"click Card{i}/Select");
                }
                string show = game.Show();
                var names = Enumerable.Range(1, 6).Select(i => Text(show, $"Card{i}/Select/Back/Name")).ToList();
                Assert.Equal(6, names.Distinct().Count());
                // The names go into the failure message so a failing deal can be read.
                Assert.True(names.Count(poolOne.Contains) >= Math.Min(refresh, poolOne.Count), string.Join(" ", names));
            }
        }
        Assert.Null(Text(game.Do("click Refresh", "show"), "RefreshTalentAd/Bg/Title"));
        game.Quit();
    }

    /// <summary>
    /// Rebuilds the attribute page's numbers from the three kept talents and checks every click
    /// against that model.
    /// </summary>
    [Fact]
    public void AttributePointsFollowTalentsCapsFreePointsAndTheAd()
    {
        using var game = new Game();
        game.Start();
        game.Do("click Start");
        // KeepThree returns the kept talents as JSON, used here to predict the starting values.
        var talents = game.KeepThree();
        // Only talents with TalentType above 0 add bonuses; their Effects are flattened into one
        // list.
        var effects = talents.Where(t => (int)t["TalentType"] > 0).SelectMany(t => t["Effects"]).ToList();
        int Bonus(int id) => effects.Where(e => (int)e["EffectAttributeId"] == id).Sum(e => (int)e["EffectAttributeValue"]);
        // Each row starts at its talent bonus capped at 10, and these starts are floors the page
        // will not reduce below. Attribute 7 is not a row but adds to the base 20 free points; for
        // example, +3 on id 7 gives 23 to spend.
        int[] values = Enumerable.Range(1, 6).Select(i => Math.Min(10, Bonus(i))).ToArray();
        int[] floors = values.ToArray();
        int remain = 20 + Bonus(7);

        string show = game.Do("click Next", "show");
        void Check()
        {
            for (int i = 1; i <= 6; i++)
            {
                Assert.Equal(values[i - 1].ToString(), Text(show, $"GameAttributeChange/Bg/Distribute/Row{i}/Value"));
            }
            Assert.Equal(remain.ToString(), Text(show, "GameAttributeChange/Bg/Remain"));
        }
        void CheckRadar()
        {
            // The radar text is split on spaces and the first token is dropped, leaving six x,y
            // corners parsed with the invariant culture.
            var corners = Text(show, "GameAttributeChange/Bg/RadarBg/Radar").Split(' ').Skip(1)
                .Select(c => c.Split(',').Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray()).ToList();
            for (int i = 0; i < 6; i++)
            {
                // Corner i sits at angle 2π(2+i)/6 and radius 270 × value / 10, so row 1 is at 120
                // degrees. For example, value 5 on row 1 gives about (-67.5, 116.9). Half a unit
                // of slack absorbs rounding.
                double angle = 2 * Math.PI * (2 + i) / 6, radius = 270 * values[i] / 10.0;
                Assert.InRange(corners[i][0], radius * Math.Cos(angle) - 0.5, radius * Math.Cos(angle) + 0.5);
                Assert.InRange(corners[i][1], radius * Math.Sin(angle) - 0.5, radius * Math.Sin(angle) + 0.5);
            }
        }
        Check();
        CheckRadar();

        // The lowest row sits at its floor, so Reduce is refused first, and it has the most room
        // for Add up to the cap.
        int row = Array.IndexOf(values, values.Min()) + 1;
        show = game.Do($"click Row{row}/Reduce", "show");
        Assert.Contains("无法减少此属性", Texts(show, "TipSlider(Clone)/Text"));
        Check();
        // Adds up to 10, keeping the model in step; each click takes one free point.
        while (values[row - 1] < 10)
        {
            game.Do($"click Row{row}/Add");
            values[row - 1]++;
            remain--;
        }
        show = game.Do($"click Row{row}/Add", "show");
        Assert.Contains("无法增加此属性", Texts(show, "TipSlider(Clone)/Text"));
        Check();
        // One Reduce hands the point back, and the radar follows it.
        show = game.Do($"click Row{row}/Reduce", "show");
        values[row - 1]--;
        remain++;
        Check();
        CheckRadar();

        // Random spends every free point, so the model is read back from the page and remain
        // becomes 0. Every value must stay between its floor and 10.
        show = game.Do("click Random", "show");
        values = Enumerable.Range(1, 6).Select(i => int.Parse(Text(show, $"Distribute/Row{i}/Value"))).ToArray();
        remain = 0;
        Check();
        Assert.All(Enumerable.Range(0, 6), i => Assert.InRange(values[i], floors[i], 10));
        // With no points left, Add on the lowest row is refused.
        row = Array.IndexOf(values, values.Min()) + 1;
        show = game.Do($"click Row{row}/Add", "show");
        Assert.Contains("无法增加此属性", Texts(show, "TipSlider(Clone)/Text"));
        Check();

        // The ad adds exactly 5 free points.
        Assert.Equal("观看广告获得5点属性", Text(game.Do("click MorePoints", "show"), "GetMoreAttPoints/Bg/Title"));
        show = game.Do("click WatchAd", "show");
        remain = 5;
        Check();
        // Begin is refused while points remain and starts no life, so Lines finds no life lines.
        show = game.Do("click Begin", "show");
        Assert.Contains("属性未分配完", Texts(show, "TipSlider(Clone)/Text"));
        Assert.Empty(Lines(show));
        // Spends the 5 points round robin over rows below 10, wrapping with modulo 6.
        for (int i = 0; remain > 0; i = (i + 1) % 6)
        {
            if (values[i] < 10)
            {
                game.Do($"click Row{i + 1}/Add");
                values[i]++;
                remain--;
            }
        }
        show = game.Show();
        Check();
        // Once every point is spent, Begin starts a life with one line.
        Assert.Single(Lines(game.Do("click Begin", "show")));
        game.Quit();
    }

    /// <summary>
    /// Starts from 17 experience and 3 saved points to test spending, level-ups with and without
    /// the tripling ad, and the reset ad.
    /// </summary>
    [Fact]
    public void FateWheelSpendsSavedPointsLevelsUpAndResets()
    {
        // ad is the EffectValue of the entry under keys 1 and 1 in the achievements table; the
        // point checks below add it once after the first ad watch.
        int ad = (int)Data("achievements")["Achievements"]["1"]["1"]["EffectValue"];
        using var game = new Game();
        // NewSave gives a fresh save JObject to edit before the first Start.
        JObject save = NewSave();
        save["ExperienceValue"] = 17;
        save["AvailableAgnPtValue"] = 3;
        game.Save = save;
        game.Start();
        string show = game.Do("click Wheel", "show");
        string Row(int i) => $"FateWheel/Bg/Distribute/Row{i}/";
        Assert.Equal("命运之轮", Text(show, "FateWheel/Bg/Title"));
        // Level 0 with 17 experience shows a full bar.
        Assert.Equal(("LV.0", "fill 1", "3"), (Text(show, "FateWheel/Bg/Level"), Text(show, "FateWheel/Bg/ExpBar"), Text(show, "FateWheel/Bg/Remain")));

        // Two Adds take row 1 from 0 to 2 and the points from 3 to 1. The Reduce is refused and
        // changes nothing, even on points just added.
        show = game.Do($"click {Row(1)}Add", $"click {Row(1)}Add", $"click {Row(1)}Reduce", "show");
        Assert.Equal(("2", "1"), (Text(show, Row(1) + "Value"), Text(show, "FateWheel/Bg/Remain")));
        Assert.Contains("无法减少此属性", Texts(show, "TipSlider(Clone)/Text"));

        // The level-up dialog opens over the wheel after half a second.
        show = game.Do("click LevelUp", "wait 0.5", "show");
        Assert.Equal("升级", Text(show, "UpLevel/Bg/Title"));
        Assert.Equal("命运之轮", Text(show, "FateWheel/Bg/Title"));
        show = game.Do("click Collect", "show");
        Assert.Null(Text(show, "UpLevel/Bg/Title"));
        // Collecting the plain reward raises the free points from 1 to 3.
        Assert.Equal(("LV.1", "fill 1", "3"), (Text(show, "FateWheel/Bg/Level"), Text(show, "FateWheel/Bg/ExpBar"), Text(show, "FateWheel/Bg/Remain")));

        show = game.Do("click LevelUp", "click WatchAd", "show");
        Assert.Contains("已获取三倍奖励", Texts(show, "TipSlider(Clone)/Text"));
        // The tripled reward plus the achievement bonus take the free points from 3 to 12 + ad,
        // leaving fill 0.1 at level 2.
        Assert.Equal(("LV.2", "fill 0.1", (12 + ad).ToString()), (Text(show, "FateWheel/Bg/Level"), Text(show, "FateWheel/Bg/ExpBar"), Text(show, "FateWheel/Bg/Remain")));
        // With the experience left after two level-ups, LevelUp is refused.
        Assert.Contains("refused", game.Do("click LevelUp"));

        // The reset ad returns the 2 points on row 1, so 12 + ad becomes 14 + ad and row 1 is back
        // at 0.
        show = game.Do("click Reset", "click WatchAd", "show");
        Assert.Equal(("0", (14 + ad).ToString()), (Text(show, Row(1) + "Value"), Text(show, "FateWheel/Bg/Remain")));
        // Spending 4 of them and closing writes the save: 10 + ad points, row 1 at 3 and row 6 at
        // 1.
        show = game.Do($"click {Row(1)}Add", $"click {Row(1)}Add", $"click {Row(1)}Add", $"click {Row(6)}Add", "click FateWheel/Bg/Close", "show");
        Assert.Equal("主菜单", Text(show, "MainMenu/Bg/Title"));
        save = game.Save;
        Assert.Equal((2, 2, 10 + ad, 3, 1), ((int)save["Level"], (int)save["ExperienceValue"], (int)save["AvailableAgnPtValue"],
            (int)save["Attributes"]["1"]["Value"], (int)save["Attributes"]["6"]["Value"]));

        // The next life starts from the saved attributes, talent bonuses on top.
        game.Do("click Start");
        // The next life's rows start from the saved wheel values plus talent bonuses, capped at
        // 10.
        var effects = game.KeepThree().Where(t => (int)t["TalentType"] > 0).SelectMany(t => t["Effects"]).ToList();
        int Bonus(int id) => effects.Where(e => (int)e["EffectAttributeId"] == id).Sum(e => (int)e["EffectAttributeValue"]);
        show = game.Do("click Next", "show");
        Assert.Equal(Math.Min(10, 3 + Bonus(1)).ToString(), Text(show, "GameAttributeChange/Bg/Distribute/Row1/Value"));
        Assert.Equal(Math.Min(10, 1 + Bonus(6)).ToString(), Text(show, "GameAttributeChange/Bg/Distribute/Row6/Value"));
        game.Quit();
    }

    /// <summary>
    /// Volumes start at 1, sliders write them to the prefs at once, and the two link buttons print
    /// different OpenURL lines.
    /// </summary>
    [Fact]
    public void SettingsKeepVolumesOpenLinksAndLeaveALife()
    {
        using var game = new Game();
        game.Start();
        string show = game.Do("click Settings", "show");
        Assert.Equal(("设置", "1", "1"), (Text(show, "GameSet/Bg/Title"), Text(show, "GameSet/Bg/Music"), Text(show, "GameSet/Bg/Effects")));
        // Back leaves a life, so on the menu it is refused.
        Assert.Contains("refused", game.Do("click Back"));
        game.Do("slide Music 0.3", "slide Effects 0.7");
        Assert.Equal((0.3, 0.7), ((double)game.Prefs["VolumeMusic"], (double)game.Prefs["VolumeUISFX"]));
        // Each button must print exactly one OpenURL line; Single throws otherwise.
        var links = new[] { "PrivacyPolicy", "UserTerms" }
            .Select(b => game.Do("click " + b).Split('\n').Single(l => l.StartsWith("OpenURL http"))).ToList();
        Assert.NotEqual(links[0], links[1]);
        Assert.Equal("主菜单", Text(game.Do("click GameSet/Bg/Close", "show"), "MainMenu/Bg/Title"));

        // Leaving a life through the settings' Back returns to the menu with no life lines, and a
        // tap there adds none.
        game.BeginLife();
        Assert.Single(Lines(game.Show()));
        show = game.Do("click PlayerInfo/Settings", "click Back", "show");
        Assert.Equal("主菜单", Text(show, "MainMenu/Bg/Title"));
        Assert.Null(Text(show, "GameSet/Bg/Title"));
        Assert.Empty(Lines(show));
        Assert.Empty(Lines(game.Do("tap", "show")));
        Assert.Equal("天赋抽卡", Text(game.Do("click Start", "show"), "TalentSelect/Bg/Title"));
        game.Quit();

        // The volumes set before come back from the prefs on the next start.
        game.Start();
        show = game.Do("click Settings", "show");
        Assert.Equal(("0.3", "0.7"), (Text(show, "GameSet/Bg/Music"), Text(show, "GameSet/Bg/Effects")));
        game.Quit();
    }

    /// <summary>
    /// Reward ads write the save at once, before any Quit.
    /// </summary>
    [Fact]
    public void TheSaveIsKeptOnRewardsAndQuitAndCountsLoginDays()
    {
        using var game = new Game();
        game.Start();
        game.Do("click Start", "click Refresh", "click WatchAd");
        JObject save = game.Save;
        // The points are 4 after one ad and stay 4 after the second, which is counted but adds no
        // points.
        Assert.Equal((1, 4), ((int)save["WatchAdCount"], (int)save["AvailableAgnPtValue"]));
        game.Do("click Refresh", "click WatchAd");
        game.Quit();
        save = game.Save;
        Assert.Equal((2, 4, 1), ((int)save["WatchAdCount"], (int)save["AvailableAgnPtValue"], (int)save["LoginDayCount"]));

        // Moving the last login two days back makes the next start count a second login day. The
        // stamp is then set to the current time, with 300 seconds of slack.
        save["LastLoginTimestamp"] = (long)Now - 2 * 86400;
        game.Save = save;
        game.Start();
        game.Quit();
        save = game.Save;
        Assert.Equal(2, (int)save["LoginDayCount"]);
        Assert.InRange((long)save["LastLoginTimestamp"], (long)Now - 300, (long)Now + 1);
    }
}

/// <summary>
/// The tests that play whole lives: taps, auto-read, the account and achievements.
/// </summary>
public class LifeTests
{
    /// <summary>
    /// Follows a life tap by tap, rebuilding week numbers and attributes from the event table and
    /// checking each new line against them.
    /// </summary>
    [Fact]
    public void ALifeByTapsFollowsTheEventsAndEnds()
    {
        using var game = new Game();
        game.Start();
        game.BeginLife();
        string show = game.Show();
        // Event maps a printed life line back to its event JSON; LifeAttributes reads the six
        // values shown.
        var events = new List<JObject> { Event(Lines(show).Single()) };
        int[] attributes = LifeAttributes(show);

        // Taps in the strips, or while the settings are open, do nothing.
        Assert.Single(Lines(game.Do("wait 0.6", "tap 540 100", "wait 0.6", "tap 540 1850", "show")));
        show = game.Do("click PlayerInfo/Settings", "tap", "show");
        Assert.Equal("设置", Text(show, "GameSet/Bg/Title"));
        Assert.Single(Lines(show));
        game.Do("click GameSet/Bg/Close");

        // week starts at 1 and grows by each event's TimeEffect. tips and changes count the value
        // tips seen against the attribute changes made.
        int week = 1, tips = 0, changes = 0;
        // Met checks each line past the events already known. The line must carry the week prefix
        // and, if the previous event has a jump list, be in it. It must be usable unless reached
        // by a jump. Its nonzero-id effects are applied clamped to 0..20; for example, 19 with +3
        // becomes 20.
        void Met(string output)
        {
            var lines = Lines(output);
            for (int k = events.Count; k < lines.Count; k++)
            {
                JObject last = events.Last(), next = Event(lines[k]);
                week += (int)last["TimeEffect"];
                Assert.StartsWith($"第{week}周 ", lines[k]);
                var jumps = last["DirectJumpEvents"].Select(j => (int)j).ToList();
                Assert.True(jumps.Count == 0 || jumps.Contains((int)next["Id"]), $"{next["Id"]} after {last["Id"]}");
                Assert.True((bool)next["CanUse"] || jumps.Count > 0, $"{next["Id"]} drawn");
                var effects = next["AttributeEffects"].Where(e => (int)e["Id"] != 0).ToList();
                foreach (var effect in effects)
                {
                    int id = (int)effect["Id"];
                    attributes[id - 1] = Math.Clamp(attributes[id - 1] + (int)effect["Value"], 0, 20);
                }
                // Changes are formatted as +N or -N, the text the value tips are matched against.
                var change = effects.Select(e => ((int)e["Value"]).ToString("+0;-0")).ToList();
                changes += change.Count;
                tips += Texts(output, "ValueTips/ValueTip(Clone)").Count(change.Contains);
                events.Add(next);
            }
            // After the new lines are applied, the shown attributes must equal the model.
            Assert.Equal(attributes, LifeAttributes(output));
        }

        // A tap in the same whole second as the event before it does nothing: checked when both taps surely fell
        // in one second (the second one is printed before its frame runs).
        bool soonChecked = false;
        // Sleeps to just past a whole second and sends two taps. The printed echoes show whether
        // the second tap fell in the same second as the send. Only then is exactly one new event
        // required; otherwise one or two are allowed. A second attempt covers missed timing.
        for (int attempt = 0; attempt < 2 && !soonChecked; attempt++)
        {
            // For example, at Now = 12.30 it sleeps 0.72 seconds and wakes at 13.02.
            Thread.Sleep(TimeSpan.FromSeconds(1.02 - Now % 1));
            int from = game.Printed, count = events.Count;
            double sent = Now;
            string output = game.Do("tap", "tap", "show");
            var echoes = game.PrintedFrom(from).Where(l => l.Line == "> tap").ToList();
            // Adding 0.05 to the second echo's time keeps a tap printed just before a second
            // boundary from counting as same-second.
            soonChecked = Math.Floor(sent) == Math.Floor(echoes[1].At + 0.05);
            Met(output);
            Assert.InRange(events.Count, count + 1, soonChecked ? count + 1 : count + 2);
            // Waiting 0.6 seconds keeps the next attempt's taps apart from this one's.
            game.Do("wait 0.6");
        }

        // Taps until an event marked EndCheck, requiring exactly one new event per tap, with 30
        // events as the bound for a life.
        while (!(bool)events.Last()["EndCheck"])
        {
            Assert.True(events.Count < 30, "the life does not end");
            int count = events.Count;
            Met(game.Do("tap", "show"));
            Assert.Equal(count + 1, events.Count);
        }
        // At least one event with CanUse false, reachable only by a jump, must have appeared.
        Assert.Contains(events, e => !(bool)e["CanUse"]);
        // If any attribute changed, at least one value tip must have been seen.
        Assert.True(changes == 0 || tips > 0, "no value tip was seen");
        // After the end, further taps add no lines.
        Assert.Equal(events.Count, Lines(game.Do("wait 0.6", "tap", "wait 0.6", "tap", "show")).Count);
        game.Quit();
    }

    [Fact]
    public void AutoReadNeedsItsAdAdvancesStopsAndEnds()
    {
        using var game = new Game();
        game.Start();
        game.BeginLife();
        string show = game.Do("click Auto", "show");
        Assert.Equal("观看广告解锁自动阅读", Text(show, "AutoRead/Bg/Title"));
        // While the unlock dialog is open, no line is added.
        Assert.Single(Lines(game.Do("wait 2.2", "show")));
        Assert.Null(Text(game.Do("click WatchAd", "show"), "AutoRead/Bg/Title"));

        // One step at once, then one every two seconds.
        Assert.InRange(Lines(game.Do("click Auto", "show")).Count, 2, 3);
        // Allowing 3 to 5 lines after 3.2 seconds leaves slack for one or two timed steps.
        Assert.InRange(Lines(game.Do("wait 3.2", "show")).Count, 3, 5);
        // Stop freezes the count: no line is added in the next 2.2 seconds.
        int count = Lines(game.Do("click Stop", "show")).Count;
        Assert.Equal(count, Lines(game.Do("wait 2.2", "show")).Count);

        game.Do("click Auto");
        // Polls once a second, up to 20 times, for the account page; the last line must then be an
        // ending event.
        for (int i = 0; i < 20 && Text(show, "CloseAccount/Bg/Title") == null; i++)
        {
            show = game.Do("wait 1", "show");
        }
        Assert.True((bool)Event(Lines(show).Last())["EndCheck"]);

        // The next life neither reads by itself nor keeps the unlock.
        game.Do("wait 0.5", "click Collect");
        // The life begun from Again keeps one line with auto reading off.
        game.BeginLife("Again");
        Assert.Single(Lines(game.Do("wait 2.2", "show")));
        Assert.Equal("观看广告解锁自动阅读", Text(game.Do("click Auto", "show"), "AutoRead/Bg/Title"));
        game.Quit();
    }

    [Fact]
    public void TheAccountGivesExperienceThenAgainOrTheMenu()
    {
        using var game = new Game();
        game.Start();
        string show = "";
        // Live taps up to 30 times until the account page opens and checks that the experience
        // shown equals the event lines; for example, a life of 12 events shows 12.
        int Live(string from)
        {
            game.BeginLife(from);
            show = game.Show();
            Assert.Single(Lines(show));
            for (int i = 0; i < 30 && Text(show, "CloseAccount/Bg/Title") == null; i++)
            {
                show = game.Do("tap", "show");
            }
            int events = Lines(show).Count;
            Assert.Equal($"获得经验值 : {events}", Text(show, "CloseAccount/Bg/Exp"));
            return events;
        }

        int experience = Live("Start");
        // Collect pays the plain amount into the save.
        game.Do("wait 0.5", "click Collect");
        Assert.Equal(experience, (int)game.Save["ExperienceValue"]);

        // The second life is paid triple through the ad; for example, 12 events then 10 events
        // give 12 + 30 = 42.
        experience += 3 * Live("Again");
        show = game.Do("click WatchAd", "show");
        Assert.Null(Text(show, "CloseAccount/Bg/Title"));
        Assert.Contains(Texts(show, "TipSlider(Clone)/Text"), t => t.StartsWith("获取经验 ") && t.EndsWith(" x 3"));
        Assert.Equal(experience, (int)game.Save["ExperienceValue"]);

        // BackMenu leaves with no life lines; after Quit the save keeps the experience and counts
        // two finished lives.
        show = game.Do("click BackMenu", "show");
        Assert.Equal("主菜单", Text(show, "MainMenu/Bg/Title"));
        Assert.Empty(Lines(show));
        game.Quit();
        Assert.Equal((experience, 2), ((int)game.Save["ExperienceValue"], (int)game.Save["ThroughCount"]));
    }

    /// <summary>
    /// Reaches achievements of types 5, 1, 4 and 2 in turn, checks the banner and the points paid
    /// after each, then parses the achievement list against the table and the save.
    /// </summary>
    [Fact]
    public void AchievementsAreReachedShownInTheBannerPaidOnceAndListed()
    {
        // table flattens the two-level achievements object into one list of entries.
        var table = ((JObject)Data("achievements")["Achievements"]).Properties()
            .SelectMany(t => ((JObject)t.Value).Properties().Select(p => p.Value)).ToList();
        JToken Achievement(int type) => table.Single(a => (int)a["Type"] == type);
        JToken Progress(JObject save, int type) => save["AchievementProgress"].Single(p => (int)p["TypeId"] == type);
        // Paid requires the free points to equal the summed rewards of reached achievements, so
        // each is paid once, and each reached type's AllAchievements entry to be empty.
        void Paid(JObject save)
        {
            var reached = save["AchievementProgress"].Where(p => (bool)p["IsGetAward"]).Select(p => (int)p["TypeId"]).ToList();
            Assert.Equal(reached.Sum(t => (int)Achievement(t)["EffectValue"]), (int)save["AvailableAgnPtValue"]);
            Assert.All(reached, t => Assert.Empty(save["AllAchievements"][t.ToString()]));
        }

        using var game = new Game();
        game.Start();
        // Type 5 is reached on the first start and its name appears in the banner.
        Assert.Equal((string)Achievement(5)["Name"], Text(game.Show(), "AchievementPrompt/Title"));
        Assert.True((bool)Progress(game.Save, 5)["IsGetAward"]);
        Paid(game.Save);

        // Waits 2.5 seconds between banners before the refresh ad reaches type 1.
        game.Do("wait 2.5", "click Start", "click Refresh", "click WatchAd");
        Assert.Equal((string)Achievement(1)["Name"], Text(game.Show(), "AchievementPrompt/Title"));
        Assert.True((bool)Progress(game.Save, 1)["IsGetAward"]);
        Paid(game.Save);

        game.Do("wait 2.5");
        game.KeepThree();
        string show = game.Do("click Next", "click Random", "click Begin", "show");
        Assert.True((bool)Progress(game.Save, 4)["IsGetAward"]);
        // Beginning a life reaches type 4; the banner may show any achievement except type 1.
        Assert.Contains(Text(show, "AchievementPrompt/Title"), table.Where(a => (int)a["Type"] != 1).Select(a => (string)a["Name"]));
        // Four taps into the life reach type 2.
        for (int i = 0; i < 4; i++)
        {
            game.Tap();
        }
        Assert.True((bool)Progress(game.Save, 2)["IsGetAward"]);
        Paid(game.Save);

        game.Do("click PlayerInfo/Settings", "click Back", "wait 3");
        show = game.Do("click Achievements", "show");
        game.Quit();
        JObject save = game.Save;
        Paid(save);

        // Rows: (Unlocked/Text) Title Progress Reward (NotUnlocked).
        var rows = new List<string[]>();
        // An Unlocked line sets pending text that only the Title line right after it takes. A
        // Title opens a row; Progress, Reward and NotUnlocked fill its later fields.
        string unlocked = "";
        foreach (string line in show.Split('\n').Where(l => l.Contains("/Achievement(Clone)/")))
        {
            string text = line.Substring(line.IndexOf(": ") + 2);
            if (line.Contains("/Unlocked/")) unlocked = text;
            else if (line.Contains("/Title: ")) rows.Add(new[] { text, "", "", unlocked });
            else if (line.Contains("/Progress: ")) rows.Last()[1] = text;
            else if (line.Contains("/Reward: ")) rows.Last()[2] = text;
            else if (line.Contains("/NotUnlocked: ")) rows.Last()[3] = text;
            if (!line.Contains("/Unlocked/")) unlocked = "";
        }
        // The list has one row per table entry.
        Assert.Equal(table.Count, rows.Count);
        foreach (JToken progress in save["AchievementProgress"])
        {
            var achievement = table.Single(a => (int)a["Id"] == (int)progress["AchiId"]);
            // Progress is read per TypeLimit id, 0 when missing, and the smallest replaces &. For
            // example, progress 2 and 5 with UnlockValue 3 shows 2/3. Type 6 keeps Describe
            // unchanged.
            var values = achievement["TypeLimit"].Select(id => (int?)progress["Progress"][(string)id] ?? 0).ToList();
            string counter = (int)achievement["Type"] == 6 ? (string)achievement["Describe"]
                : ((string)achievement["Describe"]).Replace("&", $"{values.Min()}/{achievement["UnlockValue"]}");
            // The expected row is the name, the counter, the reward with a plus sign, and the
            // reached or not reached text.
            string[] expected = { (string)achievement["Name"], counter, $"+{achievement["EffectValue"]}", (bool)progress["IsGetAward"] ? "已达成" : "未达成" };
            Assert.Contains(expected, rows);
        }
    }
}
