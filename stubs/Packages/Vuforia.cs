// Stand-in for the Vuforia AR camera and tracker (a device): the user-defined-target builder that
// reports the frame quality and builds a target from the current frame, and the trackable that
// follows a built target with its found and lost events. What the camera sees (frame quality,
// whether the built target is in view) is set by the host.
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
    /// A target built from one camera frame.
    /// </summary>
    public class TrackableSource
    {
        public readonly string Name;

        public TrackableSource(string name) { Name = name; }
    }

    public interface IUserDefinedTargetEventHandler
    {
        void OnFrameQualityChanged(ImageTargetBuilder.FrameQuality frameQuality);
        void OnNewTrackableSource(TrackableSource trackableSource);
    }

    /// <summary>
    /// Builds targets from what the camera sees: reports each change of the frame quality (set by
    /// the host) to its handlers, and hands them a new target when asked to build one.
    /// </summary>
    public class UserDefinedTargetBuildingBehaviour : MonoBehaviour
    {
        private readonly System.Collections.Generic.List<IUserDefinedTargetEventHandler> handlers =
            new System.Collections.Generic.List<IUserDefinedTargetEventHandler>();
        private ImageTargetBuilder.FrameQuality reportedQuality = ImageTargetBuilder.FrameQuality.FRAME_QUALITY_NONE;

        public static ImageTargetBuilder.FrameQuality CameraFrameQuality { get; set; }

        public void RegisterEventHandler(IUserDefinedTargetEventHandler handler)
        {
            handlers.Add(handler);
            handler.OnFrameQualityChanged(reportedQuality);
        }

        private void Update()
        {
            if (reportedQuality == CameraFrameQuality)
                return;
            reportedQuality = CameraFrameQuality;
            foreach (IUserDefinedTargetEventHandler handler in handlers)
                handler.OnFrameQualityChanged(reportedQuality);
        }

        public void BuildNewTarget(string targetName, float sceneSizeWidth)
        {
            Debug.Log("target built from the camera frame: " + targetName);
            foreach (IUserDefinedTargetEventHandler handler in handlers)
                handler.OnNewTrackableSource(new TrackableSource(targetName));
        }
    }

    /// <summary>
    /// Follows a built target; the host says when that target comes into view and when it leaves.
    /// </summary>
    public class TrackableBehaviour : MonoBehaviour
    {
        private static bool targetInView;

        public TrackableSource Source { get; private set; }
        public bool Tracked { get; private set; }

        internal event Action<bool> TrackingChanged;

        public static void SetTargetInView(bool inView)
        {
            targetInView = inView;
            foreach (GameObject go in Engine.Objects)
                foreach (TrackableBehaviour trackable in go.GetComponents<TrackableBehaviour>())
                    trackable.UpdateTracking();
        }

        public void UseSource(TrackableSource source)
        {
            Source = source;
            Tracked = false;
            UpdateTracking();
        }

        private void UpdateTracking()
        {
            bool tracked = Source != null && targetInView;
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
