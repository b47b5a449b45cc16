using System;
using System.IO;
using System.Reflection;
using Assets.Scripts.GamePlay;
using Assets.Scripts.Global;
using Assets.Scripts.Services;
using UnityEngine;

/// <summary>
/// Starts each test from an empty engine with its own player prefs file and a fresh level plan.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    static GameTest()
    {
        // The menu timers fire on pool threads: enough of them, so that a busy test host doesn't delay them.
        System.Threading.ThreadPool.SetMinThreads(16, 16);
    }

    protected GameTest()
    {
        Engine.Reset();
        Engine.PrefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        Engine.Scenes = Scenes.For;
        ForgetPlan();
        Console.SetOut(log);
    }

    /// <summary>As a new start of the program does: the plan is read again.</summary>
    protected static void ForgetPlan() =>
        typeof(LevelsManager).GetField("scenario", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

    /// <summary>Saves a level's result as the game does when the level ends.</summary>
    protected static void Pass(string level, LevelResult result) =>
        LevelsManager.Instance.SaveResult(new LevelPassItem { LevelName = level, LevelResult = result });

    protected static void Start(string scene)
    {
        Engine.LoadScene(scene);
        Engine.Run(0.04f);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
        File.Delete(Engine.PrefsPath);
    }
}
