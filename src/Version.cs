/// <summary>
/// The version file: v of the asset bundle, v_body of body.json.
/// </summary>
public class Version
{
    public int v;
    public int v_body;
}
