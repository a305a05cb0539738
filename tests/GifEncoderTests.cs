/*
 * Encodes two 8×6 frames into a temporary GIF, each frame split into a left and a right colour
 * band with the two colours swapped between frames. It then decodes the file with SkiaSharp and
 * checks the frame count, each frame's duration and one pixel on each side of every frame.
 */
using System.IO;
using GifEncoder;
using SkiaSharp;
using UnityEngine;
using Xunit;

public class GifEncoderTests
{
    private static Texture2D TwoColourFrame(Color32 left, Color32 right)
    {
        var texture = new Texture2D(8, 6);
        var pixels = new Color32[8 * 6];
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = i % 8 < 4 ? left : right;
        texture.SetPixels32(pixels);
        return texture;
    }

    [Fact]
    public void AnimatedGifDecodesToTheFramesColoursAndDelay()
    {
        var red = new Color32(255, 0, 0, 255);
        var blue = new Color32(0, 0, 255, 255);
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".gif");

        var encoder = new AnimatedGifEncoder(path);
        encoder.SetDelay(100);
        encoder.AddFrame(TwoColourFrame(red, blue));
        encoder.AddFrame(TwoColourFrame(blue, red));
        encoder.Finish();

        using var codec = SKCodec.Create(path);
        Assert.Equal(2, codec.FrameCount);
        var info = new SKImageInfo(8, 6, SKColorType.Rgba8888, SKAlphaType.Unpremul);
        using var bitmap = new SKBitmap(info);
        for (int frame = 0; frame < 2; frame++)
        {
            Assert.Equal(100, codec.FrameInfo[frame].Duration);
            // Each frame is decoded over the previous frame already in the bitmap; for frame 0 the
            // prior frame is -1, which means no prior frame.
            var options = new SKCodecOptions(frame, frame - 1);
            Assert.Equal(SKCodecResult.Success, codec.GetPixels(info, bitmap.GetPixels(), options));
            SKColor expectedLeft = frame == 0 ? SKColors.Red : SKColors.Blue;
            SKColor expectedRight = frame == 0 ? SKColors.Blue : SKColors.Red;
            // (1, 2) lies in the left band and (6, 3) in the right band, so each pixel checks one
            // of the two colours.
            Assert.Equal(expectedLeft, bitmap.GetPixel(1, 2));
            Assert.Equal(expectedRight, bitmap.GetPixel(6, 3));
        }
        File.Delete(path);
    }
}
