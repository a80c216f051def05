// Replacement for NGUI's tweens: a tween runs on the frame loop while it is enabled, disables
// itself when it reaches its end and then runs its onFinished; UIPlayTween plays the tweens of its
// target; EventDelegate calls a method by target and name (private ones too) or a callback.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

public class EventDelegate
{
    public delegate void Callback();

    private readonly MonoBehaviour target;
    private readonly string methodName;
    private readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (callback != null) callback();
        else if (target) Host.Send(target, methodName);
    }

    public override bool Equals(object o)
    {
        EventDelegate d = o as EventDelegate;
        return d != null && (callback != null ? callback.Equals(d.callback) : d.callback == null && ReferenceEquals(target, d.target) && methodName == d.methodName);
    }

    public override int GetHashCode() { return callback != null ? callback.GetHashCode() : (methodName ?? "").GetHashCode(); }

    public static void Set(List<EventDelegate> list, Callback callback) { Set(list, new EventDelegate(callback)); }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        list.Clear();
        list.Add(del);
    }

    public static void Add(List<EventDelegate> list, EventDelegate del) { if (!list.Contains(del)) list.Add(del); }

    /// <summary>A delegate removed by an earlier one in the same run is skipped.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) if (list.Contains(d)) d.Execute();
    }
}

/// <summary>
/// Every tween in this stub plays once and stops at its end, unlike NGUI, whose tweens can also
/// loop or ping-pong by their style and can wait out a start delay.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public float duration = 1f;
    /// <summary>
    /// This stub never reads the flag: time always advances by Time.deltaTime, unlike NGUI, which
    /// uses unscaled time when it is set.
    /// </summary>
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float factor;
    private float sign = 1;
    private List<EventDelegate> running;

    public AnimationOrTween.Direction direction { get { return sign < 0 ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; } }

    protected void Update()
    {
        factor += duration > 0 ? sign * Time.deltaTime / duration : sign * 2;
        if (factor >= 0 && factor <= 1)
        {
            Sample();
            return;
        }
        factor = Mathf.Clamp01(factor);
        Sample();
        enabled = false;
        running = onFinished;
        onFinished = new List<EventDelegate>();
        EventDelegate.Execute(running);
        foreach (EventDelegate d in running) EventDelegate.Add(onFinished, d);
        running = null;
    }

    private void Sample() { OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor); }

    protected abstract void OnUpdate(float value);

    public void Play(bool forward)
    {
        sign = forward ? 1 : -1;
        enabled = true;
        Update();
    }

    /// <summary>Plays on in the direction it last played.</summary>
    public void Play() { Play(sign > 0); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Toggle()
    {
        sign = factor > 0 ? -1 : 1;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        factor = sign < 0 ? 1 : 0;
        Sample();
    }

    public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }
    public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

    public void RemoveOnFinished(EventDelegate del)
    {
        onFinished.Remove(del);
        if (running != null) running.Remove(del);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float v) { transform.localPosition = Vector3.LerpUnclamped(from, to, v); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float v) { transform.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, v)); }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    protected override void OnUpdate(float v) { GetComponent<UIWidget>().color = Color.Lerp(from, to, v); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    protected override void OnUpdate(float v) { GetComponent<UIWidget>().alpha = Mathf.LerpUnclamped(from, to, v); }
}

/// <summary>Shows the target when it is hidden, plays its tweens, and runs onFinished when all have ended.</summary>
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private int playing;

    public void Play(bool forward)
    {
        GameObject go = tweenTarget ? tweenTarget : gameObject;
        // This stub always activates a hidden target before playing, unlike NGUI, where that
        // depends on the ifDisabledOnPlay setting.
        if (!go.activeSelf) go.SetActive(true);
        // Only tweens on the target itself play here, whatever their group, unlike NGUI, which can
        // include children and plays only the tweens of its tween group.
        foreach (UITweener tween in go.GetComponents<UITweener>())
        {
            playing++;
            EventDelegate done = null;
            done = new EventDelegate(() =>
            {
                tween.RemoveOnFinished(done);
                if (--playing == 0) EventDelegate.Execute(onFinished);
            });
            tween.AddOnFinished(done);
            tween.Play(forward);
        }
    }
}

public static class NGUITools
{
    public static Vector2 screenSize { get { return new Vector2(Screen.width, Screen.height); } }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c) return c;
        }
        return null;
    }

    public static GameObject AddChild(GameObject parent)
    {
        return new GameObject("GameObject", parent.transform) { layer = parent.layer };
    }

    /// <summary>A copy of the prefab under parent, at its origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab, parent.transform);
        go.layer = parent.layer;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }
}
