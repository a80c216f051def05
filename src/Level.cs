/// <summary>
/// A plain data holder for one integer, Depth, with no behaviour of its own.
/// </summary>
public class Level
{
    public int Depth;
}
