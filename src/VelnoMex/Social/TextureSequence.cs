/*
 * Serializable holder for captured frames, plus the frame rate and duration that set how many
 * frames are grabbed and how fast they play back. The list setter is private, but callers can
 * still change the list it returns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelnoMex.Social
{

    [System.Serializable]
    public class TextureSequence
    {
        [SerializeField][Range(1, 30)] private int framesPerSecond;
        public int FramesPerSecond { get { return framesPerSecond; } private set { framesPerSecond = value; } }

        [SerializeField][Range(0.3f, 3)] private float duration;
        public float Duration { get { return duration; } private set { duration = value; } }

        [SerializeField] private List<Texture2D> texturesList = new List<Texture2D>();
        public List<Texture2D> TexturesList
        {
            get { return texturesList; }
            private set { texturesList = value; }
        }

        public void AddTexture(Texture2D textureToAdd)
        {
            texturesList.Add(textureToAdd);
        }

        public void ClearTextures()
        {
            // Each texture is destroyed before the list is emptied, so anything still holding
            // these textures, such as a GIF frame list that is this same list, is left with
            // destroyed objects.
            for (int i = 0; i < texturesList.Count; i++)
                Object.Destroy(texturesList[i]);
            texturesList.Clear();
        }
    }
}
