using System;
using System.Collections.Generic;
using System.Linq;
using Assets.CubeRube.Core;
using UnityEngine;

/// <summary>
/// Does the engine's part for the game: builds the scene's objects as the scripts expect them, runs
/// frames, and plays the touch screen and the scene's buttons from commands typed one a line.
/// </summary>
public static class Host
{
    private const string Usage = "usage: tap Play|More|Back|Share|2x2|3x3|4x4, drag X0 Y0 X1 Y1, swipe X0 Y0 X1 Y1, escape, wait N";

    private static readonly Dictionary<string, Action> Buttons = new Dictionary<string, Action>
    {
        ["Play"] = () => MainController.GetInstance().StartGame(),
        ["More"] = () => MainController.GetInstance().More(),
        ["Back"] = () => MainController.GetInstance().Back(),
        ["Share"] = () => MainController.GetInstance().Share(),
        ["2x2"] = () => Manager.GetInstance().SetChoose(1),
        ["3x3"] = () => Manager.GetInstance().SetChoose(2),
        ["4x4"] = () => Manager.GetInstance().SetChoose(3)
    };

    public static bool Quit { get; private set; }

    public static void Main()
    {
        Build();
        Frames(1);
        Console.WriteLine(Status());
        string line;
        while (!Quit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>
    /// The scene: the camera with the game's controller, orbit and share scripts, the manager, the
    /// menus and the ads object. The camera looks down at a slant that shows three faces.
    /// </summary>
    public static MainController Build()
    {
        var camera = new GameObject("Main Camera");
        camera.transform.rotation = Quaternion.Euler(30f, 45f, 0f);
        camera.transform.position = camera.transform.rotation * new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>();
        var main = camera.AddComponent<MainController>();
        camera.AddComponent<CameraOrbit>();
        camera.AddComponent<Share>();

        var manager = new GameObject("Manager");
        manager.AddComponent<Manager>();
        manager.AddComponent<Controller>();

        main.mainMenu = new GameObject("Main Menu");
        main.chooseMenu = new GameObject("Choose Menu");
        main.shareMenu = new GameObject("Share Menu");
        main.gameScreen = new GameObject("Game Screen");
        main.gameMenu = new GameObject("Game Menu");
        main.tutorMenu = new GameObject("Tutor Menu");
        main.ads = new GameObject("Ads");
        main.ads.AddComponent<AdmobController>();

        Application.quitting += () => Quit = true;
        return main;
    }

    /// <summary>Runs one command and prints the state after it, or the usage for a command it does not know.</summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var numbers = words.Skip(1).Select(w => float.TryParse(w, out var f) ? f : float.NaN).ToArray();
        var command = words.FirstOrDefault();
        Action action;
        if (command == "tap" && words.Length == 2 && Buttons.TryGetValue(words[1], out var button))
            action = () => { button(); Frames(1); };
        else if ((command == "drag" || command == "swipe") && numbers.Length == 4 && !numbers.Any(float.IsNaN))
            action = () => Drag(numbers[0], numbers[1], numbers[2], numbers[3], command == "swipe");
        else if (command == "escape" && words.Length == 1)
            action = Escape;
        else if (command == "wait" && words.Length == 2 && int.TryParse(words[1], out var n) && n >= 0)
            action = () => Frames(n);
        else
        {
            Console.WriteLine(Usage);
            return;
        }
        try
        {
            action();
        }
        catch (Exception e)
        {
            // As Unity does, a script's exception is logged and the game goes on.
            e = e.GetBaseException();
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
        Console.WriteLine(Status());
    }

    public static void Tap(string label) => Buttons[label]();

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    /// <summary>
    /// Presses at (x0, y0), moves to (x1, y1) over ten frames and releases there: with the mouse,
    /// which first moves to the start, or with one finger.
    /// </summary>
    public static void Drag(float x0, float y0, float x1, float y1, bool finger)
    {
        const int steps = 10;
        if (!finger)
        {
            Input.SetMouse(new Vector2(x0, y0), false);
            Frames(1);
        }
        for (int i = 0; i <= steps; i++)
        {
            var point = new Vector2(x0 + (x1 - x0) * i / steps, y0 + (y1 - y0) * i / steps);
            if (finger)
                Input.SetTouch(point, i == 0 ? TouchPhase.Began : TouchPhase.Moved);
            else
                Input.SetMouse(point, true);
            Frames(1);
        }
        if (finger)
            Input.SetTouch(new Vector2(x1, y1), TouchPhase.Ended);
        else
            Input.SetMouse(new Vector2(x1, y1), false);
        Frames(1);
    }

    public static void Escape()
    {
        Input.SetKey(KeyCode.Escape, true);
        Frames(1);
        Input.SetKey(KeyCode.Escape, false);
        Frames(1);
    }

    public static string Status()
    {
        var main = MainController.GetInstance();
        var status = main.currentScreen + ", camera at " + main.transform.position;
        if (Cube.Data != null)
            status += ", cube " + Cube.Size + ", time " + Cube.GetPlayedTime() + ", queued " + Cube.RQueue.Count
                      + ", solved " + Cube.IsSolved().ToString().ToLowerInvariant();
        return status;
    }
}
