using UnityEngine;

/// <summary>
/// Springs the object's localPosition to a target along the grid's axis: it closes most of the gap
/// early, arrives when the seconds are over and then calls OnFinished.
/// </summary>
public class SpringScrollView : MonoBehaviour
{
    public delegate void OnFinished();

    private Vector3 target;
    private float seconds;
    private float elapsed;
    private UIGrid.Arrangement arrangement;
    private OnFinished onFinished;

    public static SpringScrollView Begin(GameObject go, Vector3 target, float seconds, UIGrid.Arrangement arrangement, OnFinished onFinished = null)
    {
        SpringScrollView sp = go.GetComponent<SpringScrollView>();
        if (sp == null)
            sp = go.AddComponent<SpringScrollView>();
        sp.target = target;
        sp.seconds = seconds;
        sp.elapsed = 0;
        sp.arrangement = arrangement;
        sp.onFinished = onFinished;
        sp.enabled = true;
        return sp;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        Vector3 p = transform.localPosition;
        Vector3 next = elapsed >= seconds ? target : Vector3.Lerp(p, target, 8f * Time.deltaTime / seconds);
        if (arrangement == UIGrid.Arrangement.Horizontal)
            transform.localPosition = new Vector3(next.x, p.y, p.z);
        else
            transform.localPosition = new Vector3(p.x, next.y, p.z);
        if (elapsed >= seconds)
        {
            enabled = false;
            if (onFinished != null)
                onFinished();
        }
    }
}
