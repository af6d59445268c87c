// Stand-in of the EasyAR plug-in (namespace EasyAR), for running the scripts outside Unity.
// No camera here: the host says which image target is seen (EasyARHost.Found/Lost) and which code is read (Scan).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EasyAR
{
    public class ARBuilder
    {
        public static ARBuilder Instance { get; } = new ARBuilder();
        public List<AugmenterBaseBehaviour> AugmenterBehaviours { get; } = new List<AugmenterBaseBehaviour>();
    }

    // Initialize collects the scene's augmenters into ARBuilder and starts its image trackers.
    public class EasyARBehaviour : MonoBehaviour
    {
        public void Initialize()
        {
            ARBuilder.Instance.AugmenterBehaviours.Clear();
            ARBuilder.Instance.AugmenterBehaviours.AddRange(EasyARHost.All<AugmenterBaseBehaviour>());
            foreach (ImageTrackerBaseBehaviour tracker in EasyARHost.All<ImageTrackerBaseBehaviour>()) tracker.StartTrack();
        }
    }

    public class AugmenterBaseBehaviour : MonoBehaviour
    {
        public event Action<AugmenterBaseBehaviour, string> TextMessage;
        internal void OnTextMessage(string text) { TextMessage?.Invoke(this, text); }
    }

    public class AugmenterBehaviour : AugmenterBaseBehaviour { }

    public class ImageTrackerBaseBehaviour : MonoBehaviour
    {
        public bool IsTracking { get; private set; }
        public void StartTrack() => IsTracking = true;
        public void StopTrack() => IsTracking = false;
    }

    public class ImageTrackerBehaviour : ImageTrackerBaseBehaviour { }

    public class Target
    {
        public string Id { get; internal set; }
        public string Name { get; internal set; }
    }

    // The target's Id and Name are its GameObject's name. ImageTracker is the tracker it loads into
    // (the scene's tracker when not set); TargetLoad fires at Start.
    public class ImageTargetBaseBehaviour : MonoBehaviour
    {
        public ImageTrackerBaseBehaviour ImageTracker;
        public Target Target { get { return new Target { Id = gameObject.name, Name = gameObject.name }; } }

        public event Action<ImageTargetBaseBehaviour> TargetFound, TargetLost;
        public event Action<ImageTargetBaseBehaviour, ImageTrackerBaseBehaviour, bool> TargetLoad, TargetUnload;

        Vector3 seenAt;
        Quaternion seenRot;

        // The scene pose is where the camera sees the image; the tracker puts the target there on each find.
        protected virtual void Awake() { seenAt = transform.position; seenRot = transform.rotation; }

        protected virtual void Start()
        {
            if (!ImageTracker) ImageTracker = EasyARHost.FindTracker();
            if (ImageTracker) TargetLoad?.Invoke(this, ImageTracker, true);
        }

        internal void OnFound()
        {
            transform.position = seenAt;
            transform.rotation = seenRot;
            TargetFound?.Invoke(this);
        }
        internal void OnLost() { TargetLost?.Invoke(this); }
    }

    public class ImageTargetBehaviour : ImageTargetBaseBehaviour { }

    public class VideoPlayerBaseBehaviour : MonoBehaviour
    {
        public void Seek(int position) { }
    }

    public class VideoPlayerBehaviour : VideoPlayerBaseBehaviour { }

    // Host side of the camera: what EasyAR would see.
    public static class EasyARHost
    {
        internal static IEnumerable<T> All<T>() where T : Component
        {
            foreach (GameObject go in Player.AllObjects())
            {
                T c = go.GetComponent<T>();
                if (c) yield return c;
            }
        }

        static ImageTargetBaseBehaviour FindTarget(string name) => All<ImageTargetBaseBehaviour>().FirstOrDefault(t => t.gameObject.name == name);

        // Raises TargetFound on the target named so while its tracker tracks.
        public static void Found(string targetName)
        {
            ImageTargetBaseBehaviour t = FindTarget(targetName);
            if (t && t.ImageTracker && t.ImageTracker.IsTracking) t.OnFound();
        }

        public static void Lost(string targetName)
        {
            ImageTargetBaseBehaviour t = FindTarget(targetName);
            if (t) t.OnLost();
        }

        public static void Scan(string text)
        {
            foreach (AugmenterBaseBehaviour a in All<AugmenterBaseBehaviour>()) a.OnTextMessage(text);
        }

        internal static ImageTrackerBaseBehaviour FindTracker() => All<ImageTrackerBaseBehaviour>().FirstOrDefault();
    }
}
