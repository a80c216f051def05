using TouchScript.Gestures;
using UnityEngine;

/// <summary>
/// A point of interest: a tap on it plays its tween.
/// </summary>
[RequireComponent(typeof(TapGesture))]
public class PuntoInteresse : MonoBehaviour
{
    public UIPlayTween tween;

    private void OnEnable()
    {
        GetComponent<TapGesture>().StateChanged += HandleTap;
    }

    private void OnDisable()
    {
        GetComponent<TapGesture>().StateChanged -= HandleTap;
    }

    private void HandleTap(object sender, TouchScript.Events.GestureStateChangeEventArgs e)
    {
        if (e.State == Gesture.GestureState.Recognized)
            tween.Play(true);
    }
}
