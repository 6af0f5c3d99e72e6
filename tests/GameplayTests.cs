/*
 * Each test plays the game as a player would, through Host taps, drags, Escape presses and frames.
 * It then checks the game's static state (Cube, CombinedCube, the MainController screens) or what
 * was printed to the console. All tests share the one Scene of the "scene" collection, so each
 * starts from the state earlier tests left. Most therefore begin by choosing a cube or a screen
 * themselves, and any test that changes the culture restores it.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.CubeRube.Core;
using UnityEngine;
using Xunit;

/// <summary>One test for each thing the player can do, played as the player plays it.</summary>
[Collection("scene")]
public class GameplayTests
{
    private readonly Scene _scene;

    public GameplayTests(Scene scene) => _scene = scene;

    /// <summary>
    /// Takes the rotation of every slot that holds a piece, in Data's fixed enumeration order, so
    /// two snapshots can be compared piece by piece.
    /// </summary>
    private static Quaternion[] Rotations() =>
        Cube.Data.Cast<CubeData>().Where(d => d.CubeObject != null).Select(d => d.CubeTransform.rotation).ToArray();

    [Fact]
    public void StartShowsTheStartScreenWithoutAnAd()
    {
        // These values were captured by the Scene constructor after its first frame, before any
        // test ran.
        Assert.Equal(Enums.ScreenState.StartScreen, _scene.FirstScreen);
        // The main and choose menus are active and the share menu is not.
        Assert.Equal(new[] { true, true, false }, _scene.FirstMenus);
        Assert.DoesNotContain("ad: interstitial", _scene.FirstStartOutput);
    }

    [Fact]
    public void PlayOpensTheChooseScreenAndAnAdShowsOnEveryOtherScreenChange()
    {
        // An ad that an earlier screen change asked for shows in the next frame, before counting.
        Host.Frames(1);
        // Each tap gets one frame, and the result records whether an ad was printed during it.
        var shown = new[] { "Play", "Back", "Play", "Back" }
            .Select(label => Scene.Output(() => { Host.Tap(label); Host.Frames(1); }).Contains("ad: interstitial"))
            .ToArray();
        // The test does not assume which change comes first: whatever shown[0] is, the next
        // changes must alternate with it, for example true, false, true, false.
        Assert.Equal(new[] { shown[0], !shown[0], shown[0], !shown[0] }, shown);

        Host.Tap("Play");
        Assert.Equal(Enums.ScreenState.ChooseScreen, _scene.Main.currentScreen);
        Assert.False(_scene.Main.mainMenu.activeSelf);
    }

    [Fact]
    public void ChoosingACubeBuildsItAndShufflesIt()
    {
        // The counts are the visible pieces, size cubed minus the hidden core: 8, 27 - 1 = 26, 64
        // - 8 = 56.
        foreach (var (label, size, count) in new[] { ("2x2", 2, 8), ("3x3", 3, 26), ("4x4", 4, 56) })
        {
            Host.Tap(label);
            Assert.Empty(Cube.UndoList);
            Assert.Equal(size, Cube.Size);
            Assert.Equal(count, CombinedCube.Cmb.Length);
            // The shuffle queues ten turns for each unit of size: 20, 30 or 40.
            Assert.Equal(size * 10, Cube.RQueue.Count);
            Scene.RunUntil(() => Cube.RQueue.Count == 0, size * 10 * 8);
            Assert.Equal(0f, Cube.PlayTime);
            Assert.Equal(Enums.ScreenState.GameScreen, _scene.Main.currentScreen);
        }

        // Choosing 4x4 again while a 4x4 cube is shown keeps the same piece meshes. It also starts
        // solved, with a fresh 40-turn shuffle queued.
        var pieces = CombinedCube.CmbMfs;
        Host.Tap("4x4");
        Assert.Same(pieces, CombinedCube.CmbMfs);
        Assert.True(Cube.IsSolved());
        Assert.Equal(40, Cube.RQueue.Count);

        Host.Tap("Back");
        // Choosing size 4 again from the start screen returns to the game without rebuilding the
        // pieces or queuing another shuffle.
        Manager.GetInstance().SetChoose(4);
        Assert.Equal(Enums.ScreenState.GameScreen, _scene.Main.currentScreen);
        Assert.Same(pieces, CombinedCube.CmbMfs);
        Assert.Equal(40, Cube.RQueue.Count);
    }

    /// <summary>
    /// The start and end points are screen pixels on the 1920 by 1080 screen, and finger chooses
    /// touch input over the mouse.
    /// </summary>
    [Theory]
    [InlineData(false, 840, 760, 1080, 760)]
    [InlineData(true, 1200, 500, 1200, 300)]
    [InlineData(false, 1200, 450, 1000, 450)]
    public void DraggingAcrossAFaceTurnsALayer(bool finger, float x0, float y0, float x1, float y1)
    {
        Scene.NewCube("3x3");
        Host.Drag(x0, y0, x1, y1, finger);
        // Single also checks that exactly one turn was queued; its sign follows the drag
        // direction.
        Assert.Equal(90f, Mathf.Abs(Cube.RQueue.Single().Angle));
        Scene.RunUntil(() => Cube.RQueue.Count == 0, 40);

        // After the turn, the piece in slot [x, y, z] must sit at (x - 1, y - 1, z - 1), within
        // 0.001.
        for (int x = 0; x < 3; x++)
        for (int y = 0; y < 3; y++)
        for (int z = 0; z < 3; z++)
            if (Cube.Data[x, y, z].CubeObject != null)
                Assert.True((Cube.Data[x, y, z].CubeTransform.position - new Vector3(x - 1f, y - 1f, z - 1f)).magnitude < 1e-3f, $"piece at [{x}, {y}, {z}]");

        var before = Rotations();
        // A 5-pixel drag over the centre is too short to turn a layer, so the rotations stay
        // unchanged after 40 frames.
        Host.Drag(960, 700, 965, 700, false);
        Host.Frames(40);
        Assert.Equal(before, Rotations());
    }

    [Fact]
    public void DraggingOffTheCubeOrbitsTheCamera()
    {
        Scene.NewCube("4x4");
        var camera = _scene.Main.transform;
        var start = camera.position;

        // A drag starting in the screen corner misses the cube, so the camera orbits while staying
        // 8 units from the origin, to three decimals.
        Host.Drag(60, 60, 300, 60, false);
        Assert.True((camera.position - start).magnitude > 1f);
        Assert.Equal(8f, camera.position.magnitude, 3);

        var orbited = camera.position;
        // A drag over the cube's centre does not move the camera.
        Host.Drag(960, 540, 1060, 540, false);
        Assert.True(orbited == camera.position);

        Scene.NewCube("3x3");
        // A new cube resets the orbit and scales the distance with the size: 8 at 4x4 becomes 6 at
        // 3x3.
        Assert.True(start * 0.75f == camera.position);
    }

    [Fact]
    public void UndoingTheShuffleSolvesTheCubeAndOpensTheShareScreen()
    {
        Host.Tap("2x2");
        // The queue is copied before the shuffle plays, so its turns can be undone afterwards.
        var shuffle = Cube.RQueue.ToArray();
        Scene.RunUntil(() => Cube.RQueue.Count == 0, 20 * 8);

        // A full circle of one layer leaves its pieces where they were, their rotations negated.
        for (int i = 0; i < 4; i++)
            Cube.Rotate(shuffle[0].From, shuffle[0].Axis);
        // Undoing the turns in reverse order with negated axes returns the cube to solved.
        foreach (var turn in shuffle.Reverse())
            Cube.Rotate(turn.From, -turn.Axis);
        // The budget is 4 extra turns plus 20 undone turns, at 40 frames each.
        Scene.RunUntil(() => _scene.Main.currentScreen == Enums.ScreenState.ShareMenu, 24 * 40);

        Assert.True(_scene.Main.shareMenu.activeSelf);
        // Solving stops the clock, so ten more frames leave PlayTime unchanged.
        var time = Cube.PlayTime;
        Host.Frames(10);
        Assert.Equal(time, Cube.PlayTime);
    }

    [Fact]
    public void ShareSendsTheTimeAndTheScreenshot()
    {
        // The share screen is opened directly rather than by solving a cube.
        _scene.Main.ShowScreen(Enums.ScreenState.ShareMenu);
        Host.Frames(1);
        var output = Scene.Output(() => Host.Tap("Share"));

        // The share text is the localised "share" string, then the played time, then the app name.
        Assert.Contains(LanguageController.GetString("share") + Cube.GetPlayedTime() + LanguageController.GetString("app_name"), output);
        Assert.True(File.Exists(Regex.Match(output, @"file://(\S+\.png)").Groups[1].Value));
        Assert.Contains("startActivity", output);
    }

    [Fact]
    public void BackAndEscapeReturnToTheStartScreenAndEscapeThereQuits()
    {
        Host.Tap("3x3");
        Host.Tap("Back");
        Assert.Equal(Enums.ScreenState.StartScreen, _scene.Main.currentScreen);

        Host.Tap("3x3");
        // On the game screen Escape acts as Back; only a second press, on the start screen, quits.
        Host.Escape();
        Assert.Equal(Enums.ScreenState.StartScreen, _scene.Main.currentScreen);
        Assert.False(Host.Quit);

        Host.Escape();
        Assert.True(Host.Quit);
    }

    [Fact]
    public void MoreOpensTheStorePage()
    {
        Assert.Contains("open url: market://", Scene.Output(() => Host.Tap("More")));
    }

    [Fact]
    public void StringsFollowTheSystemLanguage()
    {
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
            // Russian has its own strings, while German is not mapped and falls back to English.
            // An unknown code comes back as the code itself.
            Assert.Equal("Мое время: ", LanguageController.GetString("share"));
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Assert.Equal("My score: ", LanguageController.GetString("share"));
            Assert.Equal("no_such_code", LanguageController.GetString("no_such_code"));
        }
        finally
        {
            // The culture is restored so that later tests sharing the scene still see the original
            // language.
            CultureInfo.CurrentUICulture = culture;
        }
    }
}
