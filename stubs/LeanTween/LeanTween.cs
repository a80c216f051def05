// Replacement for LeanTween: scale tweens of an object's localScale, with an easing, run on the
// engine's frame loop by one hidden object that survives level loads; cancel by object and id.
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeSpring }

public class LTDescr
{
    public int id;
    internal GameObject target;
    internal Vector3 from, to;
    internal float time, elapsed;
    internal LeanTweenType ease = LeanTweenType.linear;

    public LTDescr setEase(LeanTweenType ease)
    {
        this.ease = ease;
        return this;
    }

    /// <summary>The spring overshoots the end and swings back onto it, settling at t = 1.</summary>
    internal float Ease(float t)
    {
        return ease == LeanTweenType.easeSpring ? 1f - (1f - t) * (1f - t) * Mathf.Cos(3f * Mathf.PI * t) : t;
    }
}

public class LeanTween : MonoBehaviour
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static GameObject runner;
    private static int lastId;

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        if (!runner)
        {
            tweens.Clear();
            runner = new GameObject("~LeanTween");
            runner.AddComponent<LeanTween>();
            DontDestroyOnLoad(runner);
        }
        LTDescr d = new LTDescr { id = ++lastId, target = go, from = go.transform.localScale, to = to, time = time };
        tweens.Add(d);
        return d;
    }

    public static void cancel(GameObject go, int id)
    {
        tweens.RemoveAll(d => d.target == go && d.id == id);
    }

    private void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            d.elapsed += Time.deltaTime;
            float t = d.time > 0 ? Mathf.Clamp01(d.elapsed / d.time) : 1f;
            if (d.target) d.target.transform.localScale = Vector3.LerpUnclamped(d.from, d.to, d.Ease(t));
            if (t >= 1f || !d.target) tweens.Remove(d);
        }
    }
}
