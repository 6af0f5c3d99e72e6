/*
 * Checks single rules directly rather than through play: the time format, the sticker texture's
 * colours, and whether ads show after a failed load.
 */
using Assets.CubeRube.Core;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>The rules that play rests on.</summary>
[Collection("scene")]
public class RuleTests
{
    private readonly Scene _scene;

    public RuleTests(Scene scene) => _scene = scene;

    [Fact]
    public void TimeToStrGivesHoursMinutesAndTenthsOfSeconds()
    {
        // 3725.5 seconds is 1 hour (3600), 2 minutes (120) and 5.5 seconds.
        Assert.Equal("01:02:05.5", Cube.TimeToStr(3725.5f));
    }

    [Fact]
    public void EachStickerTileHasItsPaletteColour()
    {
        // Each colour is paired with its corner coordinates and its palette index. Each corner,
        // scaled by the texture size, must read as that palette colour.
        var tiles = new[]
        {
            (TextureColor.Black, 0), (TextureColor.Blue, 1), (TextureColor.Green, 5), (TextureColor.Red, 8),
            (TextureColor.White, 9), (TextureColor.Yellow, 10), (TextureColor.Orange, 11)
        };
        var texture = Textures.ColorTiled;
        foreach (var (corners, palette) in tiles)
            foreach (var corner in corners)
                Assert.Equal(Colors.Get(palette), texture.GetPixel((int)(corner.x * texture.width), (int)(corner.y * texture.height)));
    }

    [Fact]
    public void AfterAFailedAdLoadNothingShowsUntilALoadSucceeds()
    {
        var ads = _scene.Main.ads.GetComponent<AdmobController>();
        string Show() => Scene.Output(() => { ads.Show(0f); Host.Frames(1); });
        try
        {
            // While LoadError is set, every ad load fails with that message.
            InterstitialAd.LoadError = "No fill";
            Assert.Contains("No fill", Scene.Output(() => ads.Init(true)));
            Assert.DoesNotContain("ad: interstitial", Show());
        }
        finally
        {
            InterstitialAd.LoadError = null;
        }
        // The first Show after the error is cleared still prints no ad; only the next one does,
        // once a load has succeeded.
        Assert.DoesNotContain("ad: interstitial", Show());
        Assert.Contains("ad: interstitial", Show());
    }
}
