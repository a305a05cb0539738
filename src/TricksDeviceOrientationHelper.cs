/*
 * Repositions a UI element when the watched RectTransform changes size. It treats width greater
 * than height as landscape, moves the target accordingly, and broadcasts LandscapeLeft or Portrait
 * through OnOrientationChange.
 */
using System;
using UnityEngine;

public class TricksDeviceOrientationHelper : MonoBehaviour
{
    [SerializeField] RectTransform rectTransform;
    [SerializeField] RectTransform targetRectTransform;
    [SerializeField]
    private Vector2 defaultPos = new Vector2(-75, 625);
    public static event Action<ScreenOrientation> OnOrientationChange;

    private void OnRectTransformDimensionsChange()
    {
        Debug.Log($"Changed to width:{ rectTransform.rect.width} height{ rectTransform.rect.height}");
        if (IsLandscape())
        {
            targetRectTransform.anchoredPosition = GetLandscapePos();
            OnOrientationChange?.Invoke(ScreenOrientation.LandscapeLeft);
        } else
        {
            targetRectTransform.anchoredPosition = defaultPos;
            OnOrientationChange?.Invoke(ScreenOrientation.Portrait);
        }
    }

    private Vector2 GetLandscapePos()
    {
        // Uses x = -200 and half the watched rect's height for y, so a 1080-high rect gives (-200,
        // 540).
        return new Vector2(-200, rectTransform.rect.height/2);
    }

    private bool IsLandscape()
    {
        // A square rect counts as portrait.
        return rectTransform.rect.width > rectTransform.rect.height;
    }
}
