// The start: plays the game on the engine stand-in, turning typed commands into taps, holds and drags,
// and prints what the screen shows after each.
using System;
using System.Linq;
using System.Text;
using Assets.Scripts;
using Assets.Scripts.Episodes;
using Assets.Scripts.Global.Levels;
using Assets.Scripts.World;
using UnityEngine;

public static class Program
{
    private const string Usage = "commands: tap NAME | tap X Y | hold NAME SECONDS | drag DX | wait SECONDS";

    public static void Main(string[] args)
    {
        Engine.Scenes = Scenes.For;
        // The first argument names the scene to start in; without one, play starts in the episodes
        // scene.
        Engine.LoadScene(args.Length > 0 ? args[0] : "episodes");
        // Lets the first scene start before it is shown, as after each command below.
        Engine.Run(0.04f);
        Console.Write(Show());
        string line;
        // Input ends the loop at end of stream, and so does Application.Quit, which sets
        // QuitRequested.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                // Repeated spaces give no empty words. A blank line gives no words at all, so
                // words[0] throws IndexOutOfRangeException and the usage is printed.
                Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                // Two more frames, so that a scene the command loaded has started before it is shown.
                Engine.Run(0.04f);
                Console.Write(Show());
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine(e.Message + "\n" + Usage);
            }
        }
    }

    public static void Command(params string[] words)
    {
        switch (words[0])
        {
            case "tap":
                // With two numbers after tap, they are world coordinates turned into a screen
                // point; with one word, it is an object's name.
                Engine.Press(words.Length > 2 ? (Vector2)Camera.main.WorldToScreenPoint(new Vector3(float.Parse(words[1]), float.Parse(words[2]))) : At(words[1]));
                // A frame passes between press and release, so the game sees the press and the
                // release on separate frames.
                Engine.Frame();
                Engine.Release();
                Engine.Frame();
                break;
            case "hold":
                Engine.Press(At(words[1]));
                Engine.Run(float.Parse(words[2]), true);
                Engine.Release();
                Engine.Frame();
                break;
            case "drag":
                // The drag starts at the horizontal centre, 90% of the screen height up.
                var from = new Vector2(Screen.width / 2f, Screen.height * 0.9f);
                Engine.Press(from);
                for (int i = 1; i <= 10; i++)
                {
                    Engine.Frame();
                    // The pointer moves DX/10 pixels per frame over ten frames. With DX 200 it
                    // sits at +20, +40 and so on up to +200 before the release.
                    Engine.MovePointer(from + new Vector2(float.Parse(words[1]) * i / 10, 0));
                }
                Engine.Frame();
                Engine.Release();
                Engine.Frame();
                break;
            case "wait":
                Engine.Run(float.Parse(words[1]));
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    /// <summary>The screen point of the object of that name, the one on screen where there are several.</summary>
    public static Vector2 At(string name)
    {
        var points = Engine.SceneObjects().Where(go => go.name == name).Select(go => (Vector2)Camera.main.WorldToScreenPoint(go.transform.position)).ToList();
        if (points.Count == 0) throw new ArgumentException("nothing named " + name + " on the screen");
        // An object inside the screen, edges included, wins; otherwise the first match is used,
        // even if it lies off screen.
        return points.FirstOrDefault(p => p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height, points[0]);
    }

    /// <summary>
    /// The active scene, then the grid, steps and life if a level is loaded, then the episodes in
    /// view with their tiles, then whether the menu is open.
    /// </summary>
    public static string Show()
    {
        var text = new StringBuilder("scene " + Engine.ActiveScene + "\n");
        var grid = UnityEngine.Object.FindObjectOfType<GridController>();
        if (grid != null)
        {
            var player = UnityEngine.Object.FindObjectOfType<PlayerController>();
            var playerCell = grid.GetGridCell(player.gameObject);
            var guard = UnityEngine.Object.FindObjectOfType<GuardController>();
            // The 5 x 3 grid that Scenes.Level builds, with row 0 printed first.
            for (int y = 0; y < 3; y++)
            {
                for (int x = 0; x < 5; x++)
                {
                    var cell = grid.GetGridCell(x, y);
                    // The player is tested first, so a cell shared with the guard shows P. The
                    // guard shows as > or < by the sign of its x scale.
                    text.Append(cell.gameObject == playerCell ? 'P'
                        : cell.gameObject == grid.GetGridCell(guard.gameObject) ? (guard.transform.localScale.x > 0 ? '>' : '<')
                        : cell.isExit ? 'E' : '.');
                    // A trailing * marks a cell whose animator has Hint set.
                    text.Append(cell.GetComponent<Animator>().GetBool("Hint") ? "* " : "  ");
                }
                text.Append('\n');
            }
            text.Append($"steps {player.StepsCount}, {(player.IsDead ? "dead" : "alive")}\n");
        }
        // orthographicSize is half the view height in world units. Size 5 on a 1600 x 900 screen
        // gives a half width of 8.89.
        var halfWidth = Camera.main.orthographicSize * Screen.width / Screen.height;
        foreach (var episode in UnityEngine.Object.FindObjectsOfType(typeof(EpisodeDescriptor)).Cast<EpisodeDescriptor>())
        {
            var bounds = episode.GetComponent<SpriteRenderer>().bounds;
            // Episodes wholly outside the camera's horizontal view are skipped, and one that only
            // touches an edge counts as outside.
            if (bounds.max.x <= Camera.main.transform.position.x - halfWidth || bounds.min.x >= Camera.main.transform.position.x + halfWidth) continue;
            text.Append("episode " + Engine.Get<int>(episode, "episodeNumber") + ":");
            foreach (var tile in episode.GetComponentsInChildren<LevelDescriptor>())
            {
                var stars = tile.GetComponentInChildren<LevelStarsController>().GetComponent<SpriteRenderer>().sprite;
                // The stars sprite is named by its count ("1" to "3" in Scenes.Episodes), so its
                // name parses to the number of stars. No sprite means zero stars.
                text.Append($" {tile.name} {Engine.Get<Level>(tile, "level")?.SceneName} {(tile.achieved ? "open" : "locked")} {new string('*', stars == null ? 0 : int.Parse(stars.name))}");
            }
            text.Append('\n');
        }
        // Scenes.Common puts the menu object into this field of the game play controller.
        var menu = Engine.Get<GameObject>(UnityEngine.Object.FindObjectOfType<GamePlayController>(), "menu");
        return text.Append("menu " + (menu.activeSelf ? "open" : "closed") + "\n").ToString();
    }
}
