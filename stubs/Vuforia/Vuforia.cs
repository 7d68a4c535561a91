// Stand-in for the Vuforia AR camera SDK (a device): no camera and no image recognition. The start reports
// what the camera would see, and the device's torch and focus print what they are set to.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public string TrackableName { get; internal set; }
        Status status;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) => handlers.Add(handler);

        /// <summary>The camera sees or loses the target; while disabled it is not tracked and nothing is reported.</summary>
        internal void Report(Status status)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            Status previous = this.status;
            this.status = status;
            foreach (ITrackableEventHandler handler in handlers.ToArray())
            {
                handler.OnTrackableStateChanged(previous, status);
            }
        }
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_TRIGGERAUTO }

        /// <summary>A setting: whether the device's camera has continuous autofocus.</summary>
        internal static bool continuousAutofocus = true;

        public static CameraDevice Instance { get; } = new CameraDevice();

        public bool SetFlashTorchMode(bool on)
        {
            Console.WriteLine("[torch] " + (on ? "on" : "off"));
            return true;
        }

        public bool SetFocusMode(FocusMode mode)
        {
            if (mode == FocusMode.FOCUS_MODE_CONTINUOUSAUTO && !continuousAutofocus)
            {
                return false;
            }
            Console.WriteLine("[focus] " + mode);
            return true;
        }
    }
}
