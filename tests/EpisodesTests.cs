/*
 * Checks the episodes screen against saved progress: which episodes and level tiles appear and how
 * they are marked, how a horizontal drag scrolls and snaps, when a held touch opens the menu, and
 * what a tap on a tile loads. Progress is saved through Pass before the screen is started again,
 * and input goes through Program.Command or the Engine pointer calls.
 */
using System.Linq;
using Assets.Scripts.Components;
using Assets.Scripts.Episodes;
using Assets.Scripts.GamePlay;
using Assets.Scripts.Global;
using UnityEngine;
using Xunit;

public class EpisodesTests : GameTest
{
    /// <summary>The episodes screen after level 1 and episode 1's last level are passed: both episodes open.</summary>
    private static Transform TwoEpisodes()
    {
        Start("episodes");
        Pass("L1_6_", LevelResult.High);
        Pass("L3_6_", LevelResult.Middle);
        // Starting the screen again rebuilds it from the progress that was just saved.
        Start("episodes");
        return Object.FindObjectOfType<ScrollableView>().transform;
    }

    /// <summary>
    /// Reads the private menu field of the current GamePlayController.
    /// </summary>
    private static GameObject Menu => Engine.Get<GameObject>(GamePlayController.current, "menu");

    [Fact]
    public void EveryAccessibleEpisodeIsLaidOutWithItsNumberAndLevels_TheViewStartsOnTheLast()
    {
        var view = TwoEpisodes();
        var episodes = Object.FindObjectsOfType(typeof(EpisodeDescriptor)).Cast<EpisodeDescriptor>().ToArray();
        // The episodes are laid out 18 units apart; a view at −18 shows the second one.
        Assert.Equal(new[] { 0f, 18f }, episodes.Select(e => e.transform.localPosition.x));
        Assert.Equal(-18f, view.position.x);
        Assert.Equal("2", episodes[1].transform.Find("title").Find("episode_number").GetComponent<SpriteRenderer>().sprite.name);

        var tiles = episodes[0].GetComponentsInChildren<LevelDescriptor>();
        var stars = tiles.Select(t => t.GetComponentInChildren<LevelStarsController>().GetComponent<SpriteRenderer>()).ToArray();
        // Level 1 is passed and level 2 is open, so only level 3 is locked.
        Assert.Equal(new[] { true, true, false }, tiles.Select(t => t.achieved));
        // The High result shows sprite 3; an open level that has not been played has no star
        // sprite.
        Assert.Equal("3", stars[0].sprite.name);
        Assert.Null(stars[1].sprite);
        Assert.Null(stars[2].sprite);
        // A locked tile is tinted to half red, while an open one keeps full colour.
        Assert.Equal(0.5f, tiles[2].GetComponent<SpriteRenderer>().color.r);
        Assert.Equal(1f, tiles[1].GetComponent<SpriteRenderer>().color.r);
    }

    [Fact]
    public void ADragScrollsWithinTheBoundsAndSnapsToAnEpisode()
    {
        var view = TwoEpisodes();
        // A short drag snaps back to the current episode, while the longer one that follows
        // reaches the first episode.
        Program.Command("drag", "200");
        Engine.Run(1);
        Assert.Equal(-18f, view.position.x);

        Program.Command("drag", "700");
        Engine.Run(1);
        Assert.Equal(0f, view.position.x);

        Program.Command("drag", "3000");
        // This is checked before any Run, so the view is clamped between 0 and −18 while the drag
        // is applied, not by the later snap.
        Assert.Equal(0f, view.position.x);

        Program.Command("drag", "-3000");
        Assert.Equal(-18f, view.position.x);
    }

    [Fact]
    public void OneFingerHeldStillOpensTheMenu_TwoFingersOrADragDont()
    {
        TwoEpisodes();
        // Two fingers held for 1.3 seconds and then lifted do not open the menu.
        Engine.Touch(new Vector2(640, 650), new Vector2(700, 650));
        Engine.Run(1.3f, true);
        Engine.Touch();
        Engine.Frame();
        Assert.False(Menu.activeSelf);

        Engine.Press(new Vector2(640, 650));
        Engine.Frame();
        // A single finger that moves 260 pixels during the hold does not count as held still.
        Engine.MovePointer(new Vector2(900, 650));
        Engine.Run(1.3f, true);
        Engine.Release();
        Engine.Frame();
        Assert.False(Menu.activeSelf);

        Program.Command("hold", "title", "1.3");
        Assert.True(Menu.activeSelf);
    }

    [Fact]
    public void ATapOnAnOpenLevelLoadsItsScene_OnALockedOneNothing()
    {
        Start("episodes");
        // On a fresh start only level 1 is open, so tapping level 2 leaves the screen in place
        // even after a frame.
        Program.Command("tap", "level_2");
        Engine.Frame();
        Assert.Equal("episodes", Engine.ActiveScene);

        Program.Command("tap", "level_1");
        // An open level's scene is loaded on the tap itself, before any further frame runs.
        Assert.Equal("L1_6_", Engine.ActiveScene);
    }
}
