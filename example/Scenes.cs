// The game's scenes, built in code as their scene files would hold them, on the engine stand-in.
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using AssemblyCSharp;
using Assets.Scripts;
using Assets.Scripts.Base;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Episodes;
using Assets.Scripts.GamePlay.Grid;
using Assets.Scripts.Global;
using Assets.Scripts.Global.Levels;
using Assets.Scripts.Services;
using Assets.Scripts.World;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// The grid cells go on this layer. Physics2D.Raycast only meets colliders whose layer bit is
    /// set in its mask.
    /// </summary>
    public const int CellsLayer = 8;
    /// <summary>
    /// Columns 0 to 4 and rows 0 to 2 of the 5 x 3 grid built in Level.
    /// </summary>
    public const int StartColumn = 0, StartRow = 2, ExitColumn = 4, ExitRow = 0, GuardColumn = 2, GuardRow = 1;

    /// <summary>The builder of a scene: "episodes" or a level of the bundled plan; null for any other name.</summary>
    public static Action For(string name)
    {
        if (name == "episodes") return Episodes;
        // The plan is read from the Resources/levels file on every call, so that file must exist
        // for any name other than "episodes".
        var plan = (Scenario)new XmlSerializer(typeof(Scenario)).Deserialize(new MemoryStream(((TextAsset)Resources.Load("levels")).bytes));
        // Every level of the plan gets the same layout. A null builder is what
        // Application.CanStreamedLevelBeLoaded reports as not loadable.
        return plan.Episodes.SelectMany(e => e.Levels).Any(l => l.SceneName == name) ? Level : (Action)null;
    }

    /// <summary>A blank sprite of that many pixels (100 to a world unit).</summary>
    public static Sprite Blank(int width, int height, string name = "blank") =>
        Sprite.Create(new Texture2D(width, height) { name = name }, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));

    public static GameObject Node(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // The parent is set first so that the position given is local to it. Setting the parent
        // later would keep the world position instead.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component =>
        Node(name, parent, x, y, z).AddComponent<T>();

    public static T Box<T>(T component, float width, float height) where T : Component
    {
        // The sprite and the collider share one world size: a width of 3 gives a 300-pixel sprite
        // and a 3-unit collider.
        component.gameObject.AddComponent<SpriteRenderer>().sprite = Blank((int)(width * 100), (int)(height * 100));
        component.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return component;
    }

    public static Animator Animated(Component component, string[] parameters, params (string, float)[] clips)
    {
        var animator = component.gameObject.AddComponent<Animator>();
        Engine.SetAnimator(animator, parameters, clips);
        return animator;
    }

    /// <summary>Camera, levels manager, main thread, and the game play controller with its menu.</summary>
    private static void Common()
    {
        Add<Camera>("Main Camera", null, 0, 0, -10);
        Add<LevelsManager>("LevelsManager");
        Add<MainThread>("MainThread");
        var gamePlay = Add<GamePlayController>("GamePlay");
        gamePlay.gameObject.AddComponent<DeferredActions>();
        gamePlay.gameObject.AddComponent<Advertisement>();
        // The menu sits at z -2 with its buttons one unit nearer. It is built active and hidden
        // only once its buttons are attached.
        var menu = Box(Add<LevelMenu>("menu", null, 0, 0, -2), 6, 4);
        Box(Add<ResumeButton>("resume", menu.transform, 0, 0.6f, -1), 3, 0.5f);
        Box(Add<EpisodesButton>("episodes", menu.transform, 0, 0, -1), 3, 0.5f);
        Box(Add<ExitButton>("exit", menu.transform, 0, -0.6f, -1), 3, 0.5f);
        menu.gameObject.SetActive(false);
        // Program.Show reads this field to tell whether the menu is open.
        Engine.Set(gamePlay, "menu", menu.gameObject);
    }

    /// <summary>Every accessible episode side by side, each with its number and three level tiles.</summary>
    private static void Episodes()
    {
        Common();
        // The template that EpisodesController receives as episodePrefab below, 18 by 8 world
        // units.
        var episode = Engine.Prefab("episode");
        episode.AddComponent<SpriteRenderer>().sprite = Blank(1800, 800);
        episode.AddComponent<EpisodeDescriptor>();
        var title = Node("title", episode.transform, 0, 3).transform;
        Add<SpriteRenderer>("episode_number", title, 0, 0, -1);
        for (int i = 0; i < 3; i++)
        {
            // Three 2 x 2 tiles named level_1 to level_3, at x -3, 0 and 3 within the episode.
            var tile = Box(Add<LevelDescriptor>("level_" + (i + 1), episode.transform, 3 * i - 3, 0, -1), 2, 2);
            var stars = Add<LevelStarsController>("stars", tile.transform, 0, -1.2f, -1);
            // The sprite names "1" to "3" are the star counts that Program.Show parses.
            for (int n = 1; n <= 3; n++) Engine.Set(stars, "_stars" + n, Blank(150, 50, n.ToString()));
        }
        var view = Add<ScrollableView>("episodes");
        view.camera = Camera.main;
        Engine.Set(view.gameObject.AddComponent<EpisodesController>(), "episodePrefab", episode);
    }

    /// <summary>The one layout of every level: a 5 x 3 grid with its exit, the player on its start
    /// cell and a guard watching its row.</summary>
    private static void Level()
    {
        Common();
        var grid = Add<GridController>("grid");
        grid.transform.localScale = new Vector3(5, 3, 1);
        for (int x = 0; x < 5; x++)
        {
            for (int y = 0; y < 3; y++)
            {
                var cell = Add<GridCell>("cell_" + x + "_" + y, grid.transform);
                cell.gameObject.layer = CellsLayer;
                cell.gameObject.AddComponent<BoxCollider2D>();
                // Only cell (4, 0) is an exit.
                cell.isExit = x == ExitColumn && y == ExitRow;
                cell.shadowType = Assets.Scripts.Animation.ShadowType.Standing;
                var hint = cell.gameObject.AddComponent<TileHintController>();
                // TileHintController gets y as its row and x as its column.
                Engine.Set(hint, "row", y);
                Engine.Set(hint, "column", x);
                Animated(cell, new[] { "Hint" });
            }
        }
        // Column c and row r lie at x = c - 2 and y = 1 - r. The start (0, 2) is at (-2, -1), and
        // the guard (2, 1) at (0, 0).
        var player = Box(Add<PlayerController>("player", null, StartColumn - 2, 1 - StartRow), 0.8f, 0.8f);
        // The stub Animator drops any parameter not listed here, so each name the scripts set must
        // appear in the list.
        Animated(player, new[] { "motion", "up", "down", "die", "stop", "shadowType" }, ("move", 0.3f), ("up", 0.3f), ("down", 0.3f), ("die", 0.4f));

        // The guard instantiates this template each time it fires.
        var bullet = Engine.Prefab("bullet");
        Animated(bullet.AddComponent<BulletController>(), new[] { "fire", "stop" }, ("bullet_fire", 0.3f));
        var guard = Add<GuardController>("guard", null, GuardColumn - 2, 1 - GuardRow, -0.5f);
        guard.gameObject.AddComponent<SpriteRenderer>().sprite = Blank(80, 80);
        Animated(guard, new[] { "fire", "stop" }, ("guard_fire", 0.6f));
        Engine.Set(guard, "bulletPrefab", bullet);
        var lazer = Add<Lazer>("lazer", guard.transform);
        // A 2.5-unit beam centred 1.25 units out covers 0 to 2.5 from the guard along its local x.
        Add<LazerPointing>("beam", lazer.transform, 1.25f).gameObject.AddComponent<SpriteRenderer>().sprite = Blank(250, 10);
    }
}
