/*
 * Feeds a SimplePanGesture to the shared FlowView. While panning, it passes each horizontal move
 * to Flow. On recognition, it either hands a speed to Inertia or calls Flow() with no argument.
 */
using UnityEngine;
using TouchScript;
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;
using TouchScript.Hit;

namespace ca.NorsaVik.CoverFlow
{
    public class DetectSimplePan : MonoBehaviour
    {
     
		public float Threshold = 0.1f;
        
        public void OnEnable()
        {
            GetComponent<SimplePanGesture>().StateChanged += HandleSimplePanStateChanged;
        }

        public void OnDisable()
        {
            GetComponent<SimplePanGesture>().StateChanged -= HandleSimplePanStateChanged;
        }

        private void HandleSimplePanStateChanged(object sender, TouchScript.Events.GestureStateChangeEventArgs e)
        {
            SimplePanGesture gesture = sender as SimplePanGesture;
            switch (e.State)
            {
                case Gesture.GestureState.Began:
                case Gesture.GestureState.Changed:
                    // Zero deltas are skipped, so Flow only receives actual moves.
                    if (gesture.LocalDeltaPosition != Vector3.zero)
                    {
                        Singleton<FlowView>.Instance.Flow(gesture.LocalDeltaPosition.x);
                    }
                    break;
                case Gesture.GestureState.Recognized:
                    // d is half the last center move: a move from 10 to 10.5 gives d = 0.25, which
                    // is above the 0.1 threshold, so Inertia(0.25) runs; smaller moves call the
                    // parameterless Flow().
                    float d = (gesture.LocalTransformCenter.x - gesture.PreviousLocalTransformCenter.x) * .5f;
                    if (Mathf.Abs(d) > Threshold)
                    {
                        Singleton<FlowView>.Instance.Inertia(d);
                    } else
                    {
                        Singleton<FlowView>.Instance.Flow();
                    }
                    break;
            }
        }
    }
}
