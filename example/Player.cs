// The player, which does Unity's part around the scripts: scenes, frames, input, physics.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Flags for GameLoop's non-public Start, Update and fields, which the player calls and fills
    /// by reflection the way Unity would.
    /// </summary>
    private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
    private static SceneSwitch buttons;
    /// <summary>
    /// Null outside the hole scene. Frame and Screen check it to skip the ball, and the tests read
    /// the ball's body through it.
    /// </summary>
    public static GameLoop loop;

    // As its scene file would: 0 title, 1 hole, 2 end.
    public static void Load(int buildIndex)
    {
        // Clearing the pending index matters because Frame calls Load with it; left set, every
        // later frame would load this scene again.
        SceneManager.activeScene.buildIndex = buildIndex;
        SceneManager.sceneToLoad = null;
        GameObject holder = new GameObject();
        // Each scene gets a fresh SceneSwitch, so Main's button lines act on the one in the
        // current scene.
        buttons = holder.AddComponent<SceneSwitch>();
        loop = null;
        if (buildIndex != 1)
        {
            return;
        }
        holder.AddComponent<Rigidbody2D>();
        holder.AddComponent<LineRenderer>();
        loop = holder.AddComponent<GameLoop>();
        // Each named GameLoop field gets a new object carrying the component the scene would give
        // it; target gets none and stays at the origin.
        foreach (string name in new[] { "AngTrack", "PowTrack", "StrokeCnt", "ParDisplay" })
        {
            Part(name).AddComponent<Text>();
        }
        Part("PowSlide").AddComponent<Slider>();
        Part("target");
        // Start runs last, once every field is filled, as Unity starts a script only after its
        // scene is built.
        typeof(GameLoop).GetMethod("Start", Private).Invoke(loop, null);
    }

    public static void Frame(params string[] buttonsDown)
    {
        Input.buttonsDown = buttonsDown;
        if (loop != null)
        {
            typeof(GameLoop).GetMethod("Update", Private).Invoke(loop, null);
            Rigidbody2D body = loop.GetComponent<Rigidbody2D>();
            Vector2 v = body.velocity;
            // This is a step of 1/50 s: the position moves by the old velocity, then gravity 9.81
            // comes off the velocity. A ball at rest at (-4, -5) keeps y at -5, meets the check
            // below and has its velocity zeroed, so gravity never builds up at rest.
            float x = loop.transform.position.x + v.x / 50;
            float y = loop.transform.position.y + v.y / 50;
            body.velocity = new Vector2(v.x, v.y - 9.81f / 50);
            // A ball falling through y -5 at x 4.5 ends at (4.5, -8) with no velocity; at x 3 it
            // ends at (3, -5).
            if (y <= -5)
            {
                y = x >= 4 && x <= 5 ? -8 : -5;    // at rest on the ground, or on the cup's floor
                body.velocity = new Vector2(0, 0);
            }
            loop.transform.position = new Vector2(x, y);
        }
        // The load comes after Update and the physics step. Load replaces loop, so the next Screen
        // shows only the new scene.
        if (SceneManager.sceneToLoad is int index)
        {
            Load(index);
        }
    }

    public static string Screen()
    {
        string screen = "scene " + SceneManager.GetActiveScene().buildIndex;
        if (loop == null)
        {
            return screen;
        }
        Vector3 p = loop.transform.position;
        string[] texts = Array.ConvertAll(new[] { "ParDisplay", "StrokeCnt", "AngTrack", "PowTrack" }, name => Part<Text>(name).text);
        return $"{screen} | ball ({p.x:F2}, {p.y:F2}) | {string.Join(" | ", texts)} | slider {Part<Slider>("PowSlide").value:F2}";
    }

    public static void Main()
    {
        Load(0);
        Console.WriteLine(Screen());
        // A screen is printed at the start and after every line, the Quit line included, before
        // isQuitting or the end of input stops the loop.
        for (string line; !Application.isQuitting && (line = Console.ReadLine()) != null; Console.WriteLine(Screen()))
        {
            string[] words = line.Split(' ');
            if (words[0] == "mouse")
            {
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
            }
            // A line naming a public SceneSwitch method calls it. Other lines get null from
            // GetMethod and call nothing.
            typeof(SceneSwitch).GetMethod(line)?.Invoke(buttons, null);
            // A number runs that many frames, so 0 or a negative runs none. Any other line runs
            // one frame, mouse and button lines included, with click pressing Fire1 and cancel
            // pressing Cancel.
            for (int i = int.TryParse(line, out int frames) ? frames : 1; i > 0; i--)
            {
                Frame(line == "click" ? "Fire1" : line == "cancel" ? "Cancel" : "");
            }
        }
    }

    private static FieldInfo Field(string name) => typeof(GameLoop).GetField(name, Private);

    /// <summary>
    /// Reads the object that Part stored in a GameLoop field, so it is only valid while loop is
    /// set.
    /// </summary>
    private static T Part<T>(string name) => ((GameObject)Field(name).GetValue(loop)).GetComponent<T>();

    private static GameObject Part(string name)
    {
        GameObject part = new GameObject();
        Field(name).SetValue(loop, part);
        return part;
    }
}
