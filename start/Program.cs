using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

/// <summary>
/// The host: builds the boot scene, registers the Gaming scene, runs the frame loop and plays the commands read
/// from standard input, one a line, until `quit` or the end of input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Host.RegisterScene("Gaming", Scenes.Gaming);
        Host.Build(Scenes.Boot);
        bool loaded = false;
        MonoSingle<SceneLoad>.Instance.SceneLoadEndEvent += () => loaded = true;
        for (var waited = 0f; !loaded && waited < 30; waited += 0.1f)
        {
            Host.Run(0.1f);
        }
        if (!loaded)
        {
            Console.WriteLine("the Gaming scene did not load");
        }
        Host.Run(0.5f);

        var commands = new Commands();
        while (!Host.HasQuit)
        {
            if (lines.TryTake(out string line))
            {
                commands.Run(line);
            }
            else if (lines.IsCompleted)
            {
                Application.Quit();
            }
            else
            {
                Host.Run(0.02f);
            }
        }
    }
}
