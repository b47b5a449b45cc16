/*
 * Checks how LevelsManager keeps progress: which levels and episodes open after results are saved,
 * how saved progress stored under user.scenario is read back after ForgetPlan, what happens when
 * that saved text is broken or names another level, and how the next level is found. Every test
 * starts on the episodes screen.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.GamePlay;
using Assets.Scripts.Global;
using Assets.Scripts.Global.Levels;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
    public ProgressTests()
    {
        Start("episodes");
    }

    private static Scenario Plan => LevelsManager.Instance.Scenario;

    /// <summary>
    /// Lists all levels of every episode in order; the plan holds six levels, three in each of two
    /// episodes.
    /// </summary>
    private static bool[] Open(Scenario plan) => plan.Episodes.SelectMany(e => e.Levels).Select(l => l.achieved).ToArray();

    [Fact]
    public void AFirstStartOpensTheFirstLevel_SavedProgressIsReadBackByTheNextStart()
    {
        Assert.Equal(new[] { true, false, false, false, false, false }, Open(Plan));
        Assert.Equal(new[] { true, false }, Plan.Episodes.Select(e => e.isAccessible));

        // Results saved before and after a reload add up: the pass of level 3 made after
        // ForgetPlan still opens level 4 and the second episode.
        Pass("L1_6_", LevelResult.Middle);
        Pass("L2_6_", LevelResult.Low);
        ForgetPlan();
        Pass("L3_6_", LevelResult.Low);
        ForgetPlan();

        Assert.Equal(new[] { true, true, true, true, false, false }, Open(Plan));
        Assert.Equal(new[] { true, true }, Plan.Episodes.Select(e => e.isAccessible));
        Assert.Equal(LevelResult.Middle, Plan.Episodes[0].Levels[0].result);
    }

    [Fact]
    public void SavingTheLastLevelOrAnUnknownOneUnlocksNothing()
    {
        // L6_6_ is the last level, the third level of the second episode: its result is recorded,
        // but it opens nothing.
        Pass("L6_6_", LevelResult.High);
        Assert.Equal(new[] { true, false, false, false, false, false }, Open(Plan));
        Assert.Equal(LevelResult.High, Plan.Episodes[1].Levels[2].result);

        File.Delete(Engine.PrefsPath);
        // An unknown level writes nothing, so the deleted prefs file is not created again.
        Pass("L9_6_", LevelResult.High);
        Assert.False(File.Exists(Engine.PrefsPath));
    }

    [Fact]
    public void SavedProgressThatDoesntParseFallsBackToTheBundledPlan()
    {
        // Truncated XML that cannot be parsed.
        PlayerPrefs.SetString("user.scenario", "<Scenario><Episodes>");
        ForgetPlan();
        Assert.Equal(new[] { true, false, false, false, false, false }, Open(Plan));
    }

    [Fact]
    public void SavedProgressIsCopiedOnlyUpToTheFirstLevelWithAnotherName()
    {
        Pass("L1_6_", LevelResult.High);
        Pass("L2_6_", LevelResult.High);
        Pass("L3_6_", LevelResult.High);
        // Renames level 2 in the saved text, so only level 1's result is copied; the entries after
        // it are dropped and level 2 stays closed.
        PlayerPrefs.SetString("user.scenario", PlayerPrefs.GetString("user.scenario").Replace("L2_6_", "L2_7_"));
        ForgetPlan();

        Assert.Equal(new[] { true, false, false, false, false, false }, Open(Plan));
        Assert.Equal(LevelResult.High, Plan.Episodes[0].Levels[0].result);
        Assert.False(Plan.Episodes[1].isAccessible);
    }

    [Fact]
    public void TheNextLevelFollowsTheActiveSceneThroughTheEpisodes()
    {
        // Names match regardless of case, the next level after L3_6_ lies in the next episode, and
        // the last or an unknown level has none.
        Assert.Equal("L2_6_", Plan.GetNextLevel("l1_6_").SceneName);
        Assert.Equal("L4_6_", Plan.GetNextLevel("L3_6_").SceneName);
        Assert.Null(Plan.GetNextLevel("L6_6_"));
        Assert.Null(Plan.GetNextLevel("L9_6_"));

        Start("L3_6_");
        Assert.Equal("L4_6_", LevelsManager.Instance.GetNextLevel());
        Start("L6_6_");
        // On the last level, GetNextLevel returns that level's own scene.
        Assert.Equal("L6_6_", LevelsManager.Instance.GetNextLevel());
    }
}
