/*
 * Turns the grabbed frame sequence into an animated GIF under the persistent data path and hands
 * the file to ScreenshotShare. SaveTextureSequenceAsScreenshot raises OnStartSaving, sets up the
 * caption camera and starts a coroutine chain. The chain fetches the sequence, optionally
 * alpha-blends a caption texture onto every frame, creates the encoder and adds one frame per
 * rendered frame. It then finishes the file, shares it and raises OnEndSaving three seconds later.
 */
using GifEncoder;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace VelnoMex.Social
{

    public class TextureSequenceGifSaver : MonoBehaviour
    {
        [SerializeField] private ScreenshotShare screenshotSharer;
        [SerializeField] private TextureSequenceScreenGrabber textureSequenceGrabber;
        [SerializeField] private string fileName;

        public static event Action OnStartSaving;
        public static event Action OnEndSaving;

        #region Private Variables

        private string path;
        private AnimatedGifEncoder gifEncoder;
        private TextureSequence textureSequence;
        private List<Texture2D> finalTextureList;
        [SerializeField] private Texture2D newTexture;

        #region Caption

        [SerializeField] private CaptionCameraController captionCameraController;

        #endregion

        #endregion

        #region Save Texture Sequence As Screenshot

        public void SaveTextureSequenceAsScreenshot(bool withCaption)
        {
            TriggerStartSaving();
            captionCameraController.SetupCamera();

            StartCoroutine(SaveTextureSequenceAsScreenshotAsync(withCaption));
        }

        private IEnumerator SaveTextureSequenceAsScreenshotAsync(bool withCaption)
        {
            yield return null;
            textureSequence = textureSequenceGrabber.GetTextureSequence();

            yield return StartCoroutine(AddCaptionText(withCaption));

            // Every save uses the same file name, so each new GIF overwrites the previous one.
            path = Path.Combine(Application.persistentDataPath, fileName + ".gif");
            Debug.Log("Path " + path);

            yield return null;
            gifEncoder = new AnimatedGifEncoder(path);
            // Delay per frame in milliseconds with integer division: 30 fps gives 33 and 12 fps
            // gives 83; the Inspector range keeps the rate between 1 and 30.
            gifEncoder.SetDelay(1000 / textureSequence.FramesPerSecond);
            // Started rather than yielded, so this coroutine ends while frames are still being
            // encoded.
            StartCoroutine(TakeGifScreenshotCoroutine());
        }

        private void TriggerStartSaving()
        {
            if (OnStartSaving != null)
                OnStartSaving.Invoke();
        }

        private IEnumerator AddCaptionText(bool withCaption)
        {
            if (withCaption)
            {
                finalTextureList = new List<Texture2D>();
                Texture2D captionTexture = captionCameraController.DrawNewTexture();
                foreach (Texture2D basicTexture in textureSequence.TexturesList)
                {
                    // One frame is blended per rendered frame, spreading the work across frames.
                    finalTextureList.Add(TextureExtension.AlphaBlend(basicTexture, captionTexture));
                    yield return null;
                }
            }
            else
            {
                // Without a caption this is the sequence's own list, so calling ClearTextures on
                // that sequence would destroy the frames being encoded.
                finalTextureList = textureSequence.TexturesList;
            }
        }

        private IEnumerator TakeGifScreenshotCoroutine()
        {
            foreach (var texture in finalTextureList)
            {
                gifEncoder.AddFrame(texture);
                yield return null;
            }
            gifEncoder.Finish();
            yield return null;

            screenshotSharer.ShareImageAtPath(path);
            // OnEndSaving fires after a fixed three seconds, not on any signal that sharing has
            // completed.
            yield return new WaitForSeconds(3f);
            TriggerEndSaving();
        }

        private void TriggerEndSaving()
        {
            if (OnEndSaving != null)
                OnEndSaving.Invoke();
        }

        #endregion
    }
}
