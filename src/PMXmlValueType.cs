/// <summary>
/// XmlLoadSystem parses an element's type attribute by exact member name; when the attribute is
/// absent, the value is standard.
/// </summary>
public enum PMXmlValueType
{
    standard,
    valvitix_prompt,
    sequence,
    more_games,
	other
}
