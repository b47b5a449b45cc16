/*
 * Each test builds a few game objects with the Scenes helpers, advances the engine frame by frame
 * and checks what became visible: active children, positions, scales, alpha, drawn gizmo shapes or
 * raised events. The GameTest base class resets the engine and redirects console output to log
 * before every test, so the tests share no objects and errors can be read back as text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts;
using Assets.Scripts.Components;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : GameTest
{
    /// <summary>
    /// Reads the activeSelf flag of the children named 1s, 2s and 3s, in that order, so the array
    /// index matches the star count.
    /// </summary>
    private static bool[] Stars(ResultPane pane) =>
        new[] { "1s", "2s", "3s" }.Select(n => pane.transform.Find(n).gameObject.activeSelf).ToArray();

    private static ResultPane Pane(int steps)
    {
        var pane = Scenes.Add<ResultPane>("pane");
        // Every star starts inactive, so any star that is active afterwards was turned on by
        // Evaluate.
        foreach (var n in new[] { "1s", "2s", "3s" }) Scenes.Node(n, pane.transform).SetActive(false);
        pane.Evaluate(steps);
        return pane;
    }

    [Fact]
    public void ResultPaneShowsMoreStarsForFewerSteps()
    {
        // Every scene builds nothing, so loading L1_6_ only changes the active scene and adds no
        // objects that could interfere.
        Engine.Scenes = name => () => { };
        Engine.LoadScene("L1_6_");

        // The step counts mark the boundaries: 15 steps earn one star, 14 earn two and 10 earn all
        // three.
        Assert.Equal(new[] { true, false, false }, Stars(Pane(15)));
        Assert.Equal(new[] { true, true, false }, Stars(Pane(14)));
        Assert.Equal(new[] { true, true, true }, Stars(Pane(10)));
    }

    private static GameObject Music(string clip)
    {
        var go = new GameObject("music");
        // The clip name is all that tells two music objects apart.
        go.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
        go.AddComponent<ContinuousPlayback>();
        return go;
    }

    [Fact]
    public void MusicKeepsPlayingAcrossScenesUntilAnotherClipReplacesIt()
    {
        // Clears Singleton's private static _instance field, so music kept alive by an earlier
        // test cannot count as already playing.
        typeof(Singleton).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GameObject last = null;
        var clip = "theme";
        // Every scene load creates a new music object with the current value of clip, and last
        // holds the newest one.
        Engine.Scenes = name => () => last = Music(clip);

        Engine.LoadScene("a");
        var first = last;
        Assert.True(first.GetComponent<AudioSource>().isPlaying);

        Engine.LoadScene("b");
        // With the same clip, the first object survives the scene change and the duplicate made by
        // scene b is destroyed; Unity's == reports destroyed objects as null.
        Assert.True(first != null);
        Assert.True(last == null);

        clip = "other";
        Engine.LoadScene("c");
        // A different clip reverses this: the old object is destroyed and the new one is kept and
        // plays.
        Assert.True(first == null);
        Assert.True(last != null);
        Assert.True(last.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void FadeInLowersAlphaEachFrameThenDestroysItsObjectOrLogsWithoutImage()
    {
        var fade = Scenes.Add<FadeIn>("fade");
        fade.fadeInSpeed = 0.25f;
        var image = fade.gameObject.AddComponent<Image>();

        Engine.Frame();
        var alpha = image.color.a;
        Assert.True(alpha < 1);
        Engine.Frame();
        // The second frame lowers alpha by exactly fadeInSpeed, which is 0.25 here.
        Assert.Equal(alpha - 0.25f, image.color.a);
        Assert.True(fade.gameObject != null);

        // Once alpha reaches zero or below, the component destroys its own GameObject.
        Engine.Run(0.2f);
        Assert.True(fade.gameObject == null);
        Assert.True(image.color.a <= 0);

        // A FadeIn without an Image logs an error on its first frame rather than throwing; the
        // message reaches log through the console redirect in GameTest.
        Scenes.Add<FadeIn>("bare");
        Engine.Frame();
        Assert.Contains("Error: Please specify fade in object", log.ToString());
    }

    [Fact]
    public void ParallaxMovesFirstThreeLayersByTheirFactors()
    {
        var parallax = Scenes.Add<Parallax>("parallax");
        parallax.biasFactor1 = 0.5f;
        parallax.biasFactor2 = 0.25f;
        parallax.biasFactor3 = 0.125f;
        parallax.binding = Scenes.Node("player");
        // Four child layers are placed at x equal to 1, 2, 3 and 4, all with y equal to 1.
        var layers = Enumerable.Range(1, 4).Select(i => Scenes.Node("layer" + i, parallax.transform, i, 1).transform).ToArray();

        // This first frame runs before the player moves, so the next frame sees a displacement of
        // 8 along x.
        Engine.Frame();
        parallax.binding.transform.position = new Vector3(8, 3);
        Engine.Frame();

        // Worked through: layer 1 goes from 1 to 1 + 8 × 0.5 = 5, layer 2 to 2 + 8 × 0.25 = 4 and
        // layer 3 to 3 + 8 × 0.125 = 4, while layer 4 has no factor and stays at 4.
        Assert.Equal(new[] { 5f, 4f, 4f, 4f }, layers.Select(l => l.position.x).ToArray());
        // The player also rose by 3, but the layer's y is unchanged.
        Assert.Equal(1f, layers[0].position.y);
    }

    private static AutoFitSprite Fit(int width, int height, bool keepAspectRatio)
    {
        var fit = Scenes.Add<AutoFitSprite>("background");
        fit.GetComponent<SpriteRenderer>().sprite = Scenes.Blank(width, height);
        fit.KeepAspectRatio = keepAspectRatio;
        return fit;
    }

    [Fact]
    public void AutoFitSpriteStretchesOrCoversTheView()
    {
        // Screen size is shared static state, so it is restored in the finally block even when an
        // assertion fails.
        int width = Screen.width, height = Screen.height;
        try
        {
            Engine.ScreenSize(800, 400);
            Scenes.Add<Camera>("camera", null, 0, 0, -10);
            var stretched = Fit(400, 100, false);
            var wide = Fit(400, 100, true);
            var tall = Fit(100, 400, true);

            Engine.Frame();

            // Stretching scales each axis on its own: 400 × 5 against 100 × 10 gives a 2:1 sprite,
            // which matches the 800 × 400 view.
            Assert.Equal(new Vector3(5, 10, 1), stretched.transform.localScale);
            // With KeepAspectRatio set, the larger of the two stretch factors (5 and 10) is used
            // on both axes, so the view is covered.
            Assert.Equal(new Vector3(10, 10, 1), wide.transform.localScale);
            // A sprite 100 wide needs a factor of 20 to fill the width, and its height then
            // overflows the view.
            Assert.Equal(new Vector3(20, 20, 1), tall.transform.localScale);
        }
        finally
        {
            Engine.ScreenSize(width, height);
        }
    }

    [Fact]
    public void ConfirmationTapsEveryFrameWhileHeld()
    {
        var confirmation = Scenes.Add<Confirmation>("confirmation");
        int taps = 0;
        confirmation.OnTapped += (sender, e) => taps++;

        Engine.Frame();
        Assert.Equal(0, taps);
        // While the pointer is held, OnTapped fires once per frame: none before the press, three
        // over three frames, and none after the release.
        Engine.Press(Vector2.zero);
        Engine.Frame();
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(3, taps);
        Engine.Release();
        Engine.Frame();
        Assert.Equal(3, taps);
    }

    [Fact]
    public void GridGizmosDrawOutlineAndInnerLines()
    {
        // The grid sits at (1, 2) and is scaled to five columns by three rows.
        var grid = Scenes.Add<GridController>("grid", null, 1, 2);
        grid.transform.localScale = new Vector3(5, 3, 1);

        Engine.DrawGizmos(grid);

        var expected = new List<(string, Vector3, Vector3, Color)> { ("WireCube", new Vector3(1, 2), new Vector3(5, 3), Color.green) };
        // The top-left corner is (1 − 2.5, 2 + 1.5) = (−1.5, 3.5); the four vertical lines between
        // the five columns run from y 3.5 down to 0.5.
        for (int i = 1; i < 5; i++) expected.Add(("Line", new Vector3(-1.5f + i, 3.5f), new Vector3(-1.5f + i, 0.5f), Color.green));
        // The two horizontal lines at y 2.5 and 1.5 span x from −1.5 to 3.5.
        for (int j = 1; j < 3; j++) expected.Add(("Line", new Vector3(-1.5f, 3.5f - j), new Vector3(3.5f, 3.5f - j), Color.green));
        // The comparison is by list, so the draw order counts as well: outline first, then the
        // verticals, then the horizontals.
        Assert.Equal(expected, Engine.Drawn);
    }
}
