using UnityEngine;

/// <summary>
/// Base of the animations inside a frame: steps current through numFrames children. The grid
/// hands the flicks to it first; a false answer means nothing was handled and the grid moves.
/// </summary>
public class BaseContainerAnimation : MonoBehaviour
{
    protected int current;
    protected int numFrames;

    protected void Awake()
    {
        current = 0;
    }

    protected void Start()
    {
        numFrames = transform.childCount;
    }

    public bool HasNext()
    {
        return current < numFrames - 1;
    }

    public bool HasPrev()
    {
        return current > 0;
    }

    public bool Next()
    {
        if (!HasNext())
            return false;
        current++;
        return true;
    }

    public bool Prev()
    {
        if (!HasPrev())
            return false;
        current--;
        return true;
    }

    public virtual bool PlayForward()
    {
        return false;
    }

    public virtual bool PlayReverse()
    {
        return false;
    }

    public virtual bool IsPlaying()
    {
        return false;
    }

    public virtual bool PlayVerticalForward()
    {
        return false;
    }

    public virtual bool PlayVerticalReverse()
    {
        return false;
    }

    /// <summary>
    /// Called when the grid has moved forward onto this frame.
    /// </summary>
    public virtual void ReadyForward()
    {
    }

    /// <summary>
    /// Called when the grid has moved back onto this frame.
    /// </summary>
    public virtual void ReadyBack()
    {
    }
}
