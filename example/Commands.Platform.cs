/// <summary>
/// The start's "popup LABEL": a finger on a button of the native alert on top.
/// </summary>
public static partial class Commands
{
    static partial void PressPopup(string label)
    {
        Device.NativeAlert.Press(label);
    }
}
