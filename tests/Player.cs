using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives the game through the host as a player would, and keeps what it printed.
/// </summary>
public sealed class Player : IDisposable
{
    public readonly string dataDirectory = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    private StringWriter output;

    public Host Host { get; private set; }

    public Player() => Launch();

    /// <summary>
    /// Closes the app and starts it again on the same saves.
    /// </summary>
    public void Launch()
    {
        Host?.Close();
        output = new StringWriter();
        Host = new Host(output, dataDirectory, 1);
    }

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    public string Do(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
            Host.Execute(command);
        return output.ToString();
    }

    public string Screen() => Do("screen");

    /// <summary>
    /// Steps through the menu tutorial of the first start.
    /// </summary>
    public string ReadMenuTutorial() =>
        Do("press TutorialNextBtn", "press TutorialNextBtn", "press TutorialNextBtn", "press TutorialNextBtn");

    /// <summary>
    /// From the first start to the Game scene: the menu tutorial, Play and the first egg.
    /// </summary>
    public string StartGame() => ReadMenuTutorial() + Do("press PlayBtn", "press ChooseEggBtn", "wait 0.3");

    /// <summary>
    /// Scans the table, builds the target and sees it.
    /// </summary>
    public string BuildTarget() => Do("quality high", "tilt flat", "press BuildTargetBtn", "track found");

    /// <summary>
    /// Taps the screen where the camera sees a point of the table.
    /// </summary>
    public string TapTable(float x, float z)
    {
        Vector3 point = Camera.main.WorldToScreenPoint(new Vector3(x, 0, z));
        return Do(FormattableString.Invariant($"tapat {point.x} {point.y}"));
    }

    /// <summary>
    /// Into the Game scene with the game tutorial already done, the egg hatched and the target seen.
    /// </summary>
    public string Hatch()
    {
        PlayerPrefs.SetInt("tutorialCompleted", 1);
        return StartGame() + BuildTarget() + Do("tap Egg", "tap Egg", "tap Egg", "tap Egg", "tap Egg", "wait 0.3");
    }

    public T Find<T>(string objectName) where T : Component =>
        Engine.Objects.First(o => o.name == objectName).GetComponent<T>();

    public void Dispose()
    {
        Host.Close();
        if (Directory.Exists(dataDirectory))
            Directory.Delete(dataDirectory, true);
    }
}
