/*
 * Loops a list of textures on a RawImage at a given frame rate. PlayNewTextureList resets to the
 * first frame and starts playback. Update accumulates time, advances at most one frame when the
 * frame duration is reached, and writes the current texture every frame until Pause stops it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace VelnoMex.Social
{

    public class TextureSequencePlayer : MonoBehaviour
    {
        #region Private Variables

        #region General

        [SerializeField] private RawImage visualOutput;
        [SerializeField] private bool isActive = false;

        #endregion

        #region Texture Sequence

        private List<Texture2D> texturesList;

        [SerializeField] private float frameDuration;
        private int currentFrame = 0;
        [SerializeField] private float currentFrameTime;

        #endregion

        #endregion

        #region General Methods

        public void PlayNewTextureList(List<Texture2D> texturesList, float framesPerSecond)
        {
            currentFrame = 0;
            currentFrameTime = 0f;

            this.texturesList = texturesList;
            // At 10 fps each frame lasts 0.1 seconds; a rate of zero gives an infinite duration,
            // so the first frame never advances.
            frameDuration = 1f / framesPerSecond;

            isActive = true;
        }

        public void Pause()
        {
            isActive = false;
        }

        #endregion

        #region Unity Methods

        private void Update()
        {
            if (!isActive)
                return;

            UpdateFrameTime();
            TryUpdateFrame();

            // An empty list makes this index throw, since currentFrame stays at 0.
            visualOutput.texture = texturesList[currentFrame];
        }

        private void UpdateFrameTime()
        {
            currentFrameTime += Time.deltaTime;
        }

        private void TryUpdateFrame()
        {
            if (currentFrameTime < frameDuration)
                return;

            // Time beyond the frame duration is dropped rather than carried over, so long frames
            // make playback run slightly slower than the target rate.
            currentFrameTime = 0;
            currentFrame++;

            // Wraps back to the start after the last frame; with 5 textures, index 5 becomes 0.
            if (texturesList.Count <= currentFrame)
                currentFrame = 0;
        }

        #endregion
    }
}
