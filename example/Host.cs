/*
 * Builds and drives the game scenes without a device: the constructor resets the engine's static
 * state, sets a 1080x1920 portrait screen, installs BuildScene as the scene builder, loads "Menu"
 * and runs one frame. Execute splits a typed line into a command, a name and the rest, then either
 * feeds input (pointer events on UI elements, touches, taps, keys, device state) or prints the
 * screen or saved state. Each input command ends by running frames through Settle or RunFrame,
 * which paces frames to real time on one stopwatch. Quit latches once either the quit command or
 * the app asks for it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using MalbersAnimations;
using MalbersAnimations.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Does Unity's part: builds the scenes by name, runs the frames in real time and turns a player's
/// typed commands into input. The program and the tests both drive the game through Execute.
/// </summary>
public class Host
{
    /// <summary>
    /// Target frame length, about 0.0333 s; RunFrame sleeps until this much time has passed since
    /// the previous frame began.
    /// </summary>
    private const float FrameTime = 1f / 30f;

    private readonly Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// Seconds on the stopwatch when the previous frame was measured; it starts at 0, so the
    /// constructor's first frame waits out whatever remains of the first 1/30 s.
    /// </summary>
    private double lastFrame;

    /// <summary>
    /// Only ever set to true, so once a quit is seen it stays for the life of this Host.
    /// </summary>
    public bool Quit { get; private set; }

    public Host(TextWriter output, string dataDirectory, int? seed = null)
    {
        // Engine, Application, Input and Screen are set through static members, so a new Host
        // overwrites whatever state an earlier one left.
        Engine.Output = output;
        Engine.Reset();
        Application.persistentDataPath = dataDirectory;
        Application.QuitRequested = false;
        Input.deviceOrientation = DeviceOrientation.Portrait;
        // Portrait size; Turn swaps width and height, and Rotate compares them to tell landscape
        // from portrait.
        Screen.width = 1080;
        Screen.height = 1920;
        UserDefinedTargetBuildingBehaviour.CameraFrameQuality = ImageTargetBuilder.FrameQuality.FRAME_QUALITY_NONE;
        TrackableBehaviour.SetTargetInView(false);
        // Without a seed, Random is left in whatever state it already has.
        if (seed.HasValue)
            UnityEngine.Random.InitState(seed.Value);
        // The builder must be set before LoadScene, because loading "Menu" builds it through
        // BuildScene.
        Engine.SceneBuilder = BuildScene;
        Engine.LoadScene("Menu");
        // One frame lets the menu's scripts start before the first command arrives.
        RunFrame();
    }

    private static void BuildScene(string name)
    {
        // A name other than "Menu" or "Game" builds nothing.
        switch (name)
        {
            case "Menu":
                MenuScene.Build();
                break;
            case "Game":
                GameScene.Build();
                break;
        }
    }

    /// <summary>
    /// Closes the app: every object is destroyed, as when the player leaves the game.
    /// </summary>
    public void Close() => Engine.Reset();

    /// <summary>
    /// Runs one frame, waiting for its time to come, so the scripts' clocks move in real time.
    /// </summary>
    public void RunFrame()
    {
        // Example: previous frame at 1.000 s, clock now at 1.010 s, so it sleeps 0.0233 s; if the
        // clock is already past 1.0333 s, wait is negative and no sleep happens.
        double wait = lastFrame + FrameTime - clock.Elapsed.TotalSeconds;
        if (wait > 0)
            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
        double now = clock.Elapsed.TotalSeconds;
        // The delta the scripts see is capped at 0.1 s, so a gap of 0.5 s between frames still
        // advances them by only 0.1 s.
        Engine.RunFrame((float)Math.Min(now - lastFrame, 0.1));
        // A scene that fixes Portrait turns a landscape screen back.
        if (Screen.orientation == ScreenOrientation.Portrait && Screen.width > Screen.height)
            Turn(false);
        // now is read before the engine frame runs, so the frame's own running time counts toward
        // the next frame's wait.
        lastFrame = now;
        // |= keeps an earlier quit even when a later frame no longer requests one.
        Quit |= Application.QuitRequested;
    }

    /// <summary>
    /// A few frames after a command, as a player takes a moment before the next one.
    /// </summary>
    private void Settle()
    {
        // Three frames, roughly 0.1 s at the target rate.
        for (int i = 0; i < 3; i++)
            RunFrame();
    }

    public void Wait(double seconds)
    {
        // With zero or negative seconds the loop runs no frame; otherwise the last frame may end a
        // little after the deadline.
        double end = clock.Elapsed.TotalSeconds + seconds;
        while (clock.Elapsed.TotalSeconds < end)
            RunFrame();
    }

    public void Execute(string line)
    {
        // A count of 3 keeps everything after the second word together, so "type NameField Red
        // Dragon" gives the name "NameField" and the text "Red Dragon".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string argument = words.Length > 1 ? words[1] : null;
        string rest = words.Length > 2 ? words[2] : null;
        switch (words[0])
        {
            // press sends down, up and click; hold sends only down; release sends only up.
            case "press": Pointer(argument, rest, true, true); break;
            case "hold": Pointer(argument, rest, true, false); break;
            case "release": Pointer(argument, rest, false, true); break;
            case "tap": TapObject(argument); break;
            // x comes from the second word and y from the third, both parsed in invariant culture.
            case "tapat": Tap(new Vector3(Number(argument), Number(words[2]), 0)); break;
            // "type" with a name but no text sets the field to an empty string.
            case "type": TypeText(argument, rest ?? string.Empty); break;
            case "back": Input.PressKey(KeyCode.Escape); Settle(); break;
            // Any word other than "left" swipes right.
            case "swipe": Swipe(argument == "left" ? -300f : 300f); break;
            case "wait": Wait(Number(argument)); break;
            case "quality": Quality(argument); break;
            // Only "found" puts the target in view; any other word takes it out.
            case "track": TrackableBehaviour.SetTargetInView(argument == "found"); Settle(); break;
            // Only "flat" lays the device face up; any other word returns it to Portrait.
            case "tilt": Input.deviceOrientation = argument == "flat" ? DeviceOrientation.FaceUp : DeviceOrientation.Portrait; Settle(); break;
            case "rotate": Rotate(argument == "landscape"); break;
            case "screen": PrintScreen(); break;
            case "state": PrintState(); break;
            // Only sets the flag; no frame runs.
            case "quit": Quit = true; break;
            default: Print("unknown command: " + line); break;
        }
    }

    private void Quality(string level)
    {
        // An unknown or missing level falls back to NONE, the same quality the constructor starts
        // with.
        UserDefinedTargetBuildingBehaviour.CameraFrameQuality = level switch
        {
            "low" => ImageTargetBuilder.FrameQuality.FRAME_QUALITY_LOW,
            "medium" => ImageTargetBuilder.FrameQuality.FRAME_QUALITY_MEDIUM,
            "high" => ImageTargetBuilder.FrameQuality.FRAME_QUALITY_HIGH,
            _ => ImageTargetBuilder.FrameQuality.FRAME_QUALITY_NONE
        };
        Settle();
    }

    /// <summary>
    /// Invariant culture reads "0.5" the same under every locale; text that is not a number makes
    /// float.Parse throw.
    /// </summary>
    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    private static void Print(string line) => Engine.Print(line);

    /// <summary>
    /// The first active UI object of that name in Engine.Objects order, which need not match the
    /// order the screen command prints.
    /// </summary>
    private static GameObject FindUi(string name) =>
        Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.transform is RectTransform);

    private static IEnumerable<T> Handlers<T>(GameObject go) =>
        go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();

    /// <summary>
    /// Takes the Nth element of that name in the screen's order when a number follows it.
    /// </summary>
    private void Pointer(string name, string number, bool down, bool up)
    {
        // The number is 1-based over the printed screen order: "press PlayBtn 2" takes the second
        // PlayBtn, and 0 or a number past the last gives null.
        GameObject element = number == null ? FindUi(name) : ScreenOrder().Where(o => o.name == name).ElementAtOrDefault((int)Number(number) - 1);
        if (element == null)
        {
            Print("no element on screen named " + name);
            return;
        }
        Input.mousePosition = element.transform.position;
        // One event data object is shared by the down, up and click calls, positioned at the
        // element's transform position like the mouse.
        var data = new PointerEventData(EventSystem.current) { position = element.transform.position };
        try
        {
            if (down)
                foreach (IPointerDownHandler handler in Handlers<IPointerDownHandler>(element))
                    handler.OnPointerDown(data);
            if (up)
                foreach (IPointerUpHandler handler in Handlers<IPointerUpHandler>(element))
                    handler.OnPointerUp(data);
            // Click handlers and Button.onClick run only for a full press, after both down and up.
            if (down && up)
            {
                foreach (IPointerClickHandler handler in Handlers<IPointerClickHandler>(element))
                    handler.OnPointerClick(data);
                foreach (Button button in Handlers<Button>(element))
                    button.onClick.Invoke();
            }
        }
        catch (Exception e)
        {
            Print("exception: " + e);
        }
        Settle();
    }

    private void TapObject(string name)
    {
        // Only non-UI objects count, so a UI element and a scene object may share a name.
        GameObject target = Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && !(o.transform is RectTransform));
        if (target == null || Camera.main == null)
        {
            Print("no object in view named " + name);
            return;
        }
        Collider collider = target.GetComponent<Collider>();
        // Aims at the collider's bounds centre when there is one, else the transform position,
        // projected to screen coordinates by the main camera.
        Tap(Camera.main.WorldToScreenPoint(collider != null ? collider.bounds.center : target.transform.position));
    }

    /// <summary>
    /// A finger's plain tap: a click, and a touch that begins and ends without moving.
    /// </summary>
    private void Tap(Vector3 screenPoint)
    {
        Input.PressMouse(screenPoint);
        // The touch spans two frames: Began in the first, Ended in the frame after it.
        Input.AddTouch(new Touch { position = screenPoint, phase = TouchPhase.Began });
        RunFrame();
        Input.AddTouch(new Touch { position = screenPoint, phase = TouchPhase.Ended });
        Settle();
    }

    private void TypeText(string name, string text)
    {
        // A missing object and an object without an InputField give the same message.
        InputField field = FindUi(name)?.GetComponent<InputField>();
        if (field == null)
        {
            Print("no input field on screen named " + name);
            return;
        }
        // The text is set in one step, with no per-character input.
        field.text = text;
        Settle();
    }

    /// <summary>
    /// One finger: down, moved, up over three frames.
    /// </summary>
    private void Swipe(float distance)
    {
        // Starts at the screen centre: (540, 960) in portrait, so a left swipe ends at (240, 960).
        var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Input.AddTouch(new Touch { position = start, phase = TouchPhase.Began });
        RunFrame();
        Input.AddTouch(new Touch { position = start + new Vector2(distance, 0), phase = TouchPhase.Moved });
        RunFrame();
        Input.AddTouch(new Touch { position = start + new Vector2(distance, 0), phase = TouchPhase.Ended });
        // The swipe runs exactly three frames and does not settle afterwards.
        RunFrame();
    }

    /// <summary>
    /// Turns the screen where autorotation allows it: the autorotate flags apply only under
    /// AutoRotation.
    /// </summary>
    private void Rotate(bool landscape)
    {
        // Only LandscapeLeft is checked for landscape, and neither flag matters unless the
        // orientation is AutoRotation.
        bool allowed = Screen.orientation == ScreenOrientation.AutoRotation &&
            (landscape ? Screen.autorotateToLandscapeLeft : Screen.autorotateToPortrait);
        // Asking for the shape the screen already has prints the same message, e.g. landscape
        // while the screen is 1920 wide and 1080 high.
        if (!allowed || (Screen.width > Screen.height) == landscape)
            Print("screen stays as it is");
        else
            Turn(landscape);
        Settle();
    }

    /// <summary>
    /// Every screen-sized canvas takes the new size.
    /// </summary>
    private static void Turn(bool landscape)
    {
        // The size is read before the swap so full-screen canvases can be matched against it.
        var oldSize = new Vector2(Screen.width, Screen.height);
        (Screen.width, Screen.height) = (Screen.height, Screen.width);
        // Only root canvases exactly the old screen size are recentred and resized; any other root
        // keeps its size and place.
        foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null && o.transform is RectTransform))
        {
            var rect = (RectTransform)root.transform;
            if (rect.sizeDelta == oldSize)
            {
                // After turning to landscape, 1920x1080, the centre becomes (960, 540).
                rect.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
                rect.sizeDelta = new Vector2(Screen.width, Screen.height);
            }
        }
        Print("screen rotated to " + (landscape ? "landscape" : "portrait"));
    }

    private void PrintScreen()
    {
        Print("screen (" + Engine.ActiveScene + "):");
        foreach (GameObject root in ScreenRoots())
            PrintElement(root.transform, 1);
        // Every active object with an enabled, non-trigger collider is listed, whether or not the
        // camera actually sees it.
        List<GameObject> solids = Engine.Objects
            .Where(o => o.activeInHierarchy && o.GetComponents<Collider>().Any(c => c.enabled && !c.isTrigger))
            .ToList();
        // With no such object the "in view:" heading is left out.
        if (solids.Count == 0)
            return;
        Print("in view:");
        foreach (GameObject solid in solids)
            Print("  " + SceneObjectLine(solid));
    }

    private static IEnumerable<GameObject> ScreenRoots() =>
        Engine.Objects.Where(o => o.transform.parent == null && o.activeInHierarchy && o.transform is RectTransform);

    /// <summary>
    /// The UI elements in the order `screen` prints them.
    /// </summary>
    private static IEnumerable<GameObject> ScreenOrder() => ScreenRoots().SelectMany(root => Shown(root.transform));

    private static IEnumerable<GameObject> Shown(Transform element) =>
        element.Cast<Transform>().Where(child => child.gameObject.activeSelf).SelectMany(Shown).Prepend(element.gameObject);

    /// <summary>
    /// A scene object as the camera shows it: where it stands, its materials, what it does.
    /// </summary>
    private static string SceneObjectLine(GameObject solid)
    {
        string line = solid.name + " at " + solid.transform.position;
        if (solid.GetComponent<MaterialChanger>() is MaterialChanger materials)
            line += " materials " + materials.GetMaterial(0) + "," + materials.GetMaterial(1);
        if (solid.GetComponent<Animal>() is Animal animal)
        {
            // "acting" is added whenever the current animator state's tag is not "Idle".
            line += animal.IsInAir ? " flying" : " on the ground";
            if (animal.CurrentAnimState.tagHash != Animator.StringToHash("Idle"))
                line += " acting";
        }
        foreach (Transform child in solid.transform)
        {
            // Hearts are reported only for an active, leaf, collider-free child named "Hearts".
            if (child.gameObject.activeSelf && child.GetComponent<Collider>() == null && child.childCount == 0 && child.name == "Hearts")
                line += " with hearts";
        }
        return line;
    }

    private static void PrintElement(Transform element, int depth)
    {
        // Two spaces per level; roots are printed at depth 1, so with two spaces.
        string line = new string(' ', depth * 2) + element.name;
        if (element.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI label)
            line += " \"" + label.text + "\"" + (label.alpha < 1f ? " alpha " + label.alpha.ToString("0.00", CultureInfo.InvariantCulture) : "");
        if (element.GetComponent<InputField>() is InputField field)
            line += " [" + field.text + "]";
        if (element.GetComponent<Image>() is Image image)
        {
            if (image.sprite != null)
                line += " <" + image.sprite.name + ">";
            Color32 colour = image.color;
            // White prints no colour; red (255, 0, 0) prints "#FF0000".
            if (colour.r != 255 || colour.g != 255 || colour.b != 255)
                line += $" #{colour.r:X2}{colour.g:X2}{colour.b:X2}";
            if (image.color.a < 1f)
                line += " alpha " + image.color.a.ToString("0.00", CultureInfo.InvariantCulture);
        }
        if (element.GetComponent<CanvasGroup>() is CanvasGroup group && group.alpha < 1f)
            line += " alpha " + group.alpha.ToString("0.00", CultureInfo.InvariantCulture);
        Vector3 position = element.position;
        // The world position is compared with the current screen size, so after a turn the bounds
        // swap too.
        if (position.x < 0 || position.x > Screen.width || position.y < 0 || position.y > Screen.height)
            line += " (off screen)";
        Print(line);
        foreach (Transform child in element)
        {
            if (child.gameObject.activeSelf)
                PrintElement(child, depth + 1);
        }
    }

    private static void PrintState()
    {
        Print("state:");
        Print("  scene " + Engine.ActiveScene);
        // Ordinal sorting keeps the printed order independent of culture and of insertion order.
        foreach (var pair in PlayerPrefs.All().OrderBy(p => p.Key, StringComparer.Ordinal))
            Print("  " + pair.Key + " " + pair.Value);
        // Only the first MeatController in object order is reported.
        MeatController meat = Engine.Objects.Select(o => o.GetComponent<MeatController>()).FirstOrDefault(m => m != null);
        if (meat != null)
            Print("  meat in hand " + meat.GetCurrentMeats());
    }
}
