/// <summary>
/// Tagged plist value: type selects which field applies; dict is a plain object, so readers must
/// cast it.
/// </summary>
public enum PlistValueType
{
    dict_value,
    array_vaule,
    number_value,
    boolean_vaule,
    string_vaule,
    date_value,
    data_value
}

public struct PlistValue
{
    public PlistValueType type;

    public bool bValue;
    public string sValue;

    public PlistValue[] array;

    public object dict;
}
