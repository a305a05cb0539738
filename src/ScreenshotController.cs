/*
 * Runs screenshot mode. A texture sequence is grabbed from the screen, replayed on a screenshot
 * canvas and passed to the GIF saver on request. ActivateScreenshotMode hides the hideable object,
 * starts the grab, clears the caption choice and fires OnStartTakingScreenshot. A coroutine then
 * waits for the grab to finish, shows the canvas, plays the frames and hides the AR objects.
 * CloseScreenshotMode undoes this: it restores the AR objects, hides the canvas and the message,
 * pauses playback and fires OnScreenshotModeExit. While enabled, the saver's start and end events
 * show and hide a waiting message.
 */
using VelnoMex.Social;
using System;
using System.Collections;
using UnityEngine;

public class ScreenshotController : MonoBehaviour
{
    [SerializeField] private TextureSequenceScreenGrabber screenGrabber;
    [SerializeField] private TextureSequencePlayer screenPlayer;
    [SerializeField] private TextureSequenceGifSaver gifSaver;
    [SerializeField] private GameObject screenshotCanvasGO;
    [SerializeField] private GameObject hideableGO;
    [SerializeField] private GameObject messageCanvas;
    [SerializeField] private GameObject ARObjectsParent;
    
    [SerializeField] private CaptionCanvasController captionCavnasController;
    public static event Action OnStartTakingScreenshot;
    public static event Action OnScreenshotModeExit;

    public void ActivateScreenshotMode()
    {
        // The object stays hidden for the whole grab; the coroutine shows it again once the
        // grabber finishes.
        hideableGO.SetActive(false);
        screenGrabber.GrabTextureSequence();
        captionCavnasController.ResetUseCaption();
        StartCoroutine(ShowFinishedScreenshot());
        OnStartTakingScreenshot?.Invoke();
    }
    
    public void GrabAndShare()
    {
        // The caption flag chosen in caption mode decides whether the saved sequence carries the
        // caption.
        gifSaver.SaveTextureSequenceAsScreenshot(captionCavnasController.UseCaption);
    }

    public void ActivateCaptionMode()
    {
        captionCavnasController.Activate();
    }
    
    public void CloseScreenshotMode()
    {
        ARObjectsParent.SetActive(true);
        screenshotCanvasGO.SetActive(false);
        screenPlayer.Pause();
        messageCanvas.SetActive(false);
        OnScreenshotModeExit?.Invoke();
    }

    private IEnumerator ShowFinishedScreenshot()
    {
        // The grabber is polled once per frame, and the canvas appears only after it reports it is
        // finished.
        while(!screenGrabber.IsFinished())
        {
            yield return null;
        }

        hideableGO.SetActive(true);
        screenshotCanvasGO.SetActive(true);
        PlayNewTextureList();
        ARObjectsParent.SetActive(false);
    }
    
    private void PlayNewTextureList()
    {
        float fps = screenGrabber.GetTextureSequence().FramesPerSecond;
        var textures = screenGrabber.GetTextureSequence().TexturesList;
        screenPlayer.PlayNewTextureList(textures, fps);
    }

    private void OnEnable()
    {
        // Each enable makes the hideable object visible again, even if a grab left it hidden.
        hideableGO.SetActive(true);
        TextureSequenceGifSaver.OnStartSaving += ShowPatientMessageCanvas;
        TextureSequenceGifSaver.OnEndSaving += HidePatientMessageCanvas;
    }

    private void OnDisable()
    {
        TextureSequenceGifSaver.OnStartSaving -= ShowPatientMessageCanvas;
        TextureSequenceGifSaver.OnEndSaving -= HidePatientMessageCanvas;
    }

    private void HidePatientMessageCanvas()
    {
        messageCanvas.SetActive(false);
    }
    
    private void ShowPatientMessageCanvas()
    {
        messageCanvas.SetActive(true);
    }

    /// <summary>
    /// SetHideableHack and SetArObjectsHack call these setters when they are enabled, replacing the
    /// serialized references at runtime.
    /// </summary>
    public void SetHideable(GameObject hideableGO)
    {
        this.hideableGO = hideableGO;
    }
    
    public void SetArObjectsParent(GameObject arObject)
    {
        ARObjectsParent = arObject;
    }
}
