/*
 * Drives Player.Main through console input, one command per line, and returns the screens it
 * prints: the title first, then one per line. Play resets only the quit flag; Main resets the
 * scene, while the mouse position and Player.loop carry over.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// One class: the stand-in's statics are shared.
public class GolfTests
{
    /// <summary>
    /// Tee loads the hole and runs two frames. Aimed then puts the mouse at screen centre, which
    /// the stub camera maps to world (0, 0), and clicks.
    /// </summary>
    private const string Tee = "LoadNextScene\n2\n", Aimed = Tee + "mouse 400 300\nclick\n";

    private static string[] Play(string commands)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader(commands));
        Application.isQuitting = false;
        Player.Main();
        return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void HoleStartsAndCountsAStrokeAtRest()
    {
        string[] screens = Play(Aimed + "10\nclick\n100\n");
        // screens[2] follows the 2 line, since index 0 is the title and index 1 the LoadNextScene
        // line.
        Assert.StartsWith("scene 1 | ball (-4.00, -5.00) | Par: 6 | Stroke: 0 |", screens[2]);
        Assert.StartsWith("scene 1 | ball (-2.83, -5.00) | Par: 6 | Stroke: 1 |", screens[^1]);
    }

    [Fact]
    public void AimNeverGoesBelowHorizontal()
    {
        // Screen y 50 maps to world y (50 - 300) / 40 = -6.25, below the ball at -5.
        string[] screens = Play(Tee + "mouse 400 50\nclick\n5\nmouse 400 300\n");
        Assert.EndsWith("Do not go below horizontal | POWER: 0 | slider 0.00", screens[^2]);
        // From the ball at (-4, -5) the mouse at (0, 0) lies along (4, 5), and atan(5 / 4) is
        // about 51.3 degrees.
        Assert.Contains("| ANGLE: 51 deg |", screens[^1]);
    }

    [Fact]
    public void PowerRisesAndWrapsPastFifty()
    {
        string[] screens = Play(Aimed + "25\n105\n");
        Assert.EndsWith("slider 0.20", screens[^2]);
        Assert.EndsWith("POWER: 2 | slider 0.04", screens[^1]);
    }

    [Fact]
    public void ShotGoesTowardsTheMouse()
    {
        Play(Aimed + "27\nclick\n1\n");
        Vector2 v = Player.loop.GetComponent<Rigidbody2D>().velocity;
        float speed = 11 / 1.2f / MathF.Sqrt(41);    // power 11 towards (4, 5) from the ball
        Assert.Equal(4 * speed, v.x, 0.01);
        // The 1 line's frame has already taken one step of gravity, 9.81 / 50, off v.y.
        Assert.Equal(5 * speed - 9.81 / 50, v.y, 0.01);
        // Screen (40, 500) maps to world (-9, 5).
        Play(Tee + "mouse 40 500\nclick\n27\nclick\n1\n");    // up and to the left
        v = Player.loop.GetComponent<Rigidbody2D>().velocity;
        Assert.True(v.x < 0 && v.y > 0);
    }

    [Theory]
    [InlineData("mouse 400 300\nclick\n27\nclick\n150\n")]    // hole in
    [InlineData("cancel\n")]
    public void HoleInAndCancelEndTheHole(string commands)
    {
        Assert.Equal("scene 2", Play(Tee + commands)[^1]);
    }

    [Fact]
    public void OverParEndsTheHole()
    {
        string noPower = "click\nclick\n1\n2\n";
        string[] screens = Play(Tee + "mouse 400 300\n" + noPower + noPower + noPower + noPower + noPower + noPower);
        Assert.StartsWith("scene 1 |", screens[^2]);
        Assert.Equal("scene 2", screens[^1]);
    }

    [Fact]
    public void ButtonsLoadScenesAndQuit()
    {
        string[] screens = Play("LoadNextScene\nLoadFirstScene\nQuit\nLoadNextScene\n");
        Assert.StartsWith("scene 1 |", screens[1]);
        // Quit's screen is still printed, then isQuitting ends Main, so the last LoadNextScene is
        // never read.
        Assert.Equal(new[] { "scene 0", "scene 0" }, screens[2..]);
    }
}
