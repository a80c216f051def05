using UnityEngine;

/// <summary>
/// On the navigation bar: after a change of frame, the overlay of the frame left behind closes.
/// </summary>
public class NavMachine : MonoBehaviour
{
    public void swipeLeft()
    {
        CloseOverlay();
    }

    public void swipeRight()
    {
        CloseOverlay();
    }

    private void CloseOverlay()
    {
        GetComponent<NavigationView>().overlay.Hidden();
    }
}
