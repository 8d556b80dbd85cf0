// Stand-in for DigitalRubyShared (Fingers touch gestures, asset store): gesture recognizers and FingersScript.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRubyShared
{
    public enum GestureRecognizerState { Possible, Began, Executing, Ended, EndPending, Failed }

    public enum SwipeGestureRecognizerDirection { Left, Right, Down, Up, Any }

    public delegate void GestureRecognizerStateUpdatedDelegate(GestureRecognizer gesture);

    public class GestureRecognizer
    {
        public string Name;
        public GestureRecognizerState State { get; private set; }
        public float FocusX { get; set; }
        public float FocusY { get; set; }
        public float DeltaX { get; set; }
        public float DeltaY { get; set; }
        public GestureRecognizer RequireGestureRecognizerToFail { get; set; }
        public int MinimumNumberOfTouchesToTrack { get; set; } = 1;
        public int MaximumNumberOfTouchesToTrack { get; set; } = 1;
        public event GestureRecognizerStateUpdatedDelegate StateUpdated;

        /// <summary>
        /// Touches are never read in this stub: a gesture reports only when
        /// FingersScript.EndGesture names it, going to Ended for its StateUpdated handlers and
        /// straight back to Possible, while touch counts, thresholds and
        /// RequireGestureRecognizerToFail are ignored; Fingers drives these states from real
        /// touches.
        /// </summary>
        internal void End()
        {
            State = GestureRecognizerState.Ended;
            StateUpdated?.Invoke(this);
            State = GestureRecognizerState.Possible;
        }
    }

    public class TapGestureRecognizer : GestureRecognizer
    {
        public int NumberOfTapsRequired { get; set; } = 1;
    }

    public class PanGestureRecognizer : GestureRecognizer
    {
    }

    public class ScaleGestureRecognizer : GestureRecognizer
    {
        public float ScaleMultiplier { get; set; } = 1f;
    }

    public class RotateGestureRecognizer : GestureRecognizer
    {
    }

    public class SwipeGestureRecognizer : GestureRecognizer
    {
        public SwipeGestureRecognizerDirection Direction { get; set; } = SwipeGestureRecognizerDirection.Any;
        public float DirectionThreshold { get; set; } = 1.5f;
    }

    public class LongPressGestureRecognizer : GestureRecognizer
    {
    }

    public class FingersScript : MonoBehaviour
    {
        static FingersScript instance;
        readonly List<GestureRecognizer> gestures = new List<GestureRecognizer>();

        public static FingersScript Instance
        {
            get
            {
                if (!instance)
                {
                    instance = new GameObject("FingersScript").AddComponent<FingersScript>();
                }
                return instance;
            }
        }

        public bool AddGesture(GestureRecognizer gesture)
        {
            if (gesture == null || gestures.Contains(gesture))
            {
                return false;
            }
            gestures.Add(gesture);
            return true;
        }

        public bool RemoveGesture(GestureRecognizer gesture)
        {
            return gesture != null && gestures.Remove(gesture);
        }

        public void EndGesture(string name)
        {
            foreach (GestureRecognizer gesture in gestures.ToArray())
            {
                if (gesture.Name == name)
                {
                    gesture.End();
                }
            }
        }
    }
}
