using UnityEngine;

/// <summary>
/// Plays, full screen, the video that the ManagerVideo on the same object names.
/// </summary>
public class PlayVideoDesktop : MonoBehaviour
{
    private void Start()
    {
        Handheld.PlayFullScreenMovie(GetComponent<ManagerVideo>().nameVideo);
    }
}
