using UnityEngine;

/// <summary>
/// Turns the frame by itself: after the given seconds it calls next or prev of its ControllerSwipe,
/// once.
/// </summary>
public class SwipeTime : MonoBehaviour
{
    private ControllerSwipe controllerSwipe;
    private float time;
    private bool forward;

    public static SwipeTime Create(GameObject go, ControllerSwipe controllerSwipe, float seconds, bool forward)
    {
        SwipeTime swipeTime = go.AddComponent<SwipeTime>();
        swipeTime.controllerSwipe = controllerSwipe;
        swipeTime.time = Time.time + seconds;
        swipeTime.forward = forward;
        return swipeTime;
    }

    private void Update()
    {
        if (Time.time < time)
            return;
        Destroy(this);
        if (forward)
            controllerSwipe.next();
        else
            controllerSwipe.prev();
    }
}
