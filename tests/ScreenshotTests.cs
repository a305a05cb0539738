/*
 * Runs screenshot mode once the dragon has hatched. The button turns off landscape rotation, and
 * after a delay a canvas with a captured preview appears. The test then sets a caption and shares,
 * which writes a five-frame GIF into the data directory and opens the share sheet. The energy
 * bonus and the achievement come with the first share only. Closing restores rotation and the game
 * view, and Back leaves the mode while the Game scene stays active.
 */
using System;
using System.IO;
using SkiaSharp;
using UnityEngine;
using Xunit;

public class ScreenshotTests
{
    [Fact]
    public void ScreenshotModeLoopsTheGrabAndSharesAGifWithTheCaptionAndAnEnergyBonusOnce()
    {
        using var player = new Player();
        player.Hatch();
        var energy = player.Find<EnergyController>("EnergyController");
        // Energy is lowered here so that the later check can see the first share raise it to 60.
        energy.AddEnergy(-50);

        player.Find<ScreenshotTicksMissing>("NextBonus").Set("delayUpdate", 0.5f);
        player.Do("press ScreenshotButton");
        // Rotation is locked as soon as the button is pressed, although the canvas appears only
        // after the wait.
        Assert.False(Screen.autorotateToLandscapeLeft);
        Assert.DoesNotContain("ScreenshotCanvas", player.Screen());
        player.Do("wait 1.2");
        string screen = player.Screen();
        Assert.Contains("ScreenshotCanvas", screen);
        Assert.Contains("TopBar", screen);
        Assert.DoesNotContain("in view:", screen);
        var preview = player.Find<UnityEngine.UI.RawImage>("ScreenshotPreview");
        Assert.NotNull(preview.texture);

        player.Do("press CaptionBtn", "type CaptionInput Hello dragon", "press ApproveCaptionBtn");
        Assert.Equal("Hello dragon", player.Find<TMPro.TextMeshProUGUI>("CaptionCameraText").text);
        string output = player.Do("press ShareBtn", "wait 0.5");
        // Half a second into sharing, the patience message is up; it is gone once the share has
        // finished.
        Assert.Contains("PatienceMessage", player.Screen());
        output += player.Do("wait 3.5");
        string gif = Path.Combine(player.dataDirectory, "dragon-moment.gif");
        Assert.Contains("share sheet: files=" + gif + " subject=My dragon text=Look at my dragon on the table!", output);
        Assert.Contains("analytics: achievement_unlocked Sharing is caring", output);
        // The first share adds the bonus energy.
        Assert.Equal(60, energy.GetCurrentEnergy());
        Assert.DoesNotContain("PatienceMessage", player.Screen());

        using (var codec = SKCodec.Create(gif))
        {
            // Every one of the five frames is checked at the same pixel, (10, 10).
            Assert.Equal(5, codec.FrameCount);
            var info = new SKImageInfo(codec.Info.Width, codec.Info.Height, SKColorType.Rgba8888, SKAlphaType.Unpremul);
            using var bitmap = new SKBitmap(info);
            for (int frame = 0; frame < 5; frame++)
            {
                codec.GetPixels(info, bitmap.GetPixels(), new SKCodecOptions(frame, frame - 1));
                SKColor pixel = bitmap.GetPixel(10, 10);
                // The screenshot camera's (40, 120, 60) under the caption camera's half-transparent white.
                Assert.InRange(pixel.Red, 143, 152);
                Assert.InRange(pixel.Green, 183, 192);
                Assert.InRange(pixel.Blue, 153, 162);
            }
        }

        player.Do("press ShareBtn", "wait 4");
        // A second share adds no energy, and the bonus text shows the remaining wait instead.
        Assert.Equal(60, energy.GetCurrentEnergy());
        Assert.Contains("NextBonusText \"(next bonus in 1 hours, 59 minutes)\"", player.Screen());

        player.Do("press CloseScreenshotBtn");
        Assert.True(Screen.autorotateToLandscapeLeft);
        screen = player.Screen();
        Assert.DoesNotContain("ScreenshotCanvas", screen);
        Assert.Contains("Dragon at", screen);

        // Back from screenshot mode closes the canvas but does not leave the Game scene.
        player.Do("press ScreenshotButton", "wait 1.2", "back");
        Assert.DoesNotContain("ScreenshotCanvas", player.Screen());
        Assert.Equal("Game", Engine.ActiveScene);
    }
}
