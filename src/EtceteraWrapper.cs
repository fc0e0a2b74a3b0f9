/// <summary>
/// The phone's busy indicator, shown while the App Store works.
/// </summary>
public static class EtceteraWrapper
{
    public static void ShowActivityView()
    {
        Device.ActivityView.Show();
    }

    public static void HideActivityView()
    {
        Device.ActivityView.Hide();
    }
}
