/// <summary>
/// One remote parameter: its kind and its text.
/// </summary>
public class PMXmlValue
{
    public PMXmlValueType type;
    public string value;

    public PMXmlValue(PMXmlValueType type, string value)
    {
        this.type = type;
        this.value = value;
    }
}
