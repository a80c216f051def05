/*
 * Shows an episode's title and description in the menu and opens that episode on a tap. The tap
 * handler is attached in OnEnable and detached in OnDisable, so a preview that is hidden does not
 * react to taps. On a recognised tap the episode id is stored on the ObjectManager before the
 * level named by asset is loaded.
 */
using TouchScript.Gestures;
using UnityEngine;

/// <summary>
/// Menu preview of an episode: shows its title and description; a tap opens the episode's level.
/// </summary>
[RequireComponent(typeof(TapGesture))]
public class CPreview : BaseController
{
    public UILabel title;
    public UILabel description;

    private string asset;
    private string idepisodio;

    public void SetInfo(string title, string description, string srcCover, string asset, string idepisodio)
    {
        this.title.text = title;
        this.description.text = description;
        this.asset = asset;
        this.idepisodio = idepisodio;
    }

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
        {
            ObjectManager.Get().idepisodio = idepisodio;
            Application.LoadLevel(asset);
        }
    }
}
