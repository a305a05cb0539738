/*
 * Captures a timed series of screenshots into a TextureSequence. GrabTextureSequence destroys the
 * previous frames, sets up the screenshot camera and starts a coroutine. That coroutine takes one
 * frame at once and the rest at the configured rate. IsFinished reports when capture is complete,
 * and GetTextureSequence returns the same sequence object used for capture.
 */
using UnityEngine;

namespace VelnoMex.Social
{

    public class TextureSequenceScreenGrabber : MonoBehaviour
    {
        #region Private Variables

        #region General

        [SerializeField] private CaptionCameraController captionCameraController;
        [SerializeField] private TextureSequence textureSequence;
        [SerializeField] private ScreenshotCamera screenshotCamera;
        private bool isFinished = false;

        #endregion

        #endregion

        #region Public Methods

        public void GrabTextureSequence()
        {
            // ClearTextures destroys the old textures, so a GIF save or player still using this
            // sequence loses its frames.
            textureSequence.ClearTextures();
            screenshotCamera.SetupCamera();

            StartCoroutine(GrabTextureSequenceCoroutine());
        }

        private System.Collections.IEnumerator GrabTextureSequenceCoroutine()
        {
            isFinished = false;
            yield return new WaitForEndOfFrame();
            AddScreenshotFrame();

            // Total frames is duration times frame rate rounded up, minus the one already taken;
            // 2.5 s at 12 fps gives 30 frames, 29 of them in this loop.
            int numberOfFrames = Mathf.CeilToInt(textureSequence.Duration * textureSequence.FramesPerSecond) - 1;
            for (int i = 0; i < numberOfFrames; i++)
            {
                // Each step waits one frame interval and then for the frame end, so the real
                // spacing is a little longer than 1/fps.
                yield return new WaitForSeconds(1 / (float)textureSequence.FramesPerSecond);
                yield return new WaitForEndOfFrame();
                AddScreenshotFrame();
            }
            isFinished = true;
        }

        private void AddScreenshotFrame()
        {
            textureSequence.AddTexture(screenshotCamera.GetTexture());
        }

        public TextureSequence GetTextureSequence()
        {
            return textureSequence;
        }

        public bool IsFinished()
        {
            return isFinished;
        }
        #endregion
    }
}
