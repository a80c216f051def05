// Replacement for TouchScript: gestures that recognise themselves from the touch points that the
// host feeds in through TouchManager (begin on an object, move, end), and tell StateChanged.
// A touch reaches the gestures of the touched object and of its parents. Screen pixels map to
// local units at 100 pixels a unit, as sprites are drawn.
using System;
using System.Collections.Generic;
using TouchScript.Events;
using TouchScript.Gestures;
using TouchScript.Hit;
using UnityEngine;

namespace TouchScript.Hit
{
    /// <summary>One touch: the object it hit, and where it started, was and is, in screen pixels.</summary>
    public class TouchHit
    {
        public GameObject Target;
        public Vector2 Start, Previous, Position;
    }
}

namespace TouchScript
{
    public static class TouchManager
    {
        private static TouchHit touch;
        private static readonly List<Gesture> gestures = new List<Gesture>();

        public static void Begin(GameObject target, Vector2 position)
        {
            touch = new TouchHit { Target = target, Start = position, Previous = position, Position = position };
            gestures.Clear();
            for (Transform t = target.transform; t != null; t = t.parent)
                foreach (Gesture g in t.GetComponents<Gesture>()) if (g.isActiveAndEnabled) gestures.Add(g);
            foreach (Gesture g in gestures.ToArray()) g.Began(touch);
        }

        public static void Move(Vector2 position)
        {
            touch.Previous = touch.Position;
            touch.Position = position;
            foreach (Gesture g in gestures.ToArray()) if (g) g.Moved(touch);
        }

        public static void End(Vector2 position)
        {
            if ((position - touch.Position).magnitude > 0) Move(position);
            foreach (Gesture g in gestures.ToArray()) if (g) g.Ended(touch);
        }
    }
}

namespace TouchScript.Events
{
    public class GestureStateChangeEventArgs : EventArgs
    {
        public Gesture.GestureState State { get; private set; }
        public Gesture.GestureState PreviousState { get; private set; }

        public GestureStateChangeEventArgs(Gesture.GestureState state, Gesture.GestureState previous)
        {
            State = state;
            PreviousState = previous;
        }
    }
}

namespace TouchScript.Gestures
{
    public abstract class Gesture : MonoBehaviour
    {
        public enum GestureState { Possible, Began, Changed, Ended, Cancelled, Failed, Recognized }

        public event EventHandler<GestureStateChangeEventArgs> StateChanged;
        public GestureState State { get; private set; }

        protected void SetState(GestureState state)
        {
            GestureState previous = State;
            State = state;
            if (StateChanged != null) StateChanged(this, new GestureStateChangeEventArgs(state, previous));
        }

        internal virtual void Began(TouchHit touch) { State = GestureState.Possible; }
        internal virtual void Moved(TouchHit touch) { }
        internal virtual void Ended(TouchHit touch) { }
    }

    /// <summary>Recognized at the end when the touch travelled at least MinDistance pixels; the vector is end minus start.</summary>
    public class FlickGesture : Gesture
    {
        public float MinDistance = 20f;
        public Vector2 ScreenFlickVector { get; private set; }

        internal override void Ended(TouchHit touch)
        {
            ScreenFlickVector = touch.Position - touch.Start;
            SetState(ScreenFlickVector.magnitude >= MinDistance ? GestureState.Recognized : GestureState.Failed);
        }
    }

    /// <summary>Recognized at the end when the touch stayed within Distance pixels of its start.</summary>
    public class TapGesture : Gesture
    {
        public float Distance = 20f;

        internal override void Ended(TouchHit touch)
        {
            SetState((touch.Position - touch.Start).magnitude <= Distance ? GestureState.Recognized : GestureState.Failed);
        }
    }

    public class PressGesture : Gesture
    {
        internal override void Began(TouchHit touch) { SetState(GestureState.Recognized); }
    }

    public class ReleaseGesture : Gesture
    {
        internal override void Ended(TouchHit touch) { SetState(GestureState.Recognized); }
    }
}

namespace TouchScript.Gestures.Simple
{
    /// <summary>Began on the first move, Changed on the next ones, Recognized at the end.</summary>
    public class SimplePanGesture : Gesture
    {
        private const float PixelsPerUnit = 100f;

        public Vector3 LocalDeltaPosition { get; private set; }
        public Vector3 LocalTransformCenter { get; private set; }
        public Vector3 PreviousLocalTransformCenter { get; private set; }

        internal override void Moved(TouchHit touch)
        {
            PreviousLocalTransformCenter = (Vector3)touch.Previous / PixelsPerUnit;
            LocalTransformCenter = (Vector3)touch.Position / PixelsPerUnit;
            LocalDeltaPosition = LocalTransformCenter - PreviousLocalTransformCenter;
            SetState(State == GestureState.Possible ? GestureState.Began : GestureState.Changed);
        }

        internal override void Ended(TouchHit touch)
        {
            LocalDeltaPosition = Vector3.zero;
            if (State != GestureState.Possible) SetState(GestureState.Recognized);
        }
    }
}
