using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Xunit.Sdk;

// Two test classes at a time: each game process has its own data folder; the in-process game runs alone
// (RuleTests' collection disables parallelization).
[assembly: CollectionBehavior(MaxParallelThreads = 2)]

/// <summary>
/// The start program played as a player plays it: `dotnet Start.dll` in a fresh data folder, commands on its
/// standard input, the lines it prints, and the save it leaves (ES3's SaveFile.es3, PlayerPrefs.json).
/// </summary>
public sealed class Game : IDisposable
{
    public static readonly string Bin = AppContext.BaseDirectory;

    public readonly string Dir = Directory.CreateTempSubdirectory("life").FullName;

    /// <summary>Every line printed, with the Unix time (seconds) at which it arrived.</summary>
    private readonly List<(double At, string Line)> _log = new List<(double, string)>();

    private readonly List<string> _errors = new List<string>();
    private Process _process;
    private int _marks;

    public Game(bool agreed = true)
    {
        if (agreed)
        {
            File.WriteAllText(Path.Combine(Dir, "PlayerPrefs.json"), "{\"UserAgreement\":1}");
        }
    }

    public static double Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0;

    public void Start()
    {
        var info = new ProcessStartInfo("dotnet", "Start.dll")
        {
            WorkingDirectory = Bin, RedirectStandardInput = true, RedirectStandardOutput = true,
            RedirectStandardError = true, StandardOutputEncoding = Encoding.UTF8, UseShellExecute = false
        };
        info.Environment["UNITY_PERSISTENT_DATA_PATH"] = Dir;
        _process = new Process { StartInfo = info };
        _process.OutputDataReceived += (_, e) =>
        {
            lock (_log)
            {
                _log.Add((Now, e.Data ?? ""));
                Monitor.PulseAll(_log);
            }
        };
        _process.ErrorDataReceived += (_, e) =>
        {
            lock (_errors) _errors.Add(e.Data);
        };
        _process.Start();
        _process.BeginOutputReadLine();
        _process.BeginErrorReadLine();
    }

    /// <summary>
    /// Runs the commands one after another and returns what they printed. A mark (a command the start does not
    /// know) follows them: its echo tells that they are done, frames included.
    /// </summary>
    public string Do(params string[] commands)
    {
        string mark = "> #" + ++_marks;
        int from;
        lock (_log) from = _log.Count;
        foreach (string command in commands.Append(mark.Substring(2)))
        {
            _process.StandardInput.WriteLine(command);
        }
        lock (_log)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(120);
            int at;
            while ((at = _log.FindIndex(from, l => l.Line == mark)) < 0)
            {
                if (_process.HasExited || DateTime.UtcNow > end)
                {
                    throw new XunitException("no answer to " + string.Join(", ", commands) + "\n" + Output);
                }
                Monitor.Wait(_log, 1000);
            }
            return string.Join("\n", _log.GetRange(from, at - from).Select(l => l.Line));
        }
    }

    public string Show() => Do("show");

    /// <summary>A touch, then a wait, so that the next tap comes more than a second after this one.</summary>
    public string Tap() => Do("tap", "wait 0.6");

    /// <summary>Quits, and fails when the program crashed or printed an exception on the way.</summary>
    public void Quit()
    {
        _process.StandardInput.WriteLine("quit");
        _process.StandardInput.Close();
        Assert.True(_process.WaitForExit(60_000), "the start did not quit");
        _process.WaitForExit();
        Assert.Equal(0, _process.ExitCode);
        Assert.DoesNotContain(PrintedFrom(0), l => l.Line.StartsWith("exception"));
        Assert.DoesNotContain(_errors, l => l != null && l.Contains("Exception"));
        _process = null;
    }

    public int Printed
    {
        get
        {
            lock (_log) return _log.Count;
        }
    }

    /// <summary>The lines printed from that count on, with the time each arrived.</summary>
    public List<(double At, string Line)> PrintedFrom(int from)
    {
        lock (_log) return _log.Skip(from).ToList();
    }

    public string Output
    {
        get
        {
            lock (_log) return string.Join("\n", _log.Select(l => l.Line));
        }
    }

    public void Dispose()
    {
        if (_process != null && !_process.HasExited)
        {
            _process.Kill(true);
        }
        Directory.Delete(Dir, true);
    }

    /// <summary>The texts of `show` lines whose path ends with the tail, in screen order.</summary>
    public static List<string> Texts(string show, string tail)
    {
        var pattern = new Regex("^(?:.*/)?" + Regex.Escape(tail) + ": (.*)$");
        return show.Split('\n').Select(l => pattern.Match(l)).Where(m => m.Success).Select(m => m.Groups[1].Value).ToList();
    }

    public static string Text(string show, string tail) => Texts(show, tail).SingleOrDefault();

    /// <summary>The dialogue lines of the life on screen.</summary>
    public static List<string> Lines(string show) => Texts(show, "Dialogue/Content/Line(Clone)/Text");

    /// <summary>The six attributes at the top of the dialogue.</summary>
    public static int[] LifeAttributes(string show) =>
        Enumerable.Range(1, 6).Select(i => int.Parse(Text(show, "PlayerInfo/Attribute" + i))).ToArray();

    public JObject Save
    {
        get
        {
            var file = JObject.Parse(File.ReadAllText(Path.Combine(Dir, "SaveFile.es3")));
            return JObject.Parse((string)file["playerdata"]);
        }
        set
        {
            var file = new JObject { ["playerdata"] = value.ToString(Formatting.None) };
            File.WriteAllText(Path.Combine(Dir, "SaveFile.es3"), file.ToString());
        }
    }

    public JObject Prefs => JObject.Parse(File.ReadAllText(Path.Combine(Dir, "PlayerPrefs.json")));

    /// <summary>A save as a first start leaves it: nothing earned yet but the login achievement.</summary>
    public static JObject NewSave()
    {
        var table = (JObject)Data("achievements")["Achievements"];
        var progress = new JArray(table.Properties().SelectMany(type => ((JObject)type.Value).Properties().Select(a =>
            new JObject
            {
                ["TypeId"] = int.Parse(type.Name), ["AchiId"] = int.Parse(a.Name),
                ["Progress"] = new JObject(), ["IsGetAward"] = type.Name == "5"
            })));
        table["5"] = new JObject();
        return new JObject
        {
            ["Level"] = 0, ["LoginDayCount"] = 1, ["ThroughCount"] = 0, ["WatchAdCount"] = 0,
            ["LastLoginTimestamp"] = (long)Now, ["ExperienceValue"] = 0, ["AchievementProgress"] = progress,
            ["AllAchievements"] = table,
            ["Attributes"] = new JObject(Enumerable.Range(1, 6).Select(i => new JProperty(i.ToString(), new JObject { ["Id"] = i, ["Value"] = 0 }))),
            ["AvailableAgnPtValue"] = 0
        };
    }

    /// <summary>A table of the game's data, as the start reads it.</summary>
    public static JObject Data(string name) =>
        JObject.Parse(File.ReadAllText(Path.Combine(Bin, "StreamingAssets", "gamedata", name + ".json")));

    public static JObject Talent(string name) =>
        Data("talents")["Talents"].Cast<JObject>().Single(t => (string)t["Name"] == name);

    /// <summary>The event of a dialogue line ("第N周 text").</summary>
    public static JObject Event(string line) =>
        ((JObject)Data("events")["GameEvents"]).Properties().Select(p => (JObject)p.Value)
        .Single(e => line.EndsWith(" " + (string)e["Dialogue"]));

    /// <summary>On the talent page: flips the first three cards, keeps them, and returns their talents.</summary>
    public List<JObject> KeepThree()
    {
        for (int i = 1; i <= 3; i++)
        {
            Do($"click Card{i}/Select", $"click Card{i}/Select");
        }
        string show = Show();
        return Enumerable.Range(1, 3).Select(i => Talent(Text(show, $"Card{i}/Select/Back/Name"))).ToList();
    }

    /// <summary>From the button that opens the talent page to the first week of a life, points spread at random.</summary>
    public List<JObject> BeginLife(string from = "Start")
    {
        Do("click " + from);
        var talents = KeepThree();
        Do("click Next", "click Random", "click Begin");
        return talents;
    }
}
