using UnityEngine;

/// <summary>
/// Keeps a widget centred on its parent's origin whatever its pivot: a widget turning on its right
/// edge stands half its width to the right. Runs again whenever it is re-enabled.
/// </summary>
public class OffsetPosition : MonoBehaviour
{
    private void OnEnable()
    {
        Reposition();
    }

    public void Reposition()
    {
        UIWidget widget = GetComponent<UIWidget>();
        Vector2 pivot = widget.pivotOffset;
        transform.localPosition = new Vector3((pivot.x - .5f) * widget.width, (pivot.y - .5f) * widget.height, transform.localPosition.z);
    }
}
