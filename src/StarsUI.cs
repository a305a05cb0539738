/*
 * Shows Vuforia's image-target frame quality as up to three filled eggs, with the remaining eggs
 * drawn with the border sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using static Vuforia.ImageTargetBuilder;

public class StarsUI : MonoBehaviour, ITargetQuality
{
    [SerializeField] List<Image> eggImages = new List<Image>();
    [SerializeField] Sprite eggSprite;
    [SerializeField] Sprite eggBorderSprite;

    /// <summary>
    /// NONE, LOW, MEDIUM and HIGH map to 0 to 3 filled eggs, so eggImages needs at least three
    /// entries. Any other value leaves the sprites as they were.
    /// </summary>
    public void SetQuality(FrameQuality quality)
    {
        switch (quality)
        {
            case FrameQuality.FRAME_QUALITY_NONE:
                SetEggsVisible(0);
                break;

            case FrameQuality.FRAME_QUALITY_LOW:
                SetEggsVisible(1);
                break;

            case FrameQuality.FRAME_QUALITY_MEDIUM:
                SetEggsVisible(2);
                break;

            case FrameQuality.FRAME_QUALITY_HIGH:
                SetEggsVisible(3);
                break;
        }
    }

    void SetEggsVisible(int eggsVisible)
    {
        // Resetting every egg first lets the display drop when quality falls: for MEDIUM, all eggs
        // become borders and then eggs 0 and 1 are filled.
        HideAllEggs();

        for (int i = 0; i < eggsVisible; i++)
        {
            eggImages[i].sprite = eggSprite;
        }
    }

    void HideAllEggs()
    {
        foreach (Image eggImage in eggImages)
        {
            eggImage.sprite = eggBorderSprite;
        }
    }
}
