/// <summary>
/// Scroll view controller: keeps the scroll view entity it was built from.
/// </summary>
public class CScrollview : BaseController
{
    public Entity.Scrollview Scrollview { get; private set; }

    public void SetInfo(Entity.Scrollview scrollview)
    {
        Scrollview = scrollview;
    }
}
