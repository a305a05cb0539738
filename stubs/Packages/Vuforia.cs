// Stand-in for the Vuforia AR camera and tracker (a device): the target builder's frame quality
// and a trackable's found and lost events. What the camera sees is set by the host.
using System;
using UnityEngine;

namespace Vuforia
{
    public class ImageTargetBuilder
    {
        public enum FrameQuality
        {
            FRAME_QUALITY_NONE,
            FRAME_QUALITY_LOW,
            FRAME_QUALITY_MEDIUM,
            FRAME_QUALITY_HIGH
        }
    }

    /// <summary>
    /// A target the camera may see; the host says when it comes into view and when it leaves.
    /// </summary>
    public class TrackableBehaviour : MonoBehaviour
    {
        public bool Tracked { get; private set; }

        internal event Action<bool> TrackingChanged;

        public void SetTracked(bool tracked)
        {
            if (Tracked == tracked)
                return;
            Tracked = tracked;
            TrackingChanged?.Invoke(tracked);
        }
    }

    /// <summary>
    /// Follows the trackable on its own object and calls OnTrackingFound and OnTrackingLost.
    /// </summary>
    public class DefaultTrackableEventHandler : MonoBehaviour
    {
        protected TrackableBehaviour mTrackableBehaviour;

        protected virtual void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour != null)
                mTrackableBehaviour.TrackingChanged += OnTrackableStateChanged;
        }

        protected virtual void OnDestroy()
        {
            if (mTrackableBehaviour != null)
                mTrackableBehaviour.TrackingChanged -= OnTrackableStateChanged;
        }

        private void OnTrackableStateChanged(bool tracked)
        {
            if (tracked)
                OnTrackingFound();
            else
                OnTrackingLost();
        }

        protected virtual void OnTrackingFound() { }

        protected virtual void OnTrackingLost() { }
    }
}
