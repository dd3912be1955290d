/*
 * Builds a one-player scene and plays it from text commands. Build clears the engine, then creates
 * a player with body, collider, drag script and Launcher, a slider, two arms carrying Grabbers, a
 * camera that follows the player, and three walls. The private fields are wired by reflection.
 * Main then feeds each console line to Play, which sets the input, steps the requested frames and
 * prints a one-line summary of the state. Build must run first, because Arm, Play and the report
 * all read the static launcher and slider.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The host: lays out the scene as Unity's loader would, and plays it
public static class Program
{
    /// <summary>
    /// Assigned in Build before the arms are made, because Arm parents each arm to
    /// launcher.transform.
    /// </summary>
    public static Launcher launcher;
    public static Slider slider;

    public static Launcher Build()
    {
        Engine.Clear();
        GameObject player = new(), sliderObject = new(), camera = new();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        player.AddComponent<GoToMouseOnDrag>();
        launcher = player.AddComponent<Launcher>();
        slider = sliderObject.AddComponent<Slider>();
        // Set returns its script, so the inner call fills LaunchSlider.player and the outer call
        // stores that LaunchSlider in launcher.launchSlider.
        Set(launcher, "launchSlider", Set(sliderObject.AddComponent<LaunchSlider>(), "player", player));
        Set(Set(launcher, "hand", Arm(-.5f)), "hand1", Arm(.5f));
        camera.transform.position = new(0, 0, -10);
        camera.AddComponent<Camera>();
        Set(camera.AddComponent<FollowPlayer>(), "player", launcher);
        Wall(1.5f, 4);
        Wall(-1.5f, 10);
        Wall(1.5f, 10);
        return launcher;
    }

    // An arm, its hand as far out again
    static Grabber Arm(float x)
    {
        GameObject arm = new(), hand = new();
        arm.transform.parent = launcher.transform;
        hand.transform.parent = arm.transform;
        arm.transform.localPosition = new(x, 0, 0);
        arm.AddComponent<Rigidbody2D>();
        // Each Grabber gets the launcher as jumper, its hand object, and defaultPos equal to the
        // arm's local offset, for example (-0.5, 0).
        return Set(Set(Set(arm.AddComponent<Grabber>(), "jumper", launcher), "hand", hand), "defaultPos", new Vector2(x, 0));
    }

    static void Wall(float x, float y)
    {
        GameObject wall = new() { layer = 10 };
        wall.transform.position = new(x, y, 0);
        wall.AddComponent<Collider2D>().size = new(.5f, 2);
    }

    static T Set<T>(T script, string field, object value)
    {
        // The field must be a non-public instance field declared on T itself; otherwise GetField
        // gives null and SetValue throws.
        typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
        return script;
    }

    /// <summary>
    /// Values that round to zero from below, such as -0.004, would print as "-0.00"; the Replace
    /// turns them into "0.00".
    /// </summary>
    static string Show(Vector3 v) => $"({v.x:0.00}, {v.y:0.00})".Replace("-0.00", "0.00");

    // Plays FRAMES [Axis=value ...] [mouse=X,Y], and tells what is seen
    public static string Play(string line)
    {
        // mouse=X,Y goes in as the axes mouse and mouseY
        string[] words = line.Replace(",", " mouseY=").Split(' ');
        // For "1 mouse=700,300" the words become mouse=700 and mouseY=300. A key repeated on one
        // line makes ToDictionary throw, and axes not named on a line read 0.
        Input.axes = words[1..].Select(w => w.Split('=')).ToDictionary(pair => pair[0], pair => float.Parse(pair[1]));
        Input.mouseHeld = Input.axes.ContainsKey("mouse");
        Input.mousePosition = new(Input.GetAxis("mouse"), Input.GetAxis("mouseY"), 0);
        // A frame count that fails to parse, or is not positive, steps nothing and only reports
        // the state.
        for (int.TryParse(words[0], out int frames); frames-- > 0;)
        {
            Engine.Frame();
        }
        return $"player {Show(launcher.transform.position)} {launcher.transform.Angle:0}deg z {launcher.transform.position.z:0} velocity {Show(launcher.GetComponent<Rigidbody2D>().velocity)}"
            + $" launching {launcher.launching} grabbing {launcher.grabbing} | hands "
            + string.Join(" ", UnityEngine.Object.FindObjectsOfType<Grabber>().Select(h => $"{h.collidingWithWall}/{h.grabbing}")) + " | slider "
            + (slider.gameObject.activeSelf ? $"{slider.value:0.00} aim {slider.transform.Angle:0}deg" : "hidden") + $" | camera {Show(Camera.main.transform.position)}";
    }

    public static void Main()
    {
        Build();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Play(line));
        }
    }
}
