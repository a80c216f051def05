/// <summary>
/// How a card shares its space: the image on the upper half and the label on the lower, or the
/// other way round. A part alone fills the card.
/// </summary>
public class AnchorType
{
    private readonly bool imageOnTop;

    private AnchorType(bool imageOnTop)
    {
        this.imageOnTop = imageOnTop;
    }

    /// <summary>
    /// "TextTop" puts the label above the image; any other type, or none, the image above.
    /// </summary>
    public static AnchorType Factory(string typeAnchor)
    {
        return new AnchorType(typeAnchor != "TextTop");
    }

    public void Apply(UIWidget card, UIWidget texture, UIWidget label)
    {
        float middle = texture && label ? .5f : 0f;
        Place(card, imageOnTop ? texture : label, middle, 1f);
        Place(card, imageOnTop ? label : texture, 0f, middle == 0f ? 1f : middle);
    }

    private static void Place(UIWidget card, UIWidget part, float bottom, float top)
    {
        if (!part)
            return;
        part.leftAnchor.Set(card.transform, 0, 0);
        part.rightAnchor.Set(card.transform, 1, 0);
        part.bottomAnchor.Set(card.transform, bottom, 0);
        part.topAnchor.Set(card.transform, top, 0);
        part.ResetAndUpdateAnchors();
    }
}
