/*
 * An image target that hides itself after starting and reports tracking through the shared
 * PublicData.found. A found event records the find and stores this object there; a lost event
 * clears it. CheckARFoundObject polls that field to decide when to show the target, and load and
 * unload events are only logged.
 */
using UnityEngine;

namespace EasyAR
{
    public class EasyImageTargetBehaviour : ImageTargetBehaviour
    {
        protected override void Awake()
        {
            base.Awake();
            TargetFound += OnTargetFound;
            TargetLost += OnTargetLost;
            TargetLoad += OnTargetLoad;
            TargetUnload += OnTargetUnload;
        }

        protected override void Start()
        {
            base.Start();
            gameObject.SetActive(false);
        }

        private void OnTargetFound(ImageTargetBaseBehaviour behaviour)
        {
            InterfaceCommon.GetInstance().Record("13602", "", this.gameObject.name, "", "");
            PublicData.found = this.gameObject;

            Debug.Log("Found: " + Target.Id);
        }

        private void OnTargetLost(ImageTargetBaseBehaviour behaviour)
        {
            // Losing the target before it reaches the scan area cancels the pending display, since
            // the poll then sees no found object.
            PublicData.found=null;

            Debug.Log("Lost: " + Target.Id);
        }

        private void OnTargetLoad(ImageTargetBaseBehaviour behaviour, ImageTrackerBaseBehaviour tracker, bool status)
        {
            Debug.Log("Load target (" + status + "): " + Target.Id + " (" + Target.Name + ")  -> " + tracker);
        }

        private void OnTargetUnload(ImageTargetBaseBehaviour behaviour, ImageTrackerBaseBehaviour tracker, bool status)
        {
            Debug.Log("Unload target (" + status + "): " + Target.Id + " (" + Target.Name + ")  -> " + tracker);
        }
    }
}
