/// <summary>
/// Media card controller: lays the image and the label, either of which may be missing, out in the
/// card by the anchor type.
/// </summary>
public class CMediaCard : BaseController
{
    public void SetInfo(UIWidget texture, UIWidget label, int depth, AnchorType anchorType)
    {
        UIWidget card = GetComponent<UIWidget>();
        card.depth = depth;
        anchorType.Apply(card, texture, label);
    }
}
