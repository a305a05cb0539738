/*
 * Shows a loading object while a scene preloads or a GIF is being saved, driven by the start and
 * end events of ScenePreloader and TextureSequenceGifSaver.
 */
using VelnoMex.Social;
using UnityEngine;

public class LoadingOverlay : MonoBehaviour
{
    [SerializeField]
    private GameObject loadingObject;

    /// <summary>
    /// Handlers are attached only while this component is enabled, so it has to stay enabled, with
    /// only loadingObject toggled, to receive the end events.
    /// </summary>
    private void OnEnable()
    {
        ScenePreloader.OnStartLoading += ShowLoadingScreen;
        ScenePreloader.OnEndLoading += HideLoadingScreen;
        TextureSequenceGifSaver.OnStartSaving += ShowLoadingScreen;
        TextureSequenceGifSaver.OnEndSaving += HideLoadingScreen;
    }

    private void OnDisable()
    {
        ScenePreloader.OnStartLoading -= ShowLoadingScreen;
        ScenePreloader.OnEndLoading -= HideLoadingScreen;
        TextureSequenceGifSaver.OnStartSaving -= ShowLoadingScreen;
        TextureSequenceGifSaver.OnEndSaving -= HideLoadingScreen;
    }

    private void ShowLoadingScreen()
    {
        loadingObject.SetActive(true);
    }

    private void HideLoadingScreen()
    {
        loadingObject.SetActive(false);
    }
}
