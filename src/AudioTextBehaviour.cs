using UnityEngine;

/// <summary>
/// On the navigation bar: what a touch of the text button shows. 1 shows the description, 3 hides
/// it.
/// </summary>
public class AudioTextBehaviour : MonoBehaviour
{
    public void AudioTextTouched(int touch)
    {
        NavigationView nav = GetComponent<NavigationView>();
        if (touch == 1)
            nav.ShowHideDescription(true);
        else if (touch == 3)
            nav.ShowHideDescription(false);
    }
}
