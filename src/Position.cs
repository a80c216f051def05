/// <summary>
/// Where a point lies in its parent, each side a share of the parent's size from its left or bottom.
/// </summary>
public class Position
{
    public float Left;
    public float Right;
    public float Bottom;
    public float Top;
}
