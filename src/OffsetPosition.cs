using UnityEngine;

/// <summary>
/// Keeps a widget centred on its parent's origin whatever its pivot: a widget turning on its right
/// edge stands half its width to the right. Runs again when it is re-enabled with another pivot;
/// otherwise the position is left to the tweens.
/// </summary>
public class OffsetPosition : MonoBehaviour
{
    private Vector2? placedFor;

    private void OnEnable()
    {
        if (!GetComponent<UIWidget>().pivotOffset.Equals(placedFor))
            Reposition();
    }

    public void Reposition()
    {
        UIWidget widget = GetComponent<UIWidget>();
        Vector2 pivot = widget.pivotOffset;
        placedFor = pivot;
        transform.localPosition = new Vector3((pivot.x - .5f) * widget.width, (pivot.y - .5f) * widget.height, transform.localPosition.z);
    }
}
