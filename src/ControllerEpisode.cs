using UnityEngine;

/// <summary>
/// The stories of an episode, one child each, of which the first is shown at the start. A story
/// that runs out of frames asks for the next or previous one.
/// </summary>
public class ControllerEpisode : MonoBehaviour
{
    private int current;

    /// <summary>
    /// Like the map, the episode is the base view of the navigation bar, so back leaves it.
    /// </summary>
    private void Start()
    {
        GameObject.FindGameObjectWithTag("NavigationView").GetComponent<NavigationView>().Push(gameObject, false, false);
    }

    public void NextStory()
    {
        if (current < transform.childCount - 1)
            Show(current + 1);
    }

    public void PrevStory()
    {
        if (current > 0)
            Show(current - 1);
    }

    private void Show(int story)
    {
        transform.GetChild(current).gameObject.SetActive(false);
        current = story;
        transform.GetChild(current).gameObject.SetActive(true);
    }
}
