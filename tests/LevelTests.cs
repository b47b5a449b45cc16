/*
 * Plays levels through taps on named cells and checks moves, hints, the exit, guards, the laser,
 * the pause menu, ads and collisions. Walk taps a cell and runs for half a second so that each
 * move ends before the next tap; SafeWay reaches the exit at cell_4_0 without crossing a guard's
 * line, while IntoTheLine ends in it. Player and Cell look their objects up again on every call,
 * so after a restart they return the new level's objects.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Components;
using Assets.Scripts.GamePlay;
using Assets.Scripts.Global;
using Assets.Scripts.World;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    private static PlayerController Player => Object.FindObjectOfType<PlayerController>();

    /// <summary>
    /// Uses the first GridController found in the scene.
    /// </summary>
    private static GridCell Cell(int x, int y) => Object.FindObjectOfType<GridController>().GetGridCell(x, y);

    private static void Tap(string name) => Program.Command("tap", name);

    /// <summary>Taps each cell in turn, letting each move play to its end.</summary>
    private static void Walk(params string[] cells)
    {
        foreach (var cell in cells)
        {
            Tap(cell);
            Engine.Run(0.5f);
        }
    }

    private static readonly string[] SafeWay = { "cell_0_1", "cell_0_0", "cell_1_0", "cell_2_0", "cell_3_0", "cell_4_0" };
    private static readonly string[] IntoTheLine = { "cell_1_2", "cell_2_2", "cell_3_2", "cell_3_1" };

    [Fact]
    public void ATapOnANeighbourMovesThePlayerThere_OtherTapsDoNothing_TapsDuringAMoveAreReplayed()
    {
        Start("L1_6_");
        var player = Player;
        // On a board away from the origin, a move starts where the player stands.
        var board = new GameObject("board");
        board.transform.position = new Vector3(1, 1);
        player.transform.parent = board.transform;
        // The player cannot move to either of these cells, so no step is counted.
        Tap("cell_2_2");
        Tap("cell_1_1");
        Engine.Run(0.5f);
        Assert.Equal(0, player.StepsCount);

        Tap("cell_1_2");
        // The step is counted as soon as the tap lands, not when the move ends.
        Assert.Equal(1, player.StepsCount);
        Assert.Equal(Cell(1, 2).transform.position.y, player.transform.position.y);
        // Taps made during a move are queued rather than dropped; after one second both have been
        // replayed, giving three steps.
        Tap("cell_2_2");
        Tap("cell_3_2");
        Assert.Equal(1, player.StepsCount);
        Engine.Run(1);
        Assert.Equal(3, player.StepsCount);
        // Positions are compared to four decimals.
        Assert.Equal(Cell(3, 2).transform.position.x, player.transform.position.x, 4);
        Assert.Equal(Cell(3, 2).transform.position.y, player.transform.position.y, 4);
    }

    [Fact]
    public void AfterAMoveTheCellsThePlayerCanReachAreHinted()
    {
        Start("L1_6_");
        Walk("cell_1_2");
        var hinted = Object.FindObjectsOfType(typeof(GridCell)).Cast<GridCell>()
            .Where(c => c.GetComponent<Animator>().GetBool("Hint")).Select(c => c.name).OrderBy(n => n);
        Assert.Equal(new[] { "cell_0_2", "cell_1_1", "cell_2_2" }, hinted);
    }

    [Fact]
    public void TheExitSavesTheRatedResultAndLoadsTheNextLevel()
    {
        Start("L1_6_");
        Walk(SafeWay);
        // The exit loads the next level, and six steps are rated High.
        Assert.Equal("L2_6_", Engine.ActiveScene);
        var levels = LevelsManager.Instance.Scenario.Episodes[0].Levels;
        Assert.Equal(LevelResult.High, levels[0].result);
        Assert.True(levels[1].achieved);
        Assert.False(levels[2].achieved);
    }

    [Fact]
    public void AfterTheLastLevel_OrWhenTheNextSceneCantBeLoaded_TheSameLevelIsPlayedAgain()
    {
        // L6_6_ has no next level, so the same scene is loaded again and the old player is
        // destroyed.
        Start("L6_6_");
        var player = Player;
        Walk(SafeWay);
        Assert.Equal("L6_6_", Engine.ActiveScene);
        Assert.True(player == null);

        // The builder returns null for L2_6_, so that load fails, the failure is logged and the
        // level is played again.
        Engine.Scenes = name => name == "L2_6_" ? null : Scenes.For(name);
        Start("L1_6_");
        Walk(SafeWay);
        Assert.Equal("L1_6_", Engine.ActiveScene);
        Assert.Contains("Could not load scene L2_6_", log.ToString());
    }

    [Fact]
    public void AGuardFiresAtThePlayerInItsLine_ThePlayerDiesAndTheLevelRestarts()
    {
        Start("L1_6_");
        var player = Player;
        // Three steps are safe, and the fourth, onto cell_3_1, stands in the guard's line.
        Walk(IntoTheLine.Take(3).ToArray());
        Tap("cell_3_1");
        Engine.Run(0.4f);
        var bullet = Object.FindObjectOfType<BulletController>();
        Assert.NotNull(bullet);
        Assert.True(player.IsDead);
        // The player is already dead within 0.4 seconds, but the restart comes later.
        Assert.Equal("L1_6_", Engine.ActiveScene);

        // After the restart, the bullet and the old player are destroyed and a new player has
        // taken no steps.
        Engine.Run(1.5f);
        Assert.True(bullet == null);
        Assert.True(player == null);
        Assert.Equal(0, Player.StepsCount);
    }

    [Fact]
    public void WithImmortalityThePlayerLivesOnInTheGuardsLine()
    {
        Start("L1_6_");
        var player = Player;
        GamePlayController.current.immortality = true;
        Walk(IntoTheLine);
        Engine.Run(1.5f);
        Assert.False(player.IsDead);
        // From cell_3_1 the player walks on to the exit and the next level loads.
        Walk("cell_4_1", "cell_4_0");
        Engine.Run(1);
        Assert.Equal("L2_6_", Engine.ActiveScene);
    }

    [Fact]
    public void AGuardWatchesOnlyTheSideItFaces()
    {
        Start("L1_6_");
        var player = Player;
        // With the guard at its default scale, cell_1_1 is safe.
        Walk("cell_0_1", "cell_1_1");
        Engine.Run(1);
        Assert.False(player.IsDead);

        // A negative x scale turns the guard to face the other way, and the same cell becomes
        // deadly.
        Object.FindObjectOfType<GuardController>().transform.localScale = new Vector3(-1, 1, 1);
        Walk("cell_1_0", "cell_1_1");
        Assert.True(player.IsDead);
    }

    [Fact]
    public void TheLaserShowsItsBeamUpToThePlayerInLine_AndWholeOtherwise()
    {
        Start("L1_6_");
        // A _VisRange of 1 means the whole beam is shown.
        var beam = Object.FindObjectOfType<LazerPointing>().GetComponent<SpriteRenderer>().material;
        Assert.Equal(1, beam.GetFloat("_VisRange"));

        // Puts the player on cell_3_1, in the laser's line.
        Cell(3, 1).AlignPlayer();
        Engine.Frame();
        // The player's near edge is 0.6 from the guard, plus just under half its width, over a beam of 2.5.
        Assert.Equal((0.6f + 0.8f / 2.1f) / 2.5f, beam.GetFloat("_VisRange"), 3);

        // A dead player no longer cuts the beam short.
        Player.Die();
        Engine.Frame();
        Assert.Equal(1, beam.GetFloat("_VisRange"));
    }

    [Fact]
    public void AlignPlayerPutsThePlayerOnThatCellAtOnce()
    {
        Start("L1_6_");
        // AlignPlayer moves the player at once, with no step animation and no frame needed.
        Cell(4, 0).AlignPlayer();
        Assert.Equal(Cell(4, 0).transform.position, Player.transform.position);
        Assert.True(Player.InExit);
        // From the exit, cell_3_0 is a neighbour the player can move to, while cell_0_1 is not.
        Assert.True(Player.CanGoTo(Cell(3, 0)));
        Assert.False(Player.CanGoTo(Cell(0, 1)));
    }

    [Fact]
    public void HoldingACellOpensThePauseMenu_ResumeOrATapOutsideClosesIt()
    {
        Start("L1_6_");
        Program.Command("hold", "cell_1_1", "1.3");
        var menu = Engine.Get<GameObject>(GamePlayController.current, "menu");
        Assert.True(menu.activeSelf);
        // While the menu is open, a click on a cell moves nothing.
        Cell(0, 1).OnPointerClick(null);
        Engine.Run(0.5f);
        Assert.Equal(0, Player.StepsCount);

        Tap("resume");
        Assert.False(menu.activeSelf);
        Tap("cell_0_1");
        Assert.Equal(1, Player.StepsCount);

        Program.Command("hold", "cell_1_1", "1.3");
        Assert.True(menu.activeSelf);
        // A tap at the point (7, 4), outside the menu, closes it.
        Program.Command("tap", "7", "4");
        Assert.False(menu.activeSelf);
    }

    [Fact]
    public void TheMenusEpisodesButtonLoadsTheEpisodes_ExitQuits()
    {
        Start("L1_6_");
        Program.Command("hold", "cell_1_1", "1.3");
        Tap("episodes");
        Engine.Frame();
        Assert.Equal("episodes", Engine.ActiveScene);

        // On the episodes screen the menu is opened by holding the title.
        Program.Command("hold", "title", "1.3");
        Tap("exit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void EveryFifteenthAttemptShowsAnAd()
    {
        Start("L1_6_");
        var ads = Object.FindObjectOfType<AssemblyCSharp.Advertisement>();
        // The count carries over between Advertisement objects: the ad is logged on the level
        // change after the restart, not on the restart itself.
        for (int i = 0; i < 13; i++) ads.ShowBeforeAttempt(15);
        Walk(IntoTheLine);
        Engine.Run(1.5f);
        Assert.Equal(0, Ads());

        Walk(SafeWay);
        Assert.Equal(1, Ads());

        ads = Object.FindObjectOfType<AssemblyCSharp.Advertisement>();
        // Fourteen more counted attempts show no ad; the restart after the next death shows the
        // second.
        for (int i = 0; i < 14; i++) ads.ShowBeforeAttempt(15);
        Assert.Equal(1, Ads());
        Walk(IntoTheLine);
        Engine.Run(1.5f);
        Assert.Equal(2, Ads());
    }

    /// <summary>
    /// Counts the log lines that begin with Advertisement shown, one per ad.
    /// </summary>
    private int Ads() => log.ToString().Split('\n').Count(l => l.StartsWith("Advertisement shown"));

    [Fact]
    public void ACollisionHoldsTheTurnUntilItsClipEnds_ThenRemovesItself()
    {
        CollisionController collision = null;
        // Wraps the normal builder and adds a crate whose CollisionController has an animator set
        // up by Scenes.Animated.
        Engine.Scenes = name => () =>
        {
            Scenes.For(name)();
            collision = Scenes.Add<CollisionController>("crate");
            Scenes.Animated(collision, new[] { "collide" }, ("collision", 1f));
        };
        Start("L1_6_");
        Walk("cell_1_2");
        Tap("cell_2_2");
        // 0.3 seconds after the second tap, the collision is still holding the turn, so the step
        // count stays at one.
        Engine.Run(0.3f);
        Assert.Equal(1, Player.StepsCount);

        Engine.Run(0.5f);
        Assert.True(collision == null);
        // Once its clip ends, the collision destroys itself and leaves GamePlayController's
        // private scripts list, and the held step completes.
        Assert.DoesNotContain(collision, Engine.Get<List<BaseModule>>(GamePlayController.current, "scripts"));
        Assert.Equal(2, Player.StepsCount);
    }
}
