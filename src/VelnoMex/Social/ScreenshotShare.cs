/*
 * Opens the native share sheet for an image file with the configured subject and text, then raises
 * the static OnScreenshotShare notification. The sharing runs in a coroutine that first waits for
 * the end of the current frame.
 */
using System;
using UnityEngine;

namespace VelnoMex.Social {

    public class ScreenshotShare : MonoBehaviour
    {
        [SerializeField] private string subjectText;
        [SerializeField] private string shareText;
        [SerializeField] private string fileName;
        public static Action OnScreenshotShare;

        public void ShareImageAtPath(string path)
        {
            Debug.Log("Sharing...");
            StartCoroutine(ShareImageAtPathCoroutine(path));
        }

        private System.Collections.IEnumerator ShareImageAtPathCoroutine(string path)
        {
            yield return new WaitForEndOfFrame();
            NativeShare nativeShare = new NativeShare();

            nativeShare.AddFile(path, null);
            nativeShare.SetSubject(subjectText);
            nativeShare.SetText(shareText);
            nativeShare.Share();

            TriggerScreenshotShare();
        }

        private void TriggerScreenshotShare()
        {
            // The null check skips the call when nothing has subscribed; as a public static field
            // it can also be assigned or invoked by any other code.
            if (OnScreenshotShare != null)
                OnScreenshotShare.Invoke();
        }
    }
}
