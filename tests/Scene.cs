using System;
using System.IO;
using Assets.CubeRube.Core;
using UnityEngine;
using Xunit;

/// <summary>
/// The one scene of the process, built and started as the example builds it. The game keeps static
/// state, so every test shares it and they run one at a time. Only the orbit test moves the camera,
/// on a 4x4 cube, and it ends on a new 3x3 cube, so a 3x3 cube is always seen from its start view.
/// </summary>
public class Scene
{
    public readonly MainController Main;
    public readonly string FirstStartOutput;
    public readonly Enums.ScreenState FirstScreen;
    public readonly bool[] FirstMenus;

    public Scene()
    {
        Main = Host.Build();
        FirstStartOutput = Output(() => Host.Frames(1));
        FirstScreen = Main.currentScreen;
        FirstMenus = new[] { Main.mainMenu.activeSelf, Main.chooseMenu.activeSelf, Main.shareMenu.activeSelf };
    }

    /// <summary>What the game and its stand-ins print while the action runs.</summary>
    public static string Output(Action action)
    {
        var previous = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(previous);
        }
        return output.ToString();
    }

    /// <summary>Runs frames until the condition holds, failing after the given number.</summary>
    public static void RunUntil(Func<bool> condition, int frames)
    {
        for (int i = 0; i < frames && !condition(); i++)
            Engine.Frame();
        Assert.True(condition(), "not reached in " + frames + " frames");
    }

    /// <summary>Chooses a cube and lets its shuffle finish, allowing 8 frames a turn.</summary>
    public static void NewCube(string label)
    {
        Host.Tap(label);
        RunUntil(() => Cube.RQueue.Count == 0, Cube.Size * 10 * 8);
    }
}

[CollectionDefinition("scene")]
public class SceneCollection : ICollectionFixture<Scene>
{
}
